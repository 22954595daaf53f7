using UnityEngine;

namespace Pelvavik
{
    /// <summary>
    /// Turns one section's text into an object; the return type is untyped.
    /// </summary>
    public delegate object SectionStringToObject(string sectionStr);

    /// <summary>
    /// How the notch area above a view is filled: a sprite name and a colour.
    /// </summary>
    public class CutoutConfig
    {
        public static readonly Color normalColor = Color.white;

        public static readonly CutoutConfig BLACK_CUTOUTCONFIG = new CutoutConfig(string.Empty).SetColor(Color.black);

        public static readonly CutoutConfig SHOP_CUTOUTCONFIG = new CutoutConfig("shop_top").SetColor(normalColor);

        public CutoutConfig(string spriteName)
        {
            this.spriteName = spriteName;
        }

        public string spriteName { get; private set; }

        public Color color { get; private set; }

        public CutoutConfig SetColor(Color color)
        {
            this.color = color;
            return this;
        }
    }
}
