/*
 * Lists the .docx files of the subject's templates and names folders in two grids and lets the
 * user open a blank or listed document in Word, then save it through ClsWord. On load each grid is
 * cleared and refilled from its folder; SetGridView1 and SetGridView2 let other code add or update
 * rows later, keyed by the title in column 0. EditDocument records the opened file's path and
 * title on the add-in globals and NewDocument clears them, so that state matches the last New or
 * Edit action taken here.
 */
using System;
using System.IO;
using System.Windows.Forms;
using CalriTix.MyClass;

namespace CalriTix.UserForms
{
    /// <summary>
    /// 設定（書式・名前欄の作成と登録）
    /// </summary>
    public partial class Form_Settings : Form
    {
        /// <summary>
        /// Word's interop methods take optional arguments by ref, which needs a variable; this one
        /// shared Missing value fills every unused slot.
        /// </summary>
        private static object MISSING = System.Reflection.Missing.Value;

        public Form_Settings()
        {
            InitializeComponent();
            // Stores this instance on the add-in globals so code holding that reference can call
            // SetGridView1 and SetGridView2 on the open form.
            Globals.ThisAddIn.formSettings = this;
        }

        private void Form_Settings_Load(object sender, EventArgs e)
        {
            string rootPath = ClsDB.GetSettings("RootFolder");
            string kyokaID = ClsDB.GetKyokaID();

            // With root R and ID K the two grids read R\K\templates and R\K\names.
            SetFiles(dataGridView1, rootPath + @"\" + kyokaID + @"\templates");
            SetFiles(dataGridView2, rootPath + @"\" + kyokaID + @"\names");
        }

        private void SetFiles(DataGridView dgv, string folder)
        {
            // Clearing first means a reload never keeps old rows; a missing folder leaves the grid
            // empty.
            dgv.Rows.Clear();
            if (!Directory.Exists(folder))
            {
                return;
            }
            foreach (string f in Directory.GetFiles(folder, "*.docx"))
            {
                SetGridView(dgv, Path.GetFileNameWithoutExtension(f), f);
            }
        }

        /// <summary>
        /// 書式の一覧へ追加（同じタイトルは更新）
        /// </summary>
        public void SetGridView1(string title, string path)
        {
            SetGridView(dataGridView1, title, path);
        }

        /// <summary>
        /// 名前欄の一覧へ追加（同じタイトルは更新）
        /// </summary>
        public void SetGridView2(string title, string path)
        {
            SetGridView(dataGridView2, title, path);
        }

        private void SetGridView(DataGridView dgv, string title, string path)
        {
            // The first row whose column 0 equals the title gets its path replaced and nothing is
            // added, e.g. adding (A, y.docx) over (A, x.docx) leaves one row pointing at y.docx.
            foreach (DataGridViewRow row in dgv.Rows)
            {
                if ((string)row.Cells[0].Value == title)
                {
                    row.Cells[1].Value = path;
                    return;
                }
            }
            dgv.Rows.Add(title, path);
        }

        // 新規：空のドキュメントを開く
        private void NewDocument()
        {
            Globals.ThisAddIn.Application.Documents.Add(ref MISSING, ref MISSING, ref MISSING, ref MISSING);

            Globals.ThisAddIn.OldWordName = null;
            Globals.ThisAddIn.OldTitleName = null;
        }

        // 編集：選択されたファイルを開く
        private void EditDocument(DataGridView dgv)
        {
            if (dgv.CurrentRow == null)
            {
                return;
            }
            string title = (string)dgv.CurrentRow.Cells[0].Value;
            // Kept as object because Documents.Open takes the file name by ref.
            object filename = dgv.CurrentRow.Cells[1].Value;

            Globals.ThisAddIn.Application.Documents.Open(ref filename, ref MISSING, ref MISSING, ref MISSING,
                ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING,
                ref MISSING, ref MISSING, ref MISSING);

            Globals.ThisAddIn.OldWordName = (string)filename;
            Globals.ThisAddIn.OldTitleName = title;
        }

        private void buttonNew1_Click(object sender, EventArgs e)
        {
            NewDocument();
        }

        private void buttonEdit1_Click(object sender, EventArgs e)
        {
            EditDocument(dataGridView1);
        }

        private void buttonSave1_Click(object sender, EventArgs e)
        {
            ClsWord.SaveTemplate();
        }

        private void buttonNew2_Click(object sender, EventArgs e)
        {
            NewDocument();
        }

        private void buttonEdit2_Click(object sender, EventArgs e)
        {
            EditDocument(dataGridView2);
        }

        private void buttonSave2_Click(object sender, EventArgs e)
        {
            ClsWord.SaveNameColumn();
        }
    }
}
