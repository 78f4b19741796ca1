using UnityEngine;

namespace PirateKings.Assets.Scripts.GUI.TopWoodBar
{
    /// <summary>
    /// The bar that slides down over the game with one content panel at a time: friends connect,
    /// gifting or the premium store.
    /// </summary>
    public class TopWoodBar : MonoBehaviour, ITopWoodBar
    {
        [SerializeField]
        private GameObject _friendsConnectPanel;

        [SerializeField]
        private GameObject _giftingPanel;

        [SerializeField]
        private GameObject _premiumStorePanel;

        public bool IsOpen { get; private set; }

        public void Show(TopWoodBarContentType contentType, string openTrigger = null, object data = null)
        {
            _friendsConnectPanel.SetActive(contentType == TopWoodBarContentType.FriendsConnect);
            _giftingPanel.SetActive(contentType == TopWoodBarContentType.Gifting);
            _premiumStorePanel.SetActive(contentType == TopWoodBarContentType.PremiumStore);
            IsOpen = true;
        }

        /// <summary>
        /// The bar's close button.
        /// </summary>
        public void Hide()
        {
            _friendsConnectPanel.SetActive(false);
            _giftingPanel.SetActive(false);
            _premiumStorePanel.SetActive(false);
            IsOpen = false;
        }
    }
}
