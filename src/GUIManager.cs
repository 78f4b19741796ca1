using System.Collections.Generic;
using JellyTools.Extensions;
using PirateKings.GUI.Side_Menus;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game screen's GUI: the player's cash, shields and name, the navigation buttons, and the
/// message popups, which show one at a time in the order they were asked for.
/// </summary>
public class GUIManager : JellySingleton<GUIManager, GUIManager>
{
    public Transform[] Shields;
    public Transform ShieldTargetPosition;
    public MessagePopup MessagePopup;
    public SimpleTextPopup SimpleTextPopup;
    public TopRightMenuSlider TopRightMenuSlider;
    public float DefenseShieldTime = 2f;
    [SerializeField] private Text _cashText;
    [SerializeField] private Text _playerNameText;
    [SerializeField] private ParticleSystem _cashGainEffect;
    [SerializeField] private ParticleSystem _shieldGainEffect;
    [SerializeField] private GameObject _navigationButtons;
    [SerializeField] private GameObject _defenseShield;

    private readonly Queue<KeyValuePair<MessagePopup.PopupType, PopupTrigger>> _queuedPopups = new Queue<KeyValuePair<MessagePopup.PopupType, PopupTrigger>>();

    public override void Init()
    {
        MessagePopup.Closed -= ShowQueuedPopups;
        MessagePopup.Closed += ShowQueuedPopups;
    }

    // 1234567 shows "1,234,567".
    public void UpdateCash(long cash, bool showEffect = false, bool playSound = true)
    {
        _cashText.text = cash.ToString("N0");
        if (showEffect)
        {
            _cashGainEffect.Play();
        }
        if (playSound)
        {
            JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.CashGain);
        }
    }

    // The first `shields` shield icons are shown; a gained one flashes when showGainEffect is set.
    public void UpdateShields(int shields, bool showGainEffect)
    {
        for (int i = 0; i < Shields.Length; i++)
        {
            Shields[i].gameObject.SetActive(i < shields);
        }
        if (showGainEffect && shields > 0)
        {
            _shieldGainEffect.transform.position = Shields[shields - 1].position;
            _shieldGainEffect.Play();
        }
    }

    public void UpdatePlayerName(string name)
    {
        _playerNameText.text = name;
    }

    public void HideNavigationButtons()
    {
        _navigationButtons.SetActive(false);
    }

    public void ShowNavigationButtons(bool showSideMenuTabs = true)
    {
        _navigationButtons.SetActive(true);
        if (showSideMenuTabs)
        {
            JellyServiceLocator.MainMenuInterface.ShowSideMenuTab(SideMenuType.All, true);
        }
    }

    public void HideSideMenu()
    {
        JellyServiceLocator.MainMenuInterface.CloseSideMenu();
    }

    public void ShowOutOfSpins(PopupTrigger trigger)
    {
        QueuePopup(MessagePopup.PopupType.OutOfSpins, trigger);
    }

    public void ShowFacebookConnectedPopup(PopupTrigger trigger)
    {
        QueuePopup(MessagePopup.PopupType.FacebookConnected, trigger);
    }

    // Opens the next waiting message popup unless one is open; a popup's close opens the next.
    public void ShowQueuedPopups()
    {
        if (MessagePopup.IsOpen || _queuedPopups.Count == 0)
        {
            return;
        }
        KeyValuePair<MessagePopup.PopupType, PopupTrigger> popup = _queuedPopups.Dequeue();
        MessagePopup.Show(popup.Key);
        AnalyticsManager.LogPopupOpened(popup.Key, popup.Value, -1, string.Empty, string.Empty);
    }

    public void ShowSimpleTextPopup(SimpleTextPopup.MessageTextType type)
    {
        StartCoroutine(SimpleTextPopup.Show(type));
    }

    // Shown after an attack was blocked by a shield, for DefenseShieldTime.
    public void ShowDefenseShield()
    {
        _defenseShield.SetActive(true);
        this.Invoke(() => _defenseShield.SetActive(false), DefenseShieldTime);
    }

    private void QueuePopup(MessagePopup.PopupType type, PopupTrigger trigger)
    {
        _queuedPopups.Enqueue(new KeyValuePair<MessagePopup.PopupType, PopupTrigger>(type, trigger));
        ShowQueuedPopups();
    }
}
