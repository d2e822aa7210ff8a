/*
 * Lets the user pick a format and start a new print from it. Load closes the form when
 * ClsWord.IsCdRead returns -1. Otherwise, it lists the .docx files of the subject's templates
 * folder, leaving out 問題テンプレート, and selects the first one. Make, Enter or a double-click creates a
 * document from the chosen template through Form_QuestionMenu.MakeNewDocument and shows a
 * print-making pane for it.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using CalriTix.MyClass;

namespace CalriTix.UserForms
{
    /// <summary>
    /// プリント作成（書式を選んで新規プリントを開き、プリント作成ペインを表示）
    /// </summary>
    public class Form_PrintMenu : Form
    {
        private Label label1;
        private ListBox listBoxTemplate;
        private Button buttonMake;
        private Button buttonCancel;

        private string strTemplatePath;

        public Form_PrintMenu()
        {
            InitializeComponent();
        }

        private void Form_PrintMenu_Load(object sender, EventArgs e)
        {
            if (ClsWord.IsCdRead() == -1)
            {
                // Close is queued with BeginInvoke so that it runs after Load has finished rather
                // than from inside it.
                this.BeginInvoke(new MethodInvoker(this.Close));
                return;
            }

            //書式一覧（問題テンプレート以外）
            strTemplatePath = ClsDB.GetSettings("RootFolder") + @"\" + ClsDB.GetKyokaID() + @"\templates";
            foreach (string fn in Directory.GetFiles(strTemplatePath, "*.docx"))
            {
                string title = Path.GetFileNameWithoutExtension(fn);
                if (title != "問題テンプレート")
                {
                    listBoxTemplate.Items.Add(title);
                }
            }
            if (listBoxTemplate.Items.Count > 0)
            {
                listBoxTemplate.SelectedIndex = 0;
            }
        }

        private void buttonMake_Click(object sender, EventArgs e)
        {
            // Also reached by a double-click on the list, which can happen with nothing selected.
            if (listBoxTemplate.SelectedItem == null)
            {
                MessageBox.Show("書式を選択してください！");
                return;
            }
            string title = listBoxTemplate.SelectedItem.ToString();

            string strNewName = Form_QuestionMenu.MakeNewDocument(strTemplatePath + @"\" + title + ".docx", "プリント");

            UserControl_MakePrint pane = new UserControl_MakePrint();
            // Takes the text after the last underscore of the new name, so X_3 gives プリント作成_3; a
            // name with no underscore is used whole, because LastIndexOf returns -1.
            string strPanelName = "プリント作成_" + strNewName.Substring(strNewName.LastIndexOf("_") + 1);
            pane.SetPanelName(strPanelName);
            pane.SetTemplate(title);
            Globals.ThisAddIn.CustomTaskPanes.Add(pane, strPanelName).Visible = true;

            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.listBoxTemplate = new ListBox();
            this.buttonMake = new Button();
            this.buttonCancel = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Text = "プリントの書式を選択してください。";
            // 
            // listBoxTemplate
            // 
            this.listBoxTemplate.Location = new Point(12, 32);
            this.listBoxTemplate.Name = "listBoxTemplate";
            this.listBoxTemplate.Size = new Size(276, 160);
            this.listBoxTemplate.TabIndex = 0;
            this.listBoxTemplate.DoubleClick += new EventHandler(this.buttonMake_Click);
            // 
            // buttonMake
            // 
            this.buttonMake.Location = new Point(96, 204);
            this.buttonMake.Name = "buttonMake";
            this.buttonMake.Size = new Size(90, 30);
            this.buttonMake.TabIndex = 1;
            this.buttonMake.Text = "作成";
            this.buttonMake.UseVisualStyleBackColor = true;
            this.buttonMake.Click += new EventHandler(this.buttonMake_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new Point(198, 204);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(90, 30);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "キャンセル";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // Form_PrintMenu
            // 
            this.AcceptButton = this.buttonMake;
            this.ClientSize = new Size(300, 246);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listBoxTemplate);
            this.Controls.Add(this.buttonMake);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_PrintMenu";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "プリント作成";
            this.Load += new EventHandler(this.Form_PrintMenu_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
