using System;
using System.Collections.Generic;
using System.Linq;
using JellyTools.Extensions;
using PirateKings.Framework.Behaviours;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Views;
using TMPro;
using UnityEngine;

namespace PirateKings.Framework.Services
{
    /// <summary>
    /// Scene object that opens the popups: each is instantiated from PopupPrefabsHolder under its
    /// popup layer (below the game's ContextView, so the context gives the view its mediator) and
    /// kept by name with its data until its view is closed.
    /// </summary>
    public class PopupManager : MonoBehaviour, IPopupManager
    {
        private class OpenPopup
        {
            public PopupData Data;
            public BasePopupView View;
        }

        [SerializeField]
        private PopupPrefabsHolder _popupPrefabsHolder;

        [SerializeField]
        private GameObject _background;

        [SerializeField]
        private Animator _textMessageAnimator;

        [SerializeField]
        private TextMeshProUGUI _textMessageText;

        private readonly Dictionary<PopupNamesType, OpenPopup> _openPopups = new Dictionary<PopupNamesType, OpenPopup>();

        public event Action<PopupNamesType> PopupCloseRequested;

        private void Awake()
        {
            // The text message hides itself when its fade-out state ends.
            var fadeOutEnd = _textMessageAnimator.GetBehaviour<TextMessageFadeOutEnd>();
            if (fadeOutEnd != null)
            {
                fadeOutEnd.FadeOutEnded -= OnTextMessageFadeOutEnded;
                fadeOutEnd.FadeOutEnded += OnTextMessageFadeOutEnded;
            }
        }

        public void ShowPopup(PopupNamesType popupName, PopupData data)
        {
            data.SetPopupName(popupName);

            // DontShowNew, the only exists behaviour: a popup already open ignores the new request.
            if (_openPopups.ContainsKey(popupName))
            {
                return;
            }

            PopupNameTypeToPrefab prefabData = _popupPrefabsHolder.GetPopupIntantiateData(popupName);
            if (prefabData == null)
            {
                Debugger.Log("No popup prefab for " + popupName, Debugger.LogLevelType.Error);
                return;
            }

            // Kept before the view wakes, so its mediator finds the data while it registers.
            var popup = new OpenPopup { Data = data };
            _openPopups[popupName] = popup;
            _background.SetActive(true);

            var instance = (GameObject)Instantiate(prefabData.PrefabObject, prefabData.PopupLayer);
            instance.SetActive(true);
            popup.View = instance.GetComponent<BasePopupView>();
        }

        public PopupData GetPopupData(BasePopupView view)
        {
            // The popup whose view is still waking has no view yet.
            return _openPopups.Values.First(p => p.View == view || p.View == null).Data;
        }

        public void RequestPopupClose(PopupNamesType popupName)
        {
            PopupCloseRequested.SafeInvoke(popupName);
        }

        public void CloseView(BasePopupView view)
        {
            PopupNamesType popupName = _openPopups.First(p => p.Value.View == view).Key;
            _openPopups.Remove(popupName);

            if (_openPopups.Count == 0)
            {
                HideBackground();
            }

            Destroy(view.gameObject);
        }

        public void HideBackground()
        {
            _background.SetActive(false);
        }

        public void ShowTextMessage(string message)
        {
            _textMessageText.text = message;
            _textMessageAnimator.gameObject.SetActive(true);
        }

        private void OnTextMessageFadeOutEnded()
        {
            _textMessageAnimator.gameObject.SetActive(false);
        }
    }
}
