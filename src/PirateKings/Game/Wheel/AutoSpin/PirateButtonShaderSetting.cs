namespace PirateKings.Game.Wheel.AutoSpin
{
    public struct PirateButtonShaderSetting
    {
        public float bloom;
        public HSVColor hsvColor;
    }
}
