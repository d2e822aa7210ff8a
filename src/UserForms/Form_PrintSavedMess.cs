using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalriTix.UserForms
{
    /// <summary>
    /// プリント登録完了（数式3.0を挿入したプリントの保存後に表示）
    /// </summary>
    public class Form_PrintSavedMess : Form
    {
        private Label labelMessage;
        private Button buttonOK;

        public Form_PrintSavedMess()
        {
            InitializeComponent();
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
            this.labelMessage.Text = "プリントをデータベースに登録しました！" + Environment.NewLine + Environment.NewLine
                                   + "数式3.0の数式を含むプリントです。" + Environment.NewLine
                                   + "数式が正しく表示されているか、プリントを開いて確認してください。";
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
            // Form_PrintSavedMess
            // 
            this.AcceptButton = this.buttonOK;
            this.ClientSize = new Size(400, 185);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_PrintSavedMess";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "確認";
            this.ResumeLayout(false);
        }
    }
}
