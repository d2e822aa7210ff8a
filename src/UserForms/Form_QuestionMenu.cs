/*
 * Opens the subject's question template in Word, saves it to the temp folder under a new name and
 * shows a question-making task pane named after that document. The dialog runs this in its Load
 * handler and then closes itself. MakeNewDocument holds the open-and-save step. It returns the new
 * name without an extension, and the pane name is built from that name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalriTix.MyClass;
using Word = Microsoft.Office.Interop.Word;

namespace CalriTix.UserForms
{
    /// <summary>
    /// 問題作成（問題テンプレートから新規問題を開き、問題作成ペインを表示）
    /// </summary>
    public class Form_QuestionMenu : Form
    {
        public Form_QuestionMenu()
        {
            InitializeComponent();
        }

        private void Form_QuestionMenu_Load(object sender, EventArgs e)
        {
            // When IsCdRead returns -1, no document or pane is created, but the form still closes.
            if (ClsWord.IsCdRead() != -1)
            {
                string kyokaID = ClsDB.GetKyokaID();
                string template = ClsDB.GetSettings("RootFolder") + @"\" + kyokaID + @"\templates\問題テンプレート.docx";

                string strNewName = MakeNewDocument(template, "問題");

                UserControl_MakeQuestion pane = new UserControl_MakeQuestion();
                // If the new name were "問題_0005", the text after the last underscore gives
                // "問題作成_0005". With no underscore, LastIndexOf gives -1 and the whole name is
                // used.
                string strPanelName = "問題作成_" + strNewName.Substring(strNewName.LastIndexOf("_") + 1);
                pane.SetPanelName(strPanelName);
                Globals.ThisAddIn.CustomTaskPanes.Add(pane, strPanelName).Visible = true;
            }

            // BeginInvoke queues Close until after Load returns, so it runs on both paths.
            this.BeginInvoke(new MethodInvoker(this.Close));
        }

        /// <summary>
        /// テンプレートを開いて一時フォルダに新規名で保存（プリント作成でも使用）
        /// </summary>
        /// <returns>新規ドキュメント名（拡張子なし）</returns>
        internal static string MakeNewDocument(string template, string strBunrui)
        {
            // Type.Missing fills every optional COM parameter, each passed by ref as the Word
            // interop signatures require.
            object missing = Type.Missing;
            object fileName = template;

            // テンプレートのWord開く
            Word.Document oDocument = Globals.ThisAddIn.Application.Documents.Open(
                ref fileName, ref missing, ref missing, ref missing,
                ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);
            oDocument.Activate();

            string strNewName = ClsWord.GetNewDocumentName(strBunrui);
            // CurrentDocName gets ".docx" appended, while the returned name does not.
            Globals.ThisAddIn.CurrentDocName = strNewName + ".docx";

            // 一時フォルダに新規名で保存
            object fileSaveName = ClsDB.GetSettings("TempFolder") + "\\" + strNewName + ".docx";
            Globals.ThisAddIn.DocumentSave_F = true;
            oDocument.SaveAs(ref fileSaveName,
                ref missing, ref missing, ref missing,
                ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);

            return strNewName;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Form_QuestionMenu
            // 
            this.ClientSize = new Size(300, 60);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "Form_QuestionMenu";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "問題作成";
            this.Load += new EventHandler(this.Form_QuestionMenu_Load);
            this.ResumeLayout(false);
        }
    }
}
