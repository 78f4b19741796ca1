// Stand-in for the game engine's API (UnityEngine.UI and TMPro): UI graphics that keep what was set.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public enum FillMethod
        {
            Horizontal,
            Vertical,
            Radial360,
        }

        public enum Type
        {
            Simple,
            Filled,
        }

        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
        public FillMethod fillMethod { get; set; }
        public Type type { get; set; }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        // The target graphic is serialized, as the engine's is, so a scene fills it.
        [SerializeField] private Image m_TargetGraphic;

        public Image image { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
    }
}

namespace TMPro
{
    public abstract class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        public virtual string text { get; set; }
        public virtual UnityEngine.Material fontMaterial { get; set; }
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
