using System.Linq;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.Views.Popups;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Mediators;
using PirateKings.Framework.Signals.Gifting;
using PirateKings.Game.Events;
using PirateKings.GUI.SendShield;

namespace PirateKings.Assets.Scripts.Framework.Mediators.Popups
{
    /// <summary>
    /// Mediator for the popup that sends the shield won beyond the most to a friend; whichever way
    /// it closes, the gameplay bus reports whether the shield was sent.
    /// </summary>
    public class SendShieldToFriendMediator : BasePopupMediator<EmptyPopupData>
    {
        [Inject]
        public SendShieldToFriendView View { get; set; }

        [Inject]
        public FriendsManager FriendsManager { get; set; }

        [Inject]
        public SendFourthShieldSignal SendFourthShieldSignal { get; set; }

        [Inject]
        public IPirateKingsGameplayEventBus GameplayEvents { get; set; }

        private bool _wasShieldSent;

        protected override void Initialize()
        {
            base.Initialize();

            var friends = FriendsManager.Friends.Select(friend => new ShieldGiftFriend(friend.Name, friend.FBID.ToString())).ToList();
            if (friends.Count == 0)
            {
                View.SwitchToAddMatiesView();
            }
            else
            {
                View.InitializeFriendsList(friends);
            }

            View.FriendsList.SelectionChanged += OnSelectionChanged;
            View.SendButtonClicked += OnSendButtonClicked;
            View.CloseClicked += OnCloseClicked;
        }

        public override void OnRemove()
        {
            View.FriendsList.SelectionChanged -= OnSelectionChanged;
            View.SendButtonClicked -= OnSendButtonClicked;
            View.CloseClicked -= OnCloseClicked;
            GameplayEvents.ReportSendForthShieldFlowFinished(_wasShieldSent);

            base.OnRemove();
        }

        // The send button, off as the popup's prefab holds it, comes on once a friend is chosen.
        private void OnSelectionChanged()
        {
            View.SetSendButtonInteractable(true);
        }

        private void OnSendButtonClicked()
        {
            _wasShieldSent = true;
            SendFourthShieldSignal.Dispatch(View.FriendsList.SelectedFriend.FacebookId);
            View.SwitchToShieldSentView();
            this.Invoke(OnCloseClicked, View.CloseAfterSendDelay);
        }

        private void OnCloseClicked()
        {
            CloseView(View);
        }
    }
}
