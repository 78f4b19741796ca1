/*
 * Reads and writes a button's glow amount and HSV adjustment on its renderer's material, mapping
 * both to and from a PirateButtonShaderSetting.
 */
using UnityEngine;

namespace PirateKings.Game.Wheel.AutoSpin {
    public class PirateButtonHSV : MonoBehaviour {
        [SerializeField]
        private Renderer _buttonHueRenderer;
        private Material _buttonHueMaterial;
    
        private Material ButtonHueMaterial {
            get {
                // The material is fetched only on first use and then cached; Unity's
                // Renderer.material gives the renderer its own instance.
                if (_buttonHueMaterial == null) {
                    _buttonHueMaterial = _buttonHueRenderer.material;
                }
                return _buttonHueMaterial;
            }
        }

        public void SetShaderSetting(PirateButtonShaderSetting value) {
            ButtonHueMaterial.SetFloat("_IllumAmount", value.bloom);
            ButtonHueMaterial.SetVector("_HSVAAdjust", value.hsvColor.ToVector4());
        }

        public PirateButtonShaderSetting GetShaderSetting() {
            var bloom = ButtonHueMaterial.GetFloat("_IllumAmount");
            var hsvColor = ButtonHueMaterial.GetVector("_HSVAAdjust");

            return new PirateButtonShaderSetting {
                bloom = bloom,
                hsvColor = new HSVColor(hsvColor.x, hsvColor.y, hsvColor.z)
            };
        }
    }
}
