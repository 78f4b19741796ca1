namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Wheel
{
    // The eight special wheels of the button ring, the island level that opens them and whether
    // their tutorial was done.
    public class WheelsData
    {
        public SpecialWheels[] SpecialWheels { get; set; }
        public int SpecialWheelsIslandlevel { get; set; }
        public bool DidSpecialWheelsTutorial { get; set; }
    }
}
