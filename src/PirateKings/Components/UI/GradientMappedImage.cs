using UnityEngine;
using UnityEngine.UI;

namespace PirateKings.Components.UI
{
    /// <summary>
    /// An image drawn through a gradient from its darkest to its lightest colour, brightened by
    /// Brightness.
    /// </summary>
    public class GradientMappedImage : Image
    {
        public float Brightness { get; set; }
        public Color LightestColor { get; set; }
        public Color DarkestColor { get; set; }
    }
}
