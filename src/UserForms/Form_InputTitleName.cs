/*
 * Dialog that asks for a title and names the kind, taken from NamesTitleShurui, in its prompt. OK
 * stores the trimmed text in NamesTitle and closes with DialogResult.OK. Blank or whitespace-only
 * input shows a message and keeps the dialog open. Cancel or Escape closes with
 * DialogResult.Cancel and leaves NamesTitle unchanged.
 */
using System;
using System.Windows.Forms;

namespace CalriTix.UserForms
{
    /// <summary>
    /// 書式・名前欄のタイトル入力
    /// </summary>
    public class Form_InputTitleName : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        public Form_InputTitleName()
        {
            InitializeComponent();
            // The prompt is built once here, so NamesTitleShurui must be set before the form is
            // created.
            label1.Text = Globals.ThisAddIn.NamesTitleShurui + "のタイトルを入力してください";
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (textBoxTitle.Text.Trim() == "")
            {
                MessageBox.Show("タイトルを入力してください！");
                return;
            }
            Globals.ThisAddIn.NamesTitle = textBoxTitle.Text.Trim();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.textBoxTitle.Location = new System.Drawing.Point(14, 40);
            this.textBoxTitle.Size = new System.Drawing.Size(300, 19);
            this.buttonOK.Location = new System.Drawing.Point(132, 75);
            this.buttonOK.Size = new System.Drawing.Size(85, 26);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            this.buttonCancel.Location = new System.Drawing.Point(229, 75);
            this.buttonCancel.Size = new System.Drawing.Size(85, 26);
            this.buttonCancel.Text = "キャンセル";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(328, 113);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "タイトル入力";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
