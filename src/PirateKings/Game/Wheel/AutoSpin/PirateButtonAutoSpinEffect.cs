/*
 * Blends the button's shader setting, through PirateButtonHSV, from the setting it had at Awake to
 * the serialized ignited one. StartEffect runs the blend as a coroutine, one step per frame.
 * StopEffect ends the coroutine and restores the Awake setting. A blend that runs to the end
 * leaves the ignited setting on.
 */
using System.Collections;
using UnityEngine;

namespace PirateKings.Game.Wheel.AutoSpin
{
    // While the pirate button is held towards auto-spin, its look turns from the scene's setting to
    // the ignited one over the ignition time.
    public class PirateButtonAutoSpinEffect : MonoBehaviour
    {
        [SerializeField] private PirateButtonHSV _buttonHsv;
        [SerializeField] private PirateButtonShaderSetting _ignitedSetting;

        private PirateButtonShaderSetting _restSetting;
        private Coroutine _effect;

        public bool IsEffectInProgress { get; private set; }

        private void Awake()
        {
            // Read only once, here, so StopEffect restores this setting and not any setting
            // applied later.
            _restSetting = _buttonHsv.GetShaderSetting();
        }

        public void StartEffect(float ignitionTimeSecs)
        {
            _effect = StartCoroutine(Ignite(ignitionTimeSecs));
        }

        public void StopEffect()
        {
            StopCoroutine(_effect);
            IsEffectInProgress = false;
            _buttonHsv.SetShaderSetting(_restSetting);
        }

        private IEnumerator Ignite(float ignitionTimeSecs)
        {
            IsEffectInProgress = true;
            // A time of 0 or less skips the loop, so the ignited setting applies at once.
            for (var time = 0f; time < ignitionTimeSecs; time += Time.deltaTime)
            {
                _buttonHsv.SetShaderSetting(Lerp(time / ignitionTimeSecs));
                yield return null;
            }

            _buttonHsv.SetShaderSetting(_ignitedSetting);
            IsEffectInProgress = false;
        }

        /// <summary>
        /// t is elapsed time over ignition time. For example, 0.5 s into a 2 s ignition gives t
        /// 0.25, so a bloom going from 0 to 2 becomes 0.5.
        /// </summary>
        private PirateButtonShaderSetting Lerp(float t)
        {
            var from = _restSetting.hsvColor;
            var to = _ignitedSetting.hsvColor;
            return new PirateButtonShaderSetting
            {
                bloom = Mathf.Lerp(_restSetting.bloom, _ignitedSetting.bloom, t),
                hsvColor = new HSVColor(Mathf.Lerp(from.h, to.h, t), Mathf.Lerp(from.s, to.s, t), Mathf.Lerp(from.v, to.v, t))
            };
        }
    }
}
