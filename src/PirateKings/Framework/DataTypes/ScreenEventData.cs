/*
 * Data objects passed when opening popups, all deriving from PopupData. PopupData's constructors
 * chain and fill in defaults: with no arguments, a popup is DontShowNew, uses the popup background
 * and is not an FX popup, and every path sets DontWaitForPreviousBackgroundHide to false. The
 * subclasses add read-only payloads. PopupNameTypeToPrefab is an inspector-serialised entry tying
 * a popup name to a prefab and a layer.
 */
namespace PirateKings.Framework.DataTypes
{
    using GUI.Darkbackground;
    using PirateKings.GUI.Darkbackground.StrangeUguiDarkBackgrounds;
    using UnityEngine;

    /// <summary>
    /// Runs the parameterless base constructor, so it gets DontShowNew, the popup background and
    /// non-FX.
    /// </summary>
    public class AutoSpinTutorialPopupData : PopupData
    {
        public AutoSpinTutorialPopupData(bool isLocked, string unlockMessage, int ignitionTime, System.Action closeCallback)
        {
            IsLocked = isLocked;
            UnlockMessage = unlockMessage;
            IgnitionTime = ignitionTime;
            CloseCallback = closeCallback;
        }

        public System.Action CloseCallback { get; private set; }
        public bool IsLocked { get; private set; }
        public string UnlockMessage { get; private set; }
        public int IgnitionTime { get; private set; }
    }

    public class EmptyPopupData : PopupData
    {
        /// <summary>
        /// Produces the same values as the parameterless base constructor.
        /// </summary>
        public EmptyPopupData()
            : base(PopupExistsBehaviour.DontShowNew)
        {
        }

        public EmptyPopupData(PopupExistsBehaviour existsBehaviour)
            : base(existsBehaviour, BackgroundType.PopupBackground)
        {
        }

        /// <summary>
        /// With no explicit base call, the parameterless base constructor runs first and these two
        /// assignments then overwrite its defaults.
        /// </summary>
        public EmptyPopupData(PopupExistsBehaviour existsBehaviour, BackgroundType background)
        {
            PopupExistsBehaviour = existsBehaviour;
            RequestedBackground = background;
        }
    }

    public class GameStatisticsData : PopupData
    {
        public GameStatisticsData(Statistics gameStatistics)
        {
            GameStatistics = gameStatistics;
        }

        public Statistics GameStatistics
        {
            get;
            private set;
        }
    }

    public class OutOfCashTheftPopupData : PopupData
    {
        public OutOfCashTheftPopupData(NewsItem newsItem)
        {
            NewsItem = newsItem;
            // Set explicitly after the base defaults have run.
            RequestedBackground = BackgroundType.PopupBackground;
        }

        public NewsItem NewsItem
        {
            get;
            private set;
        }
    }

    public abstract class PopupData
    {
        protected PopupData()
            : this(PopupExistsBehaviour.DontShowNew)
        {
        }

        protected PopupData(PopupExistsBehaviour existsBehaviour)
            : this(existsBehaviour, BackgroundType.PopupBackground)
        {
        }

        protected PopupData(PopupExistsBehaviour existsBehaviour, BackgroundType background)
            : this(existsBehaviour, background, false)
        {
        }

        /// <summary>
        /// Every other constructor ends here; the shorter overloads supply PopupBackground and
        /// false for the arguments they omit.
        /// </summary>
        protected PopupData(PopupExistsBehaviour existsBehaviour, BackgroundType background, bool isFxPopup)
        {
            PopupExistsBehaviour = existsBehaviour;
            RequestedBackground = background;
            DontWaitForPreviousBackgroundHide = false;
            IsFxPopup = isFxPopup;
        }

        /// <summary>
        /// Stays default(PopupNamesType) until SetPopupName is called.
        /// </summary>
        private PopupNamesType _popupName;

        /// <summary>
        /// Memorize popup name which requested this data
        /// </summary>
        public void SetPopupName(PopupNamesType popupName)
        {
            _popupName = popupName;
        }

        /// <summary>
        /// Popup name which requested this data
        /// </summary>
        public PopupNamesType PopupName
        {
            get { return _popupName; }
        }

        /// <summary>
        /// Specifies popup behaviour when screen manager receives request to open popup when it already exists.
        /// </summary>
        public PopupExistsBehaviour PopupExistsBehaviour { get; protected set; }

        /// <summary>
        /// Background popup should be displayed on.
        /// </summary>
        public BackgroundType RequestedBackground { get; set; }
        /// <summary>
        /// Popup manager will show this backround immediately
        ///  even if some other background is visible or those 
        /// with higher priority is in queue.
        /// </summary>
        public bool DontWaitForPreviousBackgroundHide { get; set; }

        /// <summary>
        /// True only when passed to the four-argument constructor or set here; false otherwise.
        /// </summary>
        public bool IsFxPopup { get; set; }
    }

    // Needed for inspector
    [System.Serializable]
    public class PopupNameTypeToPrefab
    {
        [SerializeField]
        private PopupNamesType _popupName;
        /// <summary>
        /// Typed as UnityEngine.Object, so any Unity asset can be assigned in the inspector.
        /// </summary>
        [SerializeField]
        private Object _prefabObject;
        [SerializeField]
        private RectTransform _popupLayer;

        public PopupNamesType PopupName
        {
            get { return _popupName; }
        }

        public Object PrefabObject
        {
            get { return _prefabObject; }
        }

        public RectTransform PopupLayer
        {
            get { return _popupLayer; }
        }
    }
}
