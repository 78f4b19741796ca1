using PirateKings.GUI.Side_Menus;

public interface IMainMenuInterface
{
    // How far the side menu is dragged open: 0 closed, 1 open.
    float CurrentDraggableSlideProgress { get; }
    void HideSideMenuTab(bool closeMenu, SideMenuType type);
    void ShowSideMenuTab(SideMenuType type, bool show);
    void CloseSideMenu();
}
