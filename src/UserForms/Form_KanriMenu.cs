/*
 * Small menu that opens the question maintenance form or the print maintenance form as a modeless
 * window. Each click creates a new instance, so repeated clicks open several copies.
 */
using System;
using System.Windows.Forms;

namespace CalriTix.UserForms
{
    /// <summary>
    /// 管理メニュー（問題メンテナンス・プリントメンテナンス）
    /// </summary>
    public class Form_KanriMenu : Form
    {
        private Button buttonQuestionMnt;
        private Button buttonPrintMnt;

        public Form_KanriMenu()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.buttonQuestionMnt = new Button();
            this.buttonPrintMnt = new Button();
            this.SuspendLayout();
            // 
            // buttonQuestionMnt
            // 
            this.buttonQuestionMnt.Location = new System.Drawing.Point(20, 20);
            this.buttonQuestionMnt.Name = "buttonQuestionMnt";
            this.buttonQuestionMnt.Size = new System.Drawing.Size(220, 40);
            this.buttonQuestionMnt.TabIndex = 0;
            this.buttonQuestionMnt.Text = "問題メンテナンス";
            this.buttonQuestionMnt.UseVisualStyleBackColor = true;
            this.buttonQuestionMnt.Click += new EventHandler(this.buttonQuestionMnt_Click);
            // 
            // buttonPrintMnt
            // 
            this.buttonPrintMnt.Location = new System.Drawing.Point(20, 70);
            this.buttonPrintMnt.Name = "buttonPrintMnt";
            this.buttonPrintMnt.Size = new System.Drawing.Size(220, 40);
            this.buttonPrintMnt.TabIndex = 1;
            this.buttonPrintMnt.Text = "プリントメンテナンス";
            this.buttonPrintMnt.UseVisualStyleBackColor = true;
            this.buttonPrintMnt.Click += new EventHandler(this.buttonPrintMnt_Click);
            // 
            // Form_KanriMenu
            // 
            this.ClientSize = new System.Drawing.Size(260, 130);
            this.Controls.Add(this.buttonQuestionMnt);
            this.Controls.Add(this.buttonPrintMnt);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_KanriMenu";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "管理メニュー";
            this.ResumeLayout(false);
        }

        private void buttonQuestionMnt_Click(object sender, EventArgs e)
        {
            new Form_QuestionMentenance().Show();
        }

        private void buttonPrintMnt_Click(object sender, EventArgs e)
        {
            new Form_PrintMentenance().Show();
        }
    }
}
