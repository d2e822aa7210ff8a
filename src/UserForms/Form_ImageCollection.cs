/*
 * Lists the image files of one folder and inserts the chosen one as an inline picture at the Word
 * selection. On load, the folder comes from ImageFolderPath, or from the database image path when
 * that is empty. Files with png, jpg, gif and bmp extensions are gathered, sorted and shown by
 * file name. imageFiles keeps the full paths in the same order as the list box, so the selected
 * index maps straight to a path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CalriTix.MyClass;

namespace CalriTix.UserForms
{
    /// <summary>
    /// 画像集（選択した画像をドキュメントへ挿入）
    /// </summary>
    public class Form_ImageCollection : Form
    {
        /// <summary>
        /// Passed by ref for each optional AddPicture argument, so Word uses its defaults for them.
        /// </summary>
        private static object MISSING = System.Reflection.Missing.Value;

        private System.Windows.Forms.Label labelFolder;
        private System.Windows.Forms.ListBox listBoxImage;
        private System.Windows.Forms.Button buttonInsert;

        // 一覧の画像ファイル（listBoxImageと同じ並び）
        private List<string> imageFiles = new List<string>();

        public Form_ImageCollection()
        {
            InitializeComponent();
        }

        private void Form_ImageCollection_Load(object sender, EventArgs e)
        {
            string folder = Globals.ThisAddIn.ImageFolderPath;
            if (string.IsNullOrEmpty(folder))
            {
                folder = ClsDB.GetPathName(ClsDB.GetKyokaID(), "image", false);
            }
            labelFolder.Text = folder;

            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                // When the folder is missing, the list stays empty, but the label still shows the
                // path that was looked for.
                return;
            }
            foreach (string ext in new string[] { "*.png", "*.jpg", "*.gif", "*.bmp" })
            {
                imageFiles.AddRange(Directory.GetFiles(folder, ext));
            }
            // Sorting after all four extensions are gathered merges them into one name order;
            // without it, every png would come first, then every jpg, and so on.
            imageFiles.Sort(StringComparer.OrdinalIgnoreCase);
            foreach (string f in imageFiles)
            {
                listBoxImage.Items.Add(Path.GetFileName(f));
            }
        }

        private void buttonInsert_Click(object sender, EventArgs e)
        {
            if (Globals.ThisAddIn.Application.Documents.Count == 0)
            {
                MessageBox.Show("画像を挿入するドキュメントを開いてください！");
                return;
            }
            if (listBoxImage.SelectedIndex < 0)
            {
                return;
            }
            string fileName = imageFiles[listBoxImage.SelectedIndex];
            Globals.ThisAddIn.Application.Selection.InlineShapes.AddPicture(fileName, ref MISSING, ref MISSING, ref MISSING);
        }

        private void InitializeComponent()
        {
            this.labelFolder = new System.Windows.Forms.Label();
            this.listBoxImage = new System.Windows.Forms.ListBox();
            this.buttonInsert = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.labelFolder.AutoEllipsis = true;
            this.labelFolder.Location = new System.Drawing.Point(12, 9);
            this.labelFolder.Size = new System.Drawing.Size(300, 18);
            this.listBoxImage.Location = new System.Drawing.Point(12, 30);
            this.listBoxImage.Size = new System.Drawing.Size(300, 244);
            this.buttonInsert.Location = new System.Drawing.Point(227, 282);
            this.buttonInsert.Size = new System.Drawing.Size(85, 26);
            this.buttonInsert.Text = "挿入";
            this.buttonInsert.Click += new System.EventHandler(this.buttonInsert_Click);
            this.ClientSize = new System.Drawing.Size(324, 320);
            this.Controls.Add(this.labelFolder);
            this.Controls.Add(this.listBoxImage);
            this.Controls.Add(this.buttonInsert);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Text = "画像集";
            this.Load += new System.EventHandler(this.Form_ImageCollection_Load);
            this.ResumeLayout(false);
        }
    }
}
