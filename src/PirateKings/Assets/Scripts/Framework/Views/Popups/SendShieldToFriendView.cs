/*
 * Runs the send-shield popup: a presenter hands it a friend list, which it sorts and shows, and
 * search text typed by the player passes through a UniRx throttle before it filters that list. The
 * look and clickability of the send button are switched by swapping between disabled materials and
 * the original materials captured in Awake, and button clicks are passed on as events. After a
 * send, the choose-friend panel is hidden and a shield-sent panel fades in. A separate path hides
 * both panels and shows an instantiated no-friends message in their place.
 */
using System.Collections;
using System.Collections.Generic;
using JellyTools.Extensions;
using PirateKings.Framework.Views;
using PirateKings.GUI.SendShield;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Assets.Scripts.Framework.Views.Popups
{
    public class SendShieldToFriendView : BasePopupView
    {
        /// <summary>
        /// Range bounds and default value, in seconds, for _throttelingTime; the Range attribute on
        /// that field uses the first two.
        /// </summary>
        private const float THROTTLE_MIN = 0.1f;
        private const float THROTTLE_MAX = 2f;
        private const float THROTTLE_DEFAULT = 0.5f;
        /// <summary>
        /// Added to the shield-sent panel's alpha once per frame, so a fade from 0 to 1 takes about
        /// 100 frames.
        /// </summary>
        private const float SHIELD_SENT_CANVAS_ALPHA_CHANGE_RATE = 0.01f;

        [SerializeField]
        private SendShieldFriendsList _friendsList;

        [SerializeField]
        private Material _disableSendButtonTextMaterial;

        [SerializeField]
        private Material _disableSendButtonMaterial;

        [SerializeField]
        private UnityEngine.UI.Button _sendButton;

        [SerializeField]
        private TextMeshProUGUI _sendButtonText;

        [SerializeField]
        private CanvasGroup _chooseFriendCanvasGroup;

        [SerializeField]
        private CanvasGroup _shieldSentCanvasGroup;

        [SerializeField]
        private Transform _facebookMessagesParent;

        [SerializeField]
        private GameObject _noFriendsMessage;

        /// <summary>
        /// One comparer instance is reused for every sort of both the full and the filtered lists,
        /// so both show the same order.
        /// </summary>
        private readonly ShieldGiftFriend.ShieldGiftFriendComparer _giftShieldFriendComparer = new ShieldGiftFriend.ShieldGiftFriendComparer();

        /// <summary>
        /// The materials the button and its label start with, kept so that
        /// SetSendButtonInteractable(true) can put them back after the disabled materials were
        /// applied.
        /// </summary>
        private Material _sendButtonSourceMaterial;

        private Material _sendButtonTextSourceMaterial;

        /// <summary>
        /// The full, unfiltered list as last passed to InitializeFriendsList; filtering always
        /// starts from this list, never from the subset currently shown.
        /// </summary>
        private List<ShieldGiftFriend> _friends;

        /// <summary>
        /// Carries each raw search string into the throttle that Awake sets up.
        /// </summary>
        private Subject<string> _searchFieldTexChangedSubject;

        private RectTransform _instantiatedFacebookMessage;

        [Range(THROTTLE_MIN, THROTTLE_MAX)]
        [SerializeField]
        private float _throttelingTime = THROTTLE_DEFAULT;

        [Range(0.5f, 3f)]
        [SerializeField]
        private float _closeAfterSendDelay = 2f;

        public event System.Action SendButtonClicked;

        public event System.Action InviteFriendsButtonClicked;

        protected override void Awake()
        {
            base.Awake();
            _searchFieldTexChangedSubject = new Subject<string>();
            // Captured before any call can swap the materials, so Awake must run before
            // SetSendButtonInteractable is used.
            _sendButtonSourceMaterial = _sendButton.image.material;
            _sendButtonTextSourceMaterial = _sendButtonText.fontMaterial;

            // Throttle forwards a value only after _throttelingTime seconds pass with no newer
            // value: typing j, ja and jac less than 0.5 s apart filters once, for jac. The time is
            // read only here, so later inspector changes do not apply.
            _searchFieldTexChangedSubject.Throttle(System.TimeSpan.FromSeconds(_throttelingTime)).Subscribe(OnSearchTextThrottleEnd);
        }

        public void SwitchToShieldSentView()
        {
            // Hides the friend picker outright; the fade below only changes the shield-sent group.
            _chooseFriendCanvasGroup.interactable = false;
            _chooseFriendCanvasGroup.gameObject.SetActive(false);
            StartCoroutine(AnimateShieldSentCanvas());
        }

        public void SwitchToAddMatiesView()
        {
            _instantiatedFacebookMessage = TurnOnFacebookMessage(_noFriendsMessage);
        }

        private RectTransform TurnOnFacebookMessage(GameObject message)
        {
            // Each call creates a new copy of the given prefab; passing false to SetParent keeps
            // its local layout rather than its world position.
            var messageInstance = Instantiate(message);
            var messageRect = messageInstance.GetComponent<RectTransform>();

            messageRect.SetParent(_facebookMessagesParent, false);

            // Both panels are hidden so that only the message shows.
            _chooseFriendCanvasGroup.interactable = false;
            _chooseFriendCanvasGroup.gameObject.SetActive(false);

            _shieldSentCanvasGroup.interactable = false;
            _shieldSentCanvasGroup.gameObject.SetActive(false);

            return messageRect;
        }

        private IEnumerator AnimateShieldSentCanvas()
        {
            // The loop ends once alpha reaches 1; if alpha is already 1, the coroutine ends at
            // once.
            while (_shieldSentCanvasGroup.alpha < 1)
            {
                _shieldSentCanvasGroup.alpha += SHIELD_SENT_CANVAS_ALPHA_CHANGE_RATE;
                yield return null;
            }
        }

        public void SetSendButtonInteractable(bool interractable)
        {
            var material = interractable ? _sendButtonSourceMaterial : _disableSendButtonMaterial;
            var materialForText = interractable ? _sendButtonTextSourceMaterial : _disableSendButtonTextMaterial;

            _sendButton.image.material = material;
            _sendButtonText.fontMaterial = materialForText;
            _sendButton.interactable = interractable;
        }

        public void OnSendShieldButtonClicked()
        {
            SendButtonClicked.SafeInvoke();
        }
        
        public void InitializeFriendsList(List<ShieldGiftFriend> friends)
        {
            _friends = friends;
            // Sorts the caller's list in place, because _friends is the same list object.
            _friends.Sort(_giftShieldFriendComparer);
            _friendsList.Init(friends);
        }

        public void OnSearchFriendsTextChange(string textForFilter)
        {
            _searchFieldTexChangedSubject.OnNext(textForFilter);
        }

        public string AppliedFilter { get; private set; }

        private void OnSearchTextThrottleEnd(string textForFilter)
        {
            // Set before filtering, so it records the search that the shown list was built from,
            // including an empty one.
            AppliedFilter = textForFilter;
            // Null or empty text means the search was cleared, so the full list is shown again
            // instead of being filtered.
            var inputtingText = !string.IsNullOrEmpty(textForFilter);
            if (inputtingText)
            {
                FilterList(textForFilter);
            }
            else
            {
                SortAndSetFriendsList(_friends);
            }
        }

        private void FilterList(string filterText)
        {
            var filtered = new List<ShieldGiftFriend>();

            foreach (var item in _friends)
            {
                if (item.IncludedInFilter(filterText))
                {
                    filtered.Add(item);
                }
            }

            SortAndSetFriendsList(filtered);
        }

        private void SortAndSetFriendsList(List<ShieldGiftFriend> friends)
        {
            // When this is called with _friends, the stored list is re-sorted in place; with a
            // filtered list, only the new copy is sorted.
            friends.Sort(_giftShieldFriendComparer);
            _friendsList.Init(friends);
        }

        public void OnClosePopupButtonClicked()
        {
            ReportCloseClicked();
        }

        public float CloseAfterSendDelay => _closeAfterSendDelay;

        public SendShieldFriendsList FriendsList => _friendsList;
    }
}
