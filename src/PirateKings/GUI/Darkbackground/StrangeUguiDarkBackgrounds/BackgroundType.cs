/*
 * Kinds of dark background; PopupBackground is the only value.
 */
namespace PirateKings.GUI.Darkbackground.StrangeUguiDarkBackgrounds
{
    public enum BackgroundType
    {
        PopupBackground
    }
}
