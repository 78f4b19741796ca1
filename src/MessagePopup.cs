/*
 * Show sets the text, marks the popup open, shows it and makes it the input manager's modal
 * object. Close undoes those steps and then raises Closed.
 */
using System;
using JellyTools.Extensions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The modal message popup (out of spins, Facebook connected); its close button calls Close.
/// </summary>
public class MessagePopup : MonoBehaviour
{
    [SerializeField] private Text _text;

    public event Action Closed;

    public bool IsOpen { get; private set; }

    public void Show(PopupType type)
    {
        // Only OutOfSpins has its own text; every other type shows the Facebook-connected message.
        _text.text = type == PopupType.OutOfSpins
            ? PirateKingStrings.MessagePopup.OutOfSpins
            : PirateKingStrings.MessagePopup.FacebookConnected;
        IsOpen = true;
        gameObject.SetActive(true);
        JellyServiceLocator.InputManager.SetModal(gameObject);
    }

    public void Close()
    {
        IsOpen = false;
        gameObject.SetActive(false);
        JellyServiceLocator.InputManager.ClearModal();
        // Closed fires after the modal is cleared, so a handler's own modal is not cleared by this
        // call.
        Closed.SafeInvoke();
    }

    public enum PopupType
    {
        TournamentPrize,
        TutorialEndPrize,
        PromotionUpsell,
        PromotionStore,
        OutOfSpins,
        FacebookConnected
    }
}
