namespace CalriTix.UserForms
{
    partial class Form_PrintMentenance
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridView dataGridView2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_ID2;
        private System.Windows.Forms.CheckBox checkBoxMakeAgain;
        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.TextBox textBoxID;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxTemplate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxNameQ;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox comboBoxNameA;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox comboBoxNameC;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxCategoryCode;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBoxFilename;
        private System.Windows.Forms.Label label8;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.dataGridView2 = new System.Windows.Forms.DataGridView();
            this.Column_ID2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.checkBoxMakeAgain = new System.Windows.Forms.CheckBox();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.textBoxID = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxTemplate = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxNameQ = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxNameA = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBoxNameC = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxCategoryCode = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxFilename = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // dataGridView1
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Location = new System.Drawing.Point(12, 12);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersWidth = 20;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(440, 500);
            this.dataGridView1.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_RowEnter);
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(470, 18);
            this.label1.Name = "label1";
            this.label1.Text = "プリントID";
            // textBoxID
            this.textBoxID.Location = new System.Drawing.Point(570, 15);
            this.textBoxID.Name = "textBoxID";
            this.textBoxID.Size = new System.Drawing.Size(300, 19);
            this.textBoxID.BackColor = System.Drawing.Color.Lavender;
            this.textBoxID.ReadOnly = true;
            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(470, 46);
            this.label2.Name = "label2";
            this.label2.Text = "タイトル";
            // textBoxTitle
            this.textBoxTitle.Location = new System.Drawing.Point(570, 43);
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.Size = new System.Drawing.Size(300, 19);
            this.textBoxTitle.BackColor = System.Drawing.Color.Lavender;
            this.textBoxTitle.ReadOnly = true;
            // label3
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(470, 74);
            this.label3.Name = "label3";
            this.label3.Text = "書式";
            // comboBoxTemplate
            this.comboBoxTemplate.Location = new System.Drawing.Point(570, 71);
            this.comboBoxTemplate.Name = "comboBoxTemplate";
            this.comboBoxTemplate.Size = new System.Drawing.Size(300, 19);
            // label4
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(470, 102);
            this.label4.Name = "label4";
            this.label4.Text = "名前欄(問題)";
            // comboBoxNameQ
            this.comboBoxNameQ.Location = new System.Drawing.Point(570, 99);
            this.comboBoxNameQ.Name = "comboBoxNameQ";
            this.comboBoxNameQ.Size = new System.Drawing.Size(300, 19);
            // label5
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(470, 130);
            this.label5.Name = "label5";
            this.label5.Text = "名前欄(解答)";
            // comboBoxNameA
            this.comboBoxNameA.Location = new System.Drawing.Point(570, 127);
            this.comboBoxNameA.Name = "comboBoxNameA";
            this.comboBoxNameA.Size = new System.Drawing.Size(300, 19);
            // label6
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(470, 158);
            this.label6.Name = "label6";
            this.label6.Text = "名前欄(列)";
            // comboBoxNameC
            this.comboBoxNameC.Location = new System.Drawing.Point(570, 155);
            this.comboBoxNameC.Name = "comboBoxNameC";
            this.comboBoxNameC.Size = new System.Drawing.Size(300, 19);
            // label7
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(470, 186);
            this.label7.Name = "label7";
            this.label7.Text = "カテゴリコード";
            // textBoxCategoryCode
            this.textBoxCategoryCode.Location = new System.Drawing.Point(570, 183);
            this.textBoxCategoryCode.Name = "textBoxCategoryCode";
            this.textBoxCategoryCode.Size = new System.Drawing.Size(300, 19);
            // label8
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(470, 214);
            this.label8.Name = "label8";
            this.label8.Text = "ファイル名";
            // textBoxFilename
            this.textBoxFilename.Location = new System.Drawing.Point(570, 211);
            this.textBoxFilename.Name = "textBoxFilename";
            this.textBoxFilename.Size = new System.Drawing.Size(300, 19);
            // checkBoxMakeAgain
            this.checkBoxMakeAgain.AutoSize = true;
            this.checkBoxMakeAgain.Location = new System.Drawing.Point(570, 239);
            this.checkBoxMakeAgain.Name = "checkBoxMakeAgain";
            this.checkBoxMakeAgain.Text = "作り直し";
            // Column_ID2
            this.Column_ID2.HeaderText = "問題ID";
            this.Column_ID2.Name = "Column_ID2";
            // dataGridView2
            this.dataGridView2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.Column_ID2 });
            this.dataGridView2.Location = new System.Drawing.Point(570, 265);
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.Size = new System.Drawing.Size(300, 200);
            // buttonOpen
            this.buttonOpen.Location = new System.Drawing.Point(570, 477);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(113, 32);
            this.buttonOpen.Text = "開く";
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // Form_PrintMentenance
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(890, 525);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxID);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxTemplate);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.comboBoxNameQ);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.comboBoxNameA);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.comboBoxNameC);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.textBoxCategoryCode);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.textBoxFilename);
            this.Controls.Add(this.checkBoxMakeAgain);
            this.Controls.Add(this.dataGridView2);
            this.Controls.Add(this.buttonOpen);
            this.Name = "Form_PrintMentenance";
            this.Text = "プリントメンテナンス";
            this.Load += new System.EventHandler(this.Form_PrintMentenance_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
