/*
 * Converts between a System.Drawing Font and plain public fields that XmlSerializer can write,
 * through explicit casts in both directions that turn null into null.
 */
using System.Drawing;

namespace BRASATEC.Application
{
    /// <summary>
    /// A font in a form XmlSerializer can write: family name, size, style and unit.
    /// </summary>
    public class SerializableFont
    {
        public string FontFamily;
        public float Size;
        public FontStyle Style;
        /// <summary>
        /// Defaults to points, so saved data without a unit reads back in points.
        /// </summary>
        public GraphicsUnit Unit = GraphicsUnit.Point;

        public SerializableFont()
        {
        }

        public static explicit operator SerializableFont(Font font)
        {
            if (font == null)
            {
                return null;
            }
            // Only the family name is kept, so reading it back rebuilds the font from that name.
            return new SerializableFont() { FontFamily = font.FontFamily.Name, Size = font.Size, Style = font.Style, Unit = font.Unit };
        }

        public static explicit operator Font(SerializableFont font)
        {
            if (font == null)
            {
                return null;
            }
            return new Font(font.FontFamily, font.Size, font.Style, font.Unit);
        }
    }
}
