/*
 * Supplies a 16 by 16 white bitmap for use as an empty image.
 */
using System.Drawing;

namespace CalriTix.Properties
{
    /// <summary>
    /// 画像リソース
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// 空白の画像（プレビューなし）
        /// </summary>
        internal static Image blank
        {
            get
            {
                // Each read creates a new Bitmap that the caller must dispose; only the Graphics
                // is disposed here.
                Bitmap bmp = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                }
                return bmp;
            }
        }
    }
}
