namespace CalriTix.UserForms
{
    partial class Form_Settings
    {
        private System.ComponentModel.IContainer components = null;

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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.buttonNew1 = new System.Windows.Forms.Button();
            this.buttonEdit1 = new System.Windows.Forms.Button();
            this.buttonSave1 = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dataGridView2 = new System.Windows.Forms.DataGridView();
            this.buttonNew2 = new System.Windows.Forms.Button();
            this.buttonEdit2 = new System.Windows.Forms.Button();
            this.buttonSave2 = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            //
            // groupBox1
            //
            this.groupBox1.Controls.Add(this.dataGridView1);
            this.groupBox1.Controls.Add(this.buttonNew1);
            this.groupBox1.Controls.Add(this.buttonEdit1);
            this.groupBox1.Controls.Add(this.buttonSave1);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Size = new System.Drawing.Size(360, 300);
            this.groupBox1.Text = "書式";
            InitGrid(this.dataGridView1, "書式名");
            this.buttonNew1.Location = new System.Drawing.Point(10, 262);
            this.buttonNew1.Size = new System.Drawing.Size(100, 28);
            this.buttonNew1.Text = "新規";
            this.buttonNew1.Click += new System.EventHandler(this.buttonNew1_Click);
            this.buttonEdit1.Location = new System.Drawing.Point(130, 262);
            this.buttonEdit1.Size = new System.Drawing.Size(100, 28);
            this.buttonEdit1.Text = "編集";
            this.buttonEdit1.Click += new System.EventHandler(this.buttonEdit1_Click);
            this.buttonSave1.Location = new System.Drawing.Point(250, 262);
            this.buttonSave1.Size = new System.Drawing.Size(100, 28);
            this.buttonSave1.Text = "登録";
            this.buttonSave1.Click += new System.EventHandler(this.buttonSave1_Click);
            //
            // groupBox2
            //
            this.groupBox2.Controls.Add(this.dataGridView2);
            this.groupBox2.Controls.Add(this.buttonNew2);
            this.groupBox2.Controls.Add(this.buttonEdit2);
            this.groupBox2.Controls.Add(this.buttonSave2);
            this.groupBox2.Location = new System.Drawing.Point(384, 12);
            this.groupBox2.Size = new System.Drawing.Size(360, 300);
            this.groupBox2.Text = "名前欄";
            InitGrid(this.dataGridView2, "名前欄名");
            this.buttonNew2.Location = new System.Drawing.Point(10, 262);
            this.buttonNew2.Size = new System.Drawing.Size(100, 28);
            this.buttonNew2.Text = "新規";
            this.buttonNew2.Click += new System.EventHandler(this.buttonNew2_Click);
            this.buttonEdit2.Location = new System.Drawing.Point(130, 262);
            this.buttonEdit2.Size = new System.Drawing.Size(100, 28);
            this.buttonEdit2.Text = "編集";
            this.buttonEdit2.Click += new System.EventHandler(this.buttonEdit2_Click);
            this.buttonSave2.Location = new System.Drawing.Point(250, 262);
            this.buttonSave2.Size = new System.Drawing.Size(100, 28);
            this.buttonSave2.Text = "登録";
            this.buttonSave2.Click += new System.EventHandler(this.buttonSave2_Click);
            //
            // Form_Settings
            //
            this.ClientSize = new System.Drawing.Size(756, 324);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Text = "設定";
            this.Load += new System.EventHandler(this.Form_Settings_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void InitGrid(System.Windows.Forms.DataGridView dgv, string header)
        {
            ((System.ComponentModel.ISupportInitialize)(dgv)).BeginInit();
            dgv.Location = new System.Drawing.Point(10, 20);
            dgv.Size = new System.Drawing.Size(340, 234);
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToDeleteRows = false;
            dgv.ReadOnly = true;
            dgv.MultiSelect = false;
            dgv.RowHeadersVisible = false;
            dgv.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dgv.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dgv.Columns.Add("Column_Title", header);
            dgv.Columns.Add("Column_Path", "パス");
            dgv.Columns[1].Visible = false;
            ((System.ComponentModel.ISupportInitialize)(dgv)).EndInit();
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Button buttonNew1;
        private System.Windows.Forms.Button buttonEdit1;
        private System.Windows.Forms.Button buttonSave1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.DataGridView dataGridView2;
        private System.Windows.Forms.Button buttonNew2;
        private System.Windows.Forms.Button buttonEdit2;
        private System.Windows.Forms.Button buttonSave2;
    }
}
