/*
 * Provides the pane where a print's title, save folder, three name-column choices and question IDs
 * are entered before ClsWord.SavePrint registers it. The constructor reads the subject ID, builds
 * the folder tree from print_directory.xml and fills all three name combo boxes from the names
 * folder; the Get methods expose the entered values and the grid to other code. Saving suppresses
 * autosave only during the save call and marks the document saved on success; closing discards
 * changes and removes the panes tied to the document.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using CalriTix.MyClass;

namespace CalriTix.UserForms
{
    /// <summary>
    /// プリント作成ペイン（タイトル・保存先・名前欄・問題IDを入力してデータベースに登録）
    /// </summary>
    public class UserControl_MakePrint : UserControl
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        private TextBox textBoxTitle;
        private TextBox textBoxTemplate;
        private TreeView treeView_Folder;
        private ComboBox comboBoxNameQ;
        private ComboBox comboBoxNameA;
        private ComboBox comboBoxNameC;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn Column_ID;
        private Button buttonSave;
        private Button buttonEnd;

        private string m_strKyokaID;
        /// <summary>
        /// Set through SetPanelName and passed to ClsWord.SavePrint; null until that call.
        /// </summary>
        private string strPanelName;

        public UserControl_MakePrint()
        {
            InitializeComponent();

            //kyokaIDを取得
            m_strKyokaID = ClsDB.GetKyokaID();
            string path = ClsDB.GetSettings("RootFolder") + @"\" + m_strKyokaID;

            //保存先（マイプリント）ツリー
            ClsXml clsXml = new ClsXml(path + @"\print_directory.xml");
            treeView_Folder.Nodes.Add(clsXml.TNode);
            treeView_Folder.Nodes[0].Expand();
            // Selecting the root up front gives GetFolder a node to read before the user clicks
            // the tree.
            treeView_Folder.SelectedNode = treeView_Folder.Nodes[0];

            //名前欄
            foreach (string fn in Directory.GetFiles(path + @"\names", "*.docx"))
            {
                string title = Path.GetFileNameWithoutExtension(fn);
                comboBoxNameQ.Items.Add(title);
                comboBoxNameA.Items.Add(title);
                comboBoxNameC.Items.Add(title);
            }
        }

        public void SetPanelName(string strTitle)
        {
            strPanelName = strTitle;
        }

        public void SetTemplate(string strTemplate)
        {
            textBoxTemplate.Text = strTemplate;
        }

        public string GetKyokaID()
        {
            return m_strKyokaID;
        }

        public string GetTitle()
        {
            return textBoxTitle.Text;
        }

        public string GetTemplate()
        {
            return textBoxTemplate.Text;
        }

        //保存先（マイプリント>…）
        public string GetFolder()
        {
            // Nodes are joined with the '>' PathSeparator set in InitializeComponent, so child
            // Unit1 under root Root gives "Root>Unit1".
            return treeView_Folder.SelectedNode.FullPath;
        }

        public string GetName_Q()
        {
            return comboBoxNameQ.Text;
        }

        public string GetName_A()
        {
            return comboBoxNameA.Text;
        }

        public string GetName_C()
        {
            return comboBoxNameC.Text;
        }

        public DataGridView GetDataGrid()
        {
            // Because AllowUserToAddRows is true, Rows also holds the blank new-row entry at the
            // end.
            return dataGridView1;
        }

        //データベース登録用
        private void buttonSave_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // The flag is raised only around the save call and lowered right after it, whatever
            // the result.
            Globals.ThisAddIn.NotAutosave_F = true;

            int resultSave = ClsWord.SavePrint(strPanelName);

            Globals.ThisAddIn.NotAutosave_F = false;
            Cursor.Current = Cursors.Default;

            // Only a result of 0 is reported here; any other value shows nothing from this
            // handler.
            if (resultSave == 0)
            {
                if (Globals.ThisAddIn.Sushiki30_F)
                {
                    Form_PrintSavedMess formSavedMess = new Form_PrintSavedMess();
                    formSavedMess.ShowDialog();
                    Globals.ThisAddIn.Sushiki30_F = false;
                }
                else
                {
                    MessageBox.Show("プリントをデータベースに登録しました！");
                }

                Globals.ThisAddIn.DocumentSave_F = false;
                // Marking the document saved keeps Word from asking to save it again when it is
                // closed.
                Globals.ThisAddIn.Application.ActiveDocument.Saved = true;
            }
        }

        //ドキュメントを閉じる
        private void buttonEnd_Click(object sender, EventArgs e)
        {
            try
            {
                // The name is captured before Close because ActiveDocument no longer refers to
                // this document afterwards; it then identifies the panes to delete.
                string docString = Globals.ThisAddIn.Application.ActiveDocument.Name;

                Globals.ThisAddIn.Application.ActiveDocument.Saved = true;
                object missing = Type.Missing;
                object doNotSaveChanges = WdSaveOptions.wdDoNotSaveChanges;
                Globals.ThisAddIn.Application.ActiveDocument.Close(ref doNotSaveChanges, ref missing, ref missing);
                ClsWord.DeleteCustomPanes(docString);
            }
            catch (Exception ex)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.label6 = new Label();
            this.label7 = new Label();
            this.textBoxTitle = new TextBox();
            this.textBoxTemplate = new TextBox();
            this.treeView_Folder = new TreeView();
            this.comboBoxNameQ = new ComboBox();
            this.comboBoxNameA = new ComboBox();
            this.comboBoxNameC = new ComboBox();
            this.dataGridView1 = new DataGridView();
            this.Column_ID = new DataGridViewTextBoxColumn();
            this.buttonSave = new Button();
            this.buttonEnd = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(10, 10);
            this.label1.Name = "label1";
            this.label1.Text = "プリントタイトル";
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.Location = new Point(10, 28);
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.Size = new Size(240, 19);
            this.textBoxTitle.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(10, 56);
            this.label2.Name = "label2";
            this.label2.Text = "書式";
            // 
            // textBoxTemplate
            // 
            this.textBoxTemplate.BackColor = Color.Lavender;
            this.textBoxTemplate.Location = new Point(10, 74);
            this.textBoxTemplate.Name = "textBoxTemplate";
            this.textBoxTemplate.ReadOnly = true;
            this.textBoxTemplate.Size = new Size(240, 19);
            this.textBoxTemplate.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(10, 102);
            this.label3.Name = "label3";
            this.label3.Text = "保存先";
            // 
            // treeView_Folder
            // 
            this.treeView_Folder.HideSelection = false;
            this.treeView_Folder.Location = new Point(10, 120);
            this.treeView_Folder.Name = "treeView_Folder";
            this.treeView_Folder.PathSeparator = ">";
            this.treeView_Folder.Size = new Size(240, 110);
            this.treeView_Folder.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(10, 240);
            this.label4.Name = "label4";
            this.label4.Text = "名前欄（問題）";
            // 
            // comboBoxNameQ
            // 
            this.comboBoxNameQ.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxNameQ.Location = new Point(110, 237);
            this.comboBoxNameQ.Name = "comboBoxNameQ";
            this.comboBoxNameQ.Size = new Size(140, 20);
            this.comboBoxNameQ.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(10, 266);
            this.label5.Name = "label5";
            this.label5.Text = "名前欄（解答）";
            // 
            // comboBoxNameA
            // 
            this.comboBoxNameA.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxNameA.Location = new Point(110, 263);
            this.comboBoxNameA.Name = "comboBoxNameA";
            this.comboBoxNameA.Size = new Size(140, 20);
            this.comboBoxNameA.TabIndex = 4;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(10, 292);
            this.label6.Name = "label6";
            this.label6.Text = "名前欄（列）";
            // 
            // comboBoxNameC
            // 
            this.comboBoxNameC.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxNameC.Location = new Point(110, 289);
            this.comboBoxNameC.Name = "comboBoxNameC";
            this.comboBoxNameC.Size = new Size(140, 20);
            this.comboBoxNameC.TabIndex = 5;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new Point(10, 318);
            this.label7.Name = "label7";
            this.label7.Text = "問題ID（1行に1問）";
            // 
            // Column_ID
            // 
            this.Column_ID.HeaderText = "問題ID";
            this.Column_ID.Name = "Column_ID";
            this.Column_ID.Width = 180;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = true;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.Column_ID });
            this.dataGridView1.Location = new Point(10, 336);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.Height = 21;
            this.dataGridView1.Size = new Size(240, 170);
            this.dataGridView1.TabIndex = 6;
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new Point(10, 516);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new Size(113, 32);
            this.buttonSave.TabIndex = 10;
            this.buttonSave.Text = "データベース保存";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            // 
            // buttonEnd
            // 
            this.buttonEnd.Location = new Point(178, 516);
            this.buttonEnd.Name = "buttonEnd";
            this.buttonEnd.Size = new Size(72, 32);
            this.buttonEnd.TabIndex = 11;
            this.buttonEnd.Text = "閉じる";
            this.buttonEnd.UseVisualStyleBackColor = true;
            this.buttonEnd.Click += new EventHandler(this.buttonEnd_Click);
            // 
            // UserControl_MakePrint
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxTemplate);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.treeView_Folder);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.comboBoxNameQ);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.comboBoxNameA);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.comboBoxNameC);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonEnd);
            this.Name = "UserControl_MakePrint";
            this.Size = new Size(261, 560);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
