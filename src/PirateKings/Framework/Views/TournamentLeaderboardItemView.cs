/*
 * Draws one leaderboard row, which is either a prize-tier divider or a player entry. Refresh
 * stores the data through the base class. SetViewData then picks the tier layout when prize tier
 * data exists and a matching TierViewData is found, and the player layout otherwise. The player
 * layout writes the name, score and rank, tints the rank by tier, switches between current-player
 * colours and the defaults captured in Awake, and loads a profile picture by Facebook ID or by
 * avatar. The tier layout splits the tier name, sets gradient colours and turns on one prize view
 * per prize type present.
 */
using System;
using System.Linq;
using PirateKings.Assets.Scripts.GUI.VirtualItemList;
using JellyTools;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Framework.Helpers;
using PirateKings.Components.UI;
using PirateKings.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Views
{
    public class TournamentLeaderboardItemView : VirtualListItemView<TournamentViewData>
    {
        /// <summary>
        /// Shown in place of the tier name when a tier has a null prize list.
        /// </summary>
        private const string NO_REWARDS_TIER_TITLE = "Stay above this line to win prizes";

        [Header("Player View")]
        [SerializeField] private GameObject _playerView = null;
        [SerializeField] private Image _playerViewBackgroundImage = null;
        [SerializeField] private TextMeshProUGUI _playerRankText = null;
        [SerializeField] private Image _profileImage = null;
        [SerializeField] private Image _skullImage = null;
        [SerializeField] private TextMeshProUGUI _playerNameText = null;
        [SerializeField] private TextMeshProUGUI _playerPointsText = null;
        [SerializeField] private Color _currentPlayerBackgroundColor;
        [SerializeField] private Color _currentPlayerTextColor;
        /// <summary>
        /// Sprite swapped in for the current player; the original is kept in _defaultSkullImage.
        /// </summary>
        [SerializeField] private Sprite _currentPlayerSkullImage = null;

        [Header("Tier View")]
        [SerializeField] private GameObject _tierView = null;
        [SerializeField] private GradientMappedImage _tierViewBackgroundData = null;
        [SerializeField] private GradientMappedImage _tierCupData = null;
        [SerializeField] private TextMeshProUGUI _tierNamePrimaryText = null;
        [SerializeField] private TextMeshProUGUI _tierNameSecondaryText = null;
        [SerializeField] private Sprite _tierViewBackgroundImage = null;
        [SerializeField] private Color _tierBackgroundLightestColor;
        [SerializeField] private Color _tierNoRewardsBackgroundColor;
        [SerializeField] private TextMeshProUGUI _tierNoRewardsText = null;
        /// <summary>
        /// Looked up by TierId in GetTierViewData; ids above the last index are clamped to it.
        /// </summary>
        [SerializeField] private TierViewData[] _tiersViewData = null;

        // Cash Prize View
        [SerializeField] private GameObject _cashPrizeView = null;
        [SerializeField] private TextMeshProUGUI _cashPrizeAmountText = null;

        // Spins Prize View
        [SerializeField] private GameObject _spinsPrizeView = null;
        [SerializeField] private TextMeshProUGUI _spinsPrizeAmountText = null;

        // Daily Coins Prize View
        [SerializeField] private GameObject _dailyCoinPrizeView = null;
        [SerializeField] private TextMeshProUGUI _dailyCoinPrizeAmountText = null;

        // Shields Prize View
        [SerializeField] private GameObject _shieldsPrizeView = null;
        [SerializeField] private TextMeshProUGUI _shieldsPrizeAmountText = null;

        /// <summary>
        /// Defaults read from the prefab in Awake, so SetDefaultPlayerView can undo the
        /// current-player styling.
        /// </summary>
        private Color _defaultPlayerViewBackgroundColor;
        private Color _defaultPlayerViewTextColor;
        private Sprite _defaultSkullImage;
        /// <summary>
        /// FBID of the last requested picture; a late callback for a different ID is ignored.
        /// </summary>
        private string _currentPlayerFBID;
                   
        /// <summary>
        /// Must run before any Refresh, because the defaults captured here are what
        /// SetDefaultPlayerView restores.
        /// </summary>
        protected void Awake()
        {
            _defaultPlayerViewBackgroundColor = _playerViewBackgroundImage.color;
            _defaultPlayerViewTextColor = _playerNameText.color;
            _defaultSkullImage = _skullImage.sprite;
        }

        public override void Refresh(TournamentViewData data)
        {
            base.Refresh(data);

            SetViewData();
        }

        private void SetViewData()
        {
            // A prize tier whose id has no TierViewData falls through to the player layout below.
            var isPrizeTier = Data.PrizeTierViewData != null;

            if (isPrizeTier)
            {
                var tierViewData = GetTierViewData(Data.PrizeTierViewData.TierId);

                if (tierViewData != null)
                {
                    SetPrizeTierView(Data.PrizeTierViewData.TierName, tierViewData, Data.PrizeTierViewData.Prizes);
                    return;
                }
            }
            
            SetPlayerView(Data.LeaderboardPositionData, Data.PlayerTierId);
        }

        /// <summary>
        /// Clamps the id to the last array index and returns the one entry with that TierId, or
        /// null if none matches. With five entries, id 9 becomes 4 and id 2 stays 2.
        /// SingleOrDefault throws if two entries share the id.
        /// </summary>
        private TierViewData GetTierViewData(int tierId)
        {
            int maxTierId = _tiersViewData.Length - 1;

            tierId = Math.Min(tierId, maxTierId);

            var tierViewData =
                _tiersViewData.SingleOrDefault(t => t.TierId == tierId);

            return tierViewData;
        }

        private void SetPlayerView(TournamentLeaderboardPosition positionData, int tierId)
        {
            var tierViewData = GetTierViewData(tierId);

            // Exactly one of the player and tier views is active for a row.
            _playerView.SetActive(true);
            _tierView.SetActive(false);

            _playerNameText.text = positionData.PlayerName;
            _playerPointsText.text = positionData.Score.ToString();
            // The rank comes from Data.PlayerRank, not from the position data.
            _playerRankText.text = Data.PlayerRank.ToString();

            // With no tier data, the rank text keeps whatever colour it already had.
            if (tierViewData != null)
            {
                _playerRankText.color = tierViewData.TierBackgroundDarkestColor;
            }

            SetProfileImage(Data);

            // Special colors and skull for current player
            if (Data.IsCurrentPlayer)
            {
                SetCurrentPlayerView();
            }
            else
            {
                SetDefaultPlayerView();
            }
        }

        /// <summary>
        /// Each styling method sets all four values, so a view refreshed from the current player to
        /// another player switches back fully.
        /// </summary>
        private void SetCurrentPlayerView()
        {
            _playerViewBackgroundImage.color = _currentPlayerBackgroundColor;
            _playerNameText.color = _currentPlayerTextColor;
            _playerPointsText.color = _currentPlayerTextColor;
            _skullImage.sprite = _currentPlayerSkullImage;
        }

        private void SetDefaultPlayerView()
        {
            _playerViewBackgroundImage.color = _defaultPlayerViewBackgroundColor;
            _playerNameText.color = _defaultPlayerViewTextColor;
            _playerPointsText.color = _defaultPlayerViewTextColor;
            _skullImage.sprite = _defaultSkullImage;
        }

        /// <summary>
        /// Splits the tier name: "Platinum 1" gives "Platinum" and "1", and "Gold" gives "Gold" and
        /// an empty string. "Gold Tier 2" splits into three parts, so the whole name stays primary.
        /// </summary>
        private void SetPrizeTierView(string tierName, TierViewData tierViewData, System.Collections.Generic.IList<TournamentValuableGift> prizes)
        {
            var darkestTierColor = tierViewData.TierBackgroundDarkestColor;

            // if tier name contains a space then substring it into two parts Eg Platinum  1
            var tierNameDividerCharacter = ' ';
            var tierNamePrimary = tierName;
            var tierNameSecondary = string.Empty;

            if (tierName.Contains(tierNameDividerCharacter))
            {
                var tierNameParts = tierName.Split(tierNameDividerCharacter);

                if (tierNameParts.Length == 2)
                {
                    tierNamePrimary = tierNameParts[0];
                    tierNameSecondary = tierNameParts[1];
                }
            }
            
            _tierView.SetActive(true);
            _playerView.SetActive(false);

            // Toggle gradient mapper off and on so that it resets itself
            _tierViewBackgroundData.enabled = false;
            _tierViewBackgroundData.sprite = _tierViewBackgroundImage;
            _tierViewBackgroundData.Brightness = 0f;
            _tierViewBackgroundData.LightestColor = _tierBackgroundLightestColor;
            _tierViewBackgroundData.DarkestColor = darkestTierColor;

            // The cup's lightest colour is set to the tier's darkest colour, with the same
            // disable-enable reset as the background.
            _tierCupData.gameObject.SetActive(tierViewData.ShowCup);
            _tierCupData.enabled = false;
            _tierCupData.LightestColor = darkestTierColor;
            _tierCupData.enabled = true;

            _tierNamePrimaryText.text = tierNamePrimary;
            _tierNamePrimaryText.color = darkestTierColor;
            _tierNameSecondaryText.text = tierNameSecondary;
            _tierNameSecondaryText.color = darkestTierColor;
            _tierViewBackgroundData.enabled = true;

            // All prize views are hidden first; SetTierPrizeView then turns on only the types in
            // the list.
            _cashPrizeView.SetActive(false);
            _spinsPrizeView.SetActive(false);
            _dailyCoinPrizeView.SetActive(false);
            _shieldsPrizeView.SetActive(false);

            // A null prize list marks the no-rewards line: a flat background, no cup or name, and
            // the no-rewards text. An empty but non-null list keeps the tier look and simply shows
            // no prizes.
            if (prizes == null)
            {
                _tierViewBackgroundData.LightestColor = _tierNoRewardsBackgroundColor;
                _tierViewBackgroundData.DarkestColor = _tierNoRewardsBackgroundColor;

                _tierCupData.gameObject.SetActive(false);
                _tierNamePrimaryText.text = string.Empty;
                _tierNameSecondaryText.text = string.Empty;

                _tierNoRewardsText.text = NO_REWARDS_TIER_TITLE;
                return;
            }

            _tierNoRewardsText.text = string.Empty;

            foreach (var tierPrize in prizes)
            {
                SetTierPrizeView(tierPrize);
            }
        }
        
        /// <summary>
        /// A later prize of the same type overwrites the earlier amount; types not listed in the
        /// switch are ignored.
        /// </summary>
        private void SetTierPrizeView(TournamentValuableGift tierPrize)
        {
            // Amount text comes from the shared amount formatter, used the same way for every
            // prize type.
            var formmattedValuable = CashAmountFormatHelper.GetStringForAmountKM(tierPrize.Amount);

            switch (tierPrize.Valuable)
            {
                case GiftValuableType.Cash:
                    _cashPrizeView.SetActive(true);
                    _cashPrizeAmountText.text = formmattedValuable;
                    break;

                case GiftValuableType.Spins:
                    _spinsPrizeView.SetActive(true);
                    _spinsPrizeAmountText.text = formmattedValuable;
                    break;

                case GiftValuableType.SlotCoin:
                    _dailyCoinPrizeView.SetActive(true);
                    _dailyCoinPrizeAmountText.text = formmattedValuable;
                    break;

                case GiftValuableType.Shield:
                    _shieldsPrizeView.SetActive(true);
                    _shieldsPrizeAmountText.text = formmattedValuable;
                    break;
            }
        }

        /// <summary>
        /// The sprite is cleared first so the previous row's picture is not shown while loading.
        /// Rows without an FBID load their avatar; the others request the Facebook picture.
        /// </summary>
        private void SetProfileImage(TournamentViewData data)
        {
            _profileImage.sprite = null;
            _currentPlayerFBID = data.LeaderboardPositionData.FBID;

            if (_currentPlayerFBID.IsNullOrEmpty())
            {
                SetPlayerAvatar(data.LeaderboardPositionData.Avatar);
            }
            else
            {
                ProfileImageHelper.GetFacebookProfileImage(_currentPlayerFBID, OnFacebookImageReceived);
            }
        }
        
        private void SetPlayerAvatar(string pirateAvatarId)
        {
            ProfileImageHelper.GetPlayerAvatar(pirateAvatarId, UpdatePlayerProfileImage);
        }

        private void OnFacebookImageReceived(Sprite sprite, string scopeId)
        {
            // Drops results for an ID this row no longer shows, such as when Refresh ran again
            // before the picture arrived.
            if (_currentPlayerFBID != scopeId)
            {
                return;
            }

            // When no Facebook picture comes back, the inventory's default avatar is used instead.
            if (sprite == null)
            {
                SetPlayerAvatar(JellyServiceLocator.PirateAvatarsInventory.DefaultPirateAvatarId);
                return;
            }

            UpdatePlayerProfileImage(sprite);
        }
        
        /// <summary>
        /// The image is disabled around the sprite change, the same off-on pattern used for the
        /// gradient images.
        /// </summary>
        private void UpdatePlayerProfileImage(Sprite sprite)
        {
            _profileImage.enabled = false;
            _profileImage.sprite = sprite;
            _profileImage.enabled = true;
        }
    }
}
