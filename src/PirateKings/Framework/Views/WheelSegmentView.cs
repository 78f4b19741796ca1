/*
 * Drives one wheel segment: its icon, label, skin and two animations. PlayExchangeAnimation stores
 * the new text, puts the target sprite and text on the exchange image and label, and fires the
 * animator trigger. When the animator's WheelSegmentIconExchangeEnd behaviour raises End,
 * OnExchangeAnimationEnd copies the exchange sprite and text onto the active ones and raises
 * ExchangeAnimationEnded. OnEnable, OnDisable and OnDestroy keep that End subscription to one at a
 * time. PlayCashWheelEndAnimation fires a hide trigger and clears the icon a second later.
 */
using System.Collections;
using JellyTools.Extensions;
using PirateKings.Framework.Behaviours;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Framework.Views
{
    [RequireComponent(typeof(Animator))]
    public class WheelSegmentView : strange.extensions.mediation.impl.View
    {
        public event System.Action ExchangeAnimationEnded;

        private const int TEXT_SQUISH_CHARACTER_THRESHOLD = 5;
        private const float TEXT_SQUISH_RATE_PER_CHAR = 0.07f;
        private const float DEFAULT_TEXT_X_SCALE = 1.01f;
        private const int MAX_ALPHABETIC_FONT_SIZE = 26;
        private const int MAX_NUMERIC_FONT_SIZE = 29;

        private const string PLAY_EXCHANGE_ANIMATION_TRIGGER_NAME = "play_exchange_icons_effect";
        private const string PLAY_CASH_HIDE_NAME = "play_hide_cash";
       
        [SerializeField] private MeshRenderer _segmentMeshRenderer = null;
        [SerializeField] private Image _activeIconImage = null;
        [SerializeField] private Image _exchangeIconImage = null;
        [SerializeField] private TextMeshProUGUI _labelText = null;
        [SerializeField] private TextMeshProUGUI _exchangeText = null;
        [SerializeField] private GameObject _doubleHitPowerupIcon = null;

        private Animator _segmentAnimator;

        /// <summary>
        /// Text held from PlayExchangeAnimation until the exchange ends, when it becomes the label.
        /// </summary>
        private string _specialEconomyText;

        public MeshRenderer SegmentMeshRenderer
        {
            get { return _segmentMeshRenderer; }
        }

        /// <summary>
        /// Removing the handler before adding it keeps a single subscription across repeated
        /// enables. This relies on Awake having cached the animator, which Unity runs before the
        /// first OnEnable.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            var behaviour = _segmentAnimator.GetBehaviour<WheelSegmentIconExchangeEnd>();
            behaviour.End -= OnExchangeAnimationEnd;
            behaviour.End += OnExchangeAnimationEnd;
        }
        
        protected override void OnDisable()
        {
            base.OnDisable();

            // GetBehaviour returns null when the controller has no such behaviour, hence the
            // check.
            var behaviour = _segmentAnimator.GetBehaviour<WheelSegmentIconExchangeEnd>();
            if (behaviour != null)
            {
                behaviour.End -= OnExchangeAnimationEnd;
            }
        }

        protected override void Awake()
        {
            _segmentAnimator = GetComponent<Animator>();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            var behaviour = _segmentAnimator.GetBehaviour<WheelSegmentIconExchangeEnd>();
            if (behaviour != null)
            {
                behaviour.End -= OnExchangeAnimationEnd;
            }
        }

        private void OnExchangeAnimationEnd()
        {
            _activeIconImage.sprite = _exchangeIconImage.sprite;
            // The fill is reset to full so the swapped icon shows whole.
            _activeIconImage.fillAmount = 1f;
            SetAlphabeticText(_specialEconomyText);
            _exchangeIconImage.gameObject.SetActive(false);
            ExchangeAnimationEnded.SafeInvoke();
        }
        
        public void PlayExchangeAnimation(Sprite targetSprite, string specialEconomyText)
        {
            _specialEconomyText = specialEconomyText;
            _exchangeIconImage.sprite = targetSprite;
            SetExchangeEconomyText(specialEconomyText);
            _segmentAnimator.SetTrigger(PLAY_EXCHANGE_ANIMATION_TRIGGER_NAME);
        }

        public void SetIcon(Sprite iconSprite)
        {
            _activeIconImage.gameObject.SetActive(true);
            _activeIconImage.sprite = iconSprite;
            // The vertical filled type lets fillAmount show part of the icon;
            // OnExchangeAnimationEnd sets it back to 1.
            _activeIconImage.fillMethod = Image.FillMethod.Vertical;
            _activeIconImage.type = Image.Type.Filled;              
        }

        public void SetDoubleHitPowerupIcon(bool isVisible)
        {
            _doubleHitPowerupIcon.SetActive(isVisible);
        }

        public void SetNoIcon()
        {
            _activeIconImage.gameObject.SetActive(false);
        }

        /// <summary>
        /// Same label write as SetNumericText; the two differ only in name.
        /// </summary>
        public void SetAlphabeticText(string text)
        {
            _labelText.text = text;
        }

        private void SetExchangeEconomyText(string text)
        {
            _exchangeText.text = text;
        }

        public void SetNumericText(string text)
        {
            _labelText.text = text;
        }

        public void SetSkin(Texture skinTexture)
        {
            // Renderer.material gives this renderer its own material instance, so only this
            // segment changes; the overload below sets the shared material instead.
            _segmentMeshRenderer.material.mainTexture = skinTexture;
        }

        public void SetSkin(Material skinMaterial)
        {
            _segmentMeshRenderer.sharedMaterial = skinMaterial;
        }

        public void PlayCashWheelEndAnimation()
        {
            StartCoroutine(InternalPlayCashWheelEndAnimation());
        }

        private IEnumerator InternalPlayCashWheelEndAnimation()
        {
            _segmentAnimator.SetTrigger(PLAY_CASH_HIDE_NAME);

            // Waits one second after the hide trigger before hiding the icon object.
            yield return new WaitForSeconds(1f);

            SetNoIcon();
        }
    }
}
