/*
 * Measures how many pixels wide a string is when drawn in a font without padding, plus an optional
 * extra number of pixels.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GameBox.Utils
{
    class FontUtils
    {
        public static int GetStringLength(Font font, string str, int AddLength = 0)
        {
            return TextRenderer.MeasureText(str, font, new System.Drawing.Size(0, 0), TextFormatFlags.NoPadding).Width + AddLength;
        }
    }
}
