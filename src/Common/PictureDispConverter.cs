using System;
using System.Drawing;

namespace UtilitiesPartModeler.Common
{
    /// <summary>
    /// Hands images to the host in the picture type its UI calls take.
    /// </summary>
    internal static class PictureDispConverter
    {
        public static stdole.IPictureDisp ToIPictureDisp(object image)
        {
            Icon icon = image as Icon;
            return new Picture(icon != null ? icon.ToBitmap() : (Image)image);
        }

        /// <summary>
        /// A picture that keeps the managed image; sizes are in HIMETRIC units (0.01 mm) at 96 dpi.
        /// </summary>
        internal class Picture : stdole.IPictureDisp
        {
            public Picture(Image image) { Image = image; }
            public Image Image { get; private set; }
            public int Handle { get { return 0; } }
            public int hPal { get; set; }
            public short Type { get { return 1; } }
            public int Width { get { return Image.Width * 2540 / 96; } }
            public int Height { get { return Image.Height * 2540 / 96; } }
            public void Render(int hdc, int x, int y, int cx, int cy, int xSrc, int ySrc, int cxSrc, int cySrc, IntPtr prcWBounds) { }
        }
    }
}
