using PirateKings.GUI.Side_Menus;
using UnityEngine;

/// <summary>
/// The side menu: the tabs it is dragged open by, and how far it is open.
/// </summary>
public class MainMenuInterface : MonoBehaviour, IMainMenuInterface
{
    [SerializeField] private GameObject[] _sideMenuTabs;

    // Set by the side menu's drag.
    public float CurrentDraggableSlideProgress { get; set; }

    public void HideSideMenuTab(bool closeMenu, SideMenuType type)
    {
        if (closeMenu)
        {
            CloseSideMenu();
        }
        ShowSideMenuTab(type, false);
    }

    public void ShowSideMenuTab(SideMenuType type, bool show)
    {
        foreach (GameObject tab in _sideMenuTabs)
        {
            tab.SetActive(show);
        }
    }

    public void CloseSideMenu()
    {
        CurrentDraggableSlideProgress = 0f;
    }
}
