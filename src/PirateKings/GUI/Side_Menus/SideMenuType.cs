/*
 * Side menu kinds; the enum has one value, All.
 */
namespace PirateKings.GUI.Side_Menus
{
    public enum SideMenuType
    {
        All
    }
}
