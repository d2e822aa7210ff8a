/*
 * Shows a fixed-size, centered dialog with one message label and an OK button that sets
 * DialogResult.OK and closes it; Enter also triggers OK as the accept button. The protected
 * constructor builds the same layout, then replaces the caption and message.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalriTix.UserForms
{
    /// <summary>
    /// 数式3.0の使い方の注意（数学のプリント作成・問題作成の前に表示）
    /// </summary>
    public class Form_Sushiki30 : Form
    {
        private Label labelMessage;
        private Button buttonOK;

        public Form_Sushiki30()
        {
            InitializeComponent();
        }

        // 同じ形のメッセージ画面（Form_PrintSavedMess）
        protected Form_Sushiki30(string title, string message)
        {
            InitializeComponent();
            this.Text = title;
            this.labelMessage.Text = message;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelMessage = new Label();
            this.buttonOK = new Button();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.Location = new Point(20, 20);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new Size(360, 110);
            this.labelMessage.Text = "数式は、リボンの「数式3.0挿入」ボタンで挿入してください。" + Environment.NewLine + Environment.NewLine
                                   + "数式3.0以外の方法で入力した数式は、" + Environment.NewLine
                                   + "登録後のプリント・問題で正しく表示されないことがあります。";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new Point(150, 140);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(100, 30);
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // Form_Sushiki30
            // 
            this.AcceptButton = this.buttonOK;
            this.ClientSize = new Size(400, 185);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Sushiki30";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "数式3.0について";
            this.ResumeLayout(false);
        }
    }
}
