/*
 * Sets one font size on a control and, recursively, on all its child controls, keeping each
 * control's own font family and style.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CalriTix.MyClass
{
    /// <summary>
    /// 画面の表示サイズ調整
    /// </summary>
    public static class ClsWindowsSize
    {
        /// <summary>
        /// コントロールとその子コントロールのフォントサイズを変更
        /// </summary>
        public static void FontSizeChange(Control control, float size)
        {
            control.Font = new Font(control.Font.FontFamily, size, control.Font.Style);
            foreach (Control child in control.Controls)
            {
                FontSizeChange(child, size);
            }
        }
    }
}
