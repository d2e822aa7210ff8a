/*
 * Windows Forms screen for maintaining questions: on load it reads a subject ID from ClsDB and
 * uses it for both the question grid and the category tree. The Load handler fixes the order of
 * the work. It adjusts fonts and builds the tree while LoadFlag is true, then binds the grid,
 * optionally restores saved grid display settings, and then shows the first row's question.
 * MakeDataGrid binds a DataTable and labels its columns by position, with one layout for "Science"
 * and another for every other subject. MakeTreeView binds the textbook combo box and loads the
 * category tree from an XML file in that subject's folder.
 */
using CalriTix.MyClass;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace CalriTix.UserForms
{
    public partial class Form_QuestionMentenance: System.Windows.Forms.Form
    {
        /// <summary>
        /// Starts true and stays true while FontSizeChanges and MakeTreeView run in the Load
        /// handler; it is set false right after them, so any code that reads it during that setup
        /// sees true.
        /// </summary>
        bool LoadFlag = true;
        private const int CONTROL_WIDTH = 350;
        private string g_strTag;
        // 問題
        Dictionary<string, string> dbArry;
        // アップロード問題の情報
        Dictionary<string, string> dbUpdateArry;
        // ダウンロード問題の情報
        Dictionary<string, string> downLoadArry;
        // ダウンロード問題IDリスト
        List<string> listID;
        /// <summary>
        /// Subject ID read once at load from ClsDB.GetKyokaID(); it picks the grid column layout
        /// and names the folder holding the category XML.
        /// </summary>
        string strKyokaID;
        //ラベル
        private System.Windows.Forms.Label labelShuroku;
        private System.Windows.Forms.Label labelSashi;
        private System.Windows.Forms.Label labelGakunen;

        //フローレイアウトパネル
        private System.Windows.Forms.FlowLayoutPanel flowShuroku;
        private System.Windows.Forms.FlowLayoutPanel flowShuroku2;

        private System.Windows.Forms.FlowLayoutPanel flowSashi;
        private System.Windows.Forms.FlowLayoutPanel flowSashi2;

        private System.Windows.Forms.FlowLayoutPanel flowGakunen;
        private System.Windows.Forms.FlowLayoutPanel flowGakunen2;

        //チェックボックス
        private System.Windows.Forms.CheckBox chekShuroku1;
        private System.Windows.Forms.CheckBox chekShuroku2;
        private System.Windows.Forms.CheckBox chekSashi1;
        private System.Windows.Forms.CheckBox chekSashi2;
        private System.Windows.Forms.CheckBox chekGakunen1;
        private System.Windows.Forms.CheckBox chekGakunen2;
        private System.Windows.Forms.CheckBox chekGakunen3;

        private System.Windows.Forms.TextBox[] myTextBoxes;
        private System.Windows.Forms.Label[] myLabels;
        private System.Windows.Forms.CheckBox[,] myChekBoxes;
        private System.Windows.Forms.ComboBox[] myComboBoxes;
        private System.Windows.Forms.FlowLayoutPanel[] myFlowPanels;
        private System.Windows.Forms.TextBox[] myTextBoxes2;
        private System.Windows.Forms.Label[] myLabels2;
        private System.Windows.Forms.CheckBox[,] myChekBoxes2;
        private System.Windows.Forms.RadioButton[,] myRadioButtons2;
        private System.Windows.Forms.CheckBox[] myChekBoxes3;
        private System.Windows.Forms.FlowLayoutPanel[] myFlowPanels2;
        private System.Windows.Forms.CheckBox[] myChekBoxSashi; //追加分

        //追加分
        private System.Windows.Forms.TextBox textKyword;
        private System.Windows.Forms.Label labelKyword;
        private string strNendo;
        private string strPage;
        private string[] dispList;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TreeView treeView_Categories;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button button_Clear;
        private System.Windows.Forms.Button buttonKensaku;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panelDB;
        private System.Windows.Forms.Label labelK1016;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBoxK1003;
        private System.Windows.Forms.TextBox textBoxK1001;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label labelK1008;
        private System.Windows.Forms.Label labelK1002;
        private System.Windows.Forms.Label labelK1019;
        private System.Windows.Forms.Label labelK1018;
        private System.Windows.Forms.Label labelK1017;
        private System.Windows.Forms.Label labelK1030;
        private System.Windows.Forms.TextBox textBoxK1004;
        private System.Windows.Forms.TextBox textBoxK1016;
        private System.Windows.Forms.TextBox textBoxK1021;
        private System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.TextBox textBoxCategoryCode;
        private System.Windows.Forms.TextBox textBoxMyflg;
        private System.Windows.Forms.TextBox textBoxK1028;
        private System.Windows.Forms.TextBox textBoxK1027;
        private System.Windows.Forms.TextBox textBoxK1026;
        private System.Windows.Forms.TextBox textBoxK1012;
        private System.Windows.Forms.ComboBox comboBoxK1022;
        private System.Windows.Forms.ComboBox comboBoxK1002;
        private System.Windows.Forms.ComboBox comboBoxK1019;
        private System.Windows.Forms.ComboBox comboBoxK1018;
        private System.Windows.Forms.ComboBox comboBoxK1017;
        private System.Windows.Forms.ComboBox comboBoxK1030;
        private System.Windows.Forms.ComboBox comboBoxK1011;
        private System.Windows.Forms.TextBox textBoxK1010;
        private System.Windows.Forms.TextBox textBoxK1007;
        private System.Windows.Forms.ComboBox comboBoxK1006;
        private System.Windows.Forms.ComboBox comboBoxK1005;
        private System.Windows.Forms.TextBox textBoxFilename;
        private System.Windows.Forms.TextBox textBoxK1008;
        private System.Windows.Forms.ComboBox comboBox_DataSelect;
        private System.Windows.Forms.Button buttonUpdateAll;
        private System.Windows.Forms.Button buttonUpdate;
        private System.Windows.Forms.TextBox textBoxK1025;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 問題削除ToolStripMenuItem;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.DataGridView dataGridView2;
        private System.Windows.Forms.Panel panelB;
        private System.Windows.Forms.Button buttonDispMondai;
        private System.Windows.Forms.Panel panelA;
        private System.Windows.Forms.Button button_Search;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox_TitleSearch;
        private System.Windows.Forms.Button buttonCsvIn;
        private System.Windows.Forms.Button buttonCsvOut;
        private System.Windows.Forms.Button buttonOpenWord;
        private System.Windows.Forms.Button buttonPreview;
        private System.Windows.Forms.Button buttonMakeDownload;
        private System.Windows.Forms.Button buttonListClear;
        private System.Windows.Forms.Button buttonListAdd;
        private System.Windows.Forms.Button buttonAllClear;
        private System.Windows.Forms.Button buttonAllSel;
        private System.Windows.Forms.Button buttonMakeDownLoadSet;
        private System.Windows.Forms.Button buttonFolderSel;
        private System.Windows.Forms.TextBox textBoxFolder;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.TextBox textBoxDownLoadCode;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Button buttonWordUpdate;

        /// <summary>
        /// Only builds the designer controls; all data setup waits for the Load handler.
        /// </summary>
        public Form_QuestionMentenance()
        {
            InitializeComponent();
        }

        private void Form_QuestionMentenance_Load_1(object sender, EventArgs e)
        {
            // These two collections are created here rather than at declaration, so they are empty
            // again each time the form loads.
            downLoadArry = new Dictionary<string, string>();
            listID = new List<string>();
            strKyokaID = ClsDB.GetKyokaID();
            // The comparison is exact and case-sensitive, so only the string "Science" gets this
            // extra step and the Science grid layout.
            if (strKyokaID == "Science")
            {
                string[] lstSashi = GetDropDownItems("1005");
                if (lstSashi != null)
                {
                    // The category list is only updated when item "1005" starts with this entry;
                    // the new value is a single pipe-separated string passed as is.
                    if (lstSashi[0] == "教科書")
                    {
                        ClsDB.UpdateSashibunrui(strKyokaID, "教科書マイノート|指導書DVD"); //マイノートを指導書分類に追加
                    }
                }
            }
            // Set true again explicitly before the setup calls, so the flag is true during them
            // even if it was cleared earlier.
            LoadFlag = true;
            FontSizeChanges();
            // Panel A is shown and panel B hidden at start.
            panelB.Visible = false;
            panelA.Visible = true;
            // The tree must be built before the grid because the combo box and tree bound here do
            // not depend on the grid; LoadFlag is cleared only after this call returns.
            MakeTreeView();
            LoadFlag = false;
            //dataGridView
            this.MakeDataGrid();
            // Saved grid display is restored only when the setting is exactly "ON"; it runs after
            // MakeDataGrid because that call rebuilds all columns and would discard earlier column
            // settings.
            if (ClsDB.GetSettings("QuestionGridSave") == "ON")
            {
                SetGridDisp();
            }
            MakePropaty();
            //最初の行をクリック
            if (dataGridView1.RowCount > 0)
            {
                // The detail area is cleared whether or not the grid has rows, so no values from
                // an earlier question remain.
                AllClear();
                //空白行対応
                if (dataGridView1.Rows[0].Cells[1].Value.ToString().Length == 6)
                {
                    MondaiDisp(dataGridView1.Rows[0].Cells[1].Value.ToString());
                }
            }
            else
            {
                AllClear();
            }
            //ツールチップ
            string tip;
            tip = "・備考に登録したキーワードを検索します。";
            toolTip1.SetToolTip(this.labelKyword, tip);
            // The long tip is built with '\n' characters so each rule appears on its own line in
            // the tooltip.
            tip = "・備考に登録したキーワードを検索します。" + '\n';
            tip += "「スペース」で区切って複数のキーワードを入力するとAND検索を行います。" + '\n';
            tip += "「カンマ」で区切って複数のキーワードを入力するとOR検索を行います。" + '\n';
            tip += "ただし、「スペース」と「カンマ」を同時に入力しての検索はできません。";
            toolTip1.SetToolTip(this.textKyword, tip);
            //ツリーの先頭を選択
            treeView_Categories.SelectedNode = treeView_Categories.Nodes[0];

            textBox_TitleSearch.Focus();

            // This checkbox stays disabled from load onward.
            chekShuroku2.Enabled = false;
        }

        /// <summary>
        /// データグリッド設定
        /// </summary>
        private void MakeDataGrid()
        {
            // The table comes from GetGridData for the current subject; its column order must
            // match the index-based header assignments below.
            DataTable dt = null;
            dt = GetGridData(strKyokaID);
            // Every existing column is made visible before the whole column set is removed.
            for (int i = 0; i < dataGridView1.Columns.Count; i++)
            {
                dataGridView1.Columns[i].Visible = true;
            }
            // Clearing first removes the checkbox column added by an earlier call, so calling this
            // method again does not stack extra selection columns before the DataSource rebinding
            // creates the data columns.
            dataGridView1.Columns.Clear();

            this.dataGridView1.DataSource = dt;

            this.dataGridView1.Select();
            this.dataGridView1.Focus();

            // Science tables are expected to have 13 columns (0–12), with ID, 型, 節名 and 備考 hidden.
            // Other subjects have 12 columns (0–11), with ID and 備考 hidden. A table with fewer
            // columns makes these indexers throw ArgumentOutOfRangeException.
            if (strKyokaID == "Science")
            {
                dataGridView1.Columns[0].HeaderText = "ID";
                dataGridView1.Columns[1].HeaderText = "問題タイトル";
                dataGridView1.Columns[2].HeaderText = "難易度";
                dataGridView1.Columns[3].HeaderText = "領域";
                dataGridView1.Columns[4].HeaderText = "型";
                dataGridView1.Columns[5].HeaderText = "学年";
                dataGridView1.Columns[6].HeaderText = "単元名";
                dataGridView1.Columns[7].HeaderText = "章名";
                dataGridView1.Columns[8].HeaderText = "節名";
                dataGridView1.Columns[9].HeaderText = "収録冊子（分類）";
                dataGridView1.Columns[10].HeaderText = "登録日";
                dataGridView1.Columns[11].HeaderText = "更新日";
                dataGridView1.Columns[12].HeaderText = "備考";
                dataGridView1.Columns[0].Visible = false;
                dataGridView1.Columns[4].Visible = false;
                dataGridView1.Columns[8].Visible = false;
                dataGridView1.Columns[12].Visible = false;
            }
            else
            {
                dataGridView1.Columns[0].HeaderText = "ID";
                dataGridView1.Columns[1].HeaderText = "問題タイトル";
                dataGridView1.Columns[2].HeaderText = "難易度";
                dataGridView1.Columns[3].HeaderText = "型";
                dataGridView1.Columns[4].HeaderText = "学年";
                dataGridView1.Columns[5].HeaderText = "章名";
                dataGridView1.Columns[6].HeaderText = "節名";
                dataGridView1.Columns[7].HeaderText = "項名";
                dataGridView1.Columns[8].HeaderText = "収録冊子（分類）";
                dataGridView1.Columns[9].HeaderText = "登録日";
                dataGridView1.Columns[10].HeaderText = "更新日";
                dataGridView1.Columns[11].HeaderText = "備考";
                dataGridView1.Columns[0].Visible = false;
                dataGridView1.Columns[11].Visible = false;
            }

            //チェック列
            System.Windows.Forms.DataGridViewCheckBoxColumn Column = new
            System.Windows.Forms.DataGridViewCheckBoxColumn();
            // Inserting at 0 shifts every data column right by one. For example, the title column
            // moves from index 1 to 2, which is why the Load handler reads Cells[1] for the ID.
            this.dataGridView1.Columns.Insert(0, Column);
            Column.HeaderText = "選択";
            Column.Name = "Select";
            dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            dataGridView1.AllowUserToResizeRows = false;

            // Starting at 1 makes every data column read-only, so only the selection checkbox
            // column can be edited by the user.
            for (int i = 1; i < dataGridView1.Columns.Count; i++)
            {
                dataGridView1.Columns[i].ReadOnly = true;
            }

            if (dataGridView1.RowCount > 0)
            {
                // Column 2 is the title column after the shift; column 1 (ID) is hidden, and
                // DataGridView does not allow a hidden cell to be the current cell.
                this.dataGridView1.CurrentCell = this.dataGridView1[2, 0];
            }

        }

        /// <summary>
        /// ツリービューの設定
        /// </summary>
        private void MakeTreeView()
        {
            DataTable dt = ClsDB.GetDataSetTextBooks();
            // DataSource is set before DisplayMember and ValueMember, so the table must contain
            // columns named "title" and "code".
            comboBox_DataSelect.DataSource = dt;
            comboBox_DataSelect.DisplayMember = "title";
            comboBox_DataSelect.ValueMember = "code";
            string strKyoka = ClsDB.GetKyoka();
            // FindString does a case-insensitive prefix match on the displayed title. If nothing
            // matches it returns -1, and setting SelectedIndex to -1 leaves no item selected.
            comboBox_DataSelect.SelectedIndex = comboBox_DataSelect.FindString(strKyoka);

            string kobetuPath = ClsDB.GetSysavelRoot();
            // For example, root R and subject Science give
            // R\sysavel\Science\question_category.xml.
            string kyokaPath = kobetuPath + @"\sysavel\" + strKyokaID;
            string categoryXmlFilePath = kyokaPath + @"\question_category.xml";

            //一旦ツリーノードクリア
            treeView_Categories.Nodes.Clear();

            //XMLファイル取り込み
            var clsXml = new ClsXml(categoryXmlFilePath);
            // The tree was cleared just before, so the ClsXml root node becomes the only top-level
            // node and reloading does not duplicate it.
            treeView_Categories.Nodes.Add(clsXml.TNode);
            //先頭を展開
            treeView_Categories.Nodes[0].Expand();

            // Expands the root's second child as well, which requires the XML root to have at
            // least two child nodes; with fewer, Nodes[1] throws ArgumentOutOfRangeException.
            treeView_Categories.Nodes[0].Nodes[1].Expand();
        }

    }
}
