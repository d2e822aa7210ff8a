namespace CalriTix.UserForms
{
    partial class Form_QuestionMentenance
    {
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.問題削除ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.comboBox_DataSelect = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.treeView_Categories = new System.Windows.Forms.TreeView();
            this.panelA = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_TitleSearch = new System.Windows.Forms.TextBox();
            this.button_Search = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonKensaku = new System.Windows.Forms.Button();
            this.button_Clear = new System.Windows.Forms.Button();
            this.buttonAllSel = new System.Windows.Forms.Button();
            this.buttonPreview = new System.Windows.Forms.Button();
            this.buttonOpenWord = new System.Windows.Forms.Button();
            this.buttonCsvOut = new System.Windows.Forms.Button();
            this.buttonCsvIn = new System.Windows.Forms.Button();
            this.panelB = new System.Windows.Forms.Panel();
            this.dataGridView2 = new System.Windows.Forms.DataGridView();
            this.buttonDispMondai = new System.Windows.Forms.Button();
            this.buttonWordUpdate = new System.Windows.Forms.Button();
            this.buttonListAdd = new System.Windows.Forms.Button();
            this.buttonListClear = new System.Windows.Forms.Button();
            this.buttonAllClear = new System.Windows.Forms.Button();
            this.buttonMakeDownload = new System.Windows.Forms.Button();
            this.label18 = new System.Windows.Forms.Label();
            this.textBoxDownLoadCode = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.textBoxFolder = new System.Windows.Forms.TextBox();
            this.buttonFolderSel = new System.Windows.Forms.Button();
            this.buttonMakeDownLoadSet = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.panelDB = new System.Windows.Forms.Panel();
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.buttonUpdateAll = new System.Windows.Forms.Button();
            this.label17 = new System.Windows.Forms.Label();
            this.textBoxMyflg = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.textBoxFilename = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.textBoxCategoryCode = new System.Windows.Forms.TextBox();
            this.labelK1030 = new System.Windows.Forms.Label();
            this.comboBoxK1030 = new System.Windows.Forms.ComboBox();
            this.labelK1017 = new System.Windows.Forms.Label();
            this.comboBoxK1017 = new System.Windows.Forms.ComboBox();
            this.labelK1018 = new System.Windows.Forms.Label();
            this.comboBoxK1018 = new System.Windows.Forms.ComboBox();
            this.labelK1019 = new System.Windows.Forms.Label();
            this.comboBoxK1019 = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxK1001 = new System.Windows.Forms.TextBox();
            this.labelK1002 = new System.Windows.Forms.Label();
            this.comboBoxK1002 = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxK1003 = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxK1004 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBoxK1005 = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.comboBoxK1006 = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxK1007 = new System.Windows.Forms.TextBox();
            this.labelK1008 = new System.Windows.Forms.Label();
            this.textBoxK1008 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxK1010 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.comboBoxK1011 = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.textBoxK1012 = new System.Windows.Forms.TextBox();
            this.labelK1016 = new System.Windows.Forms.Label();
            this.textBoxK1016 = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.comboBoxK1022 = new System.Windows.Forms.ComboBox();
            this.label22 = new System.Windows.Forms.Label();
            this.textBoxK1021 = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.textBoxK1025 = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.textBoxK1026 = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.textBoxK1027 = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.textBoxK1028 = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelA.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panelB.SuspendLayout();
            this.panelDB.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.問題削除ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(125, 26);
            // 
            // 問題削除ToolStripMenuItem
            // 
            this.問題削除ToolStripMenuItem.Name = "問題削除ToolStripMenuItem";
            this.問題削除ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.問題削除ToolStripMenuItem.Text = "問題削除";
            this.問題削除ToolStripMenuItem.Click += new System.EventHandler(this.問題削除ToolStripMenuItem_Click);
            // 
            // splitContainer1 (左：教科・カテゴリ ／ 右：splitContainer2)
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.panel2);
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(1340, 800);
            this.splitContainer1.SplitterDistance = 200;
            this.splitContainer1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.comboBox_DataSelect);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 56);
            this.panel1.TabIndex = 0;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 8);
            this.label7.Name = "label7";
            this.label7.Text = "教科";
            // 
            // comboBox_DataSelect
            // 
            this.comboBox_DataSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox_DataSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_DataSelect.Location = new System.Drawing.Point(6, 26);
            this.comboBox_DataSelect.Name = "comboBox_DataSelect";
            this.comboBox_DataSelect.Size = new System.Drawing.Size(186, 20);
            this.comboBox_DataSelect.TabIndex = 0;
            this.comboBox_DataSelect.SelectedIndexChanged += new System.EventHandler(this.comboBox_DataSelect_SelectedIndexChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.treeView_Categories);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Name = "panel2";
            this.panel2.TabIndex = 1;
            // 
            // treeView_Categories
            // 
            this.treeView_Categories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView_Categories.HideSelection = false;
            this.treeView_Categories.Name = "treeView_Categories";
            this.treeView_Categories.TabIndex = 0;
            this.treeView_Categories.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_Categories_NodeMouseClick);
            // 
            // splitContainer2 (左：検索・一覧 ／ 右：問題データ)
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer3);
            this.splitContainer2.Panel2.Controls.Add(this.panelDB);
            this.splitContainer2.Panel2.Controls.Add(this.pictureBox1);
            this.splitContainer2.Size = new System.Drawing.Size(1136, 800);
            this.splitContainer2.SplitterDistance = 672;
            this.splitContainer2.TabIndex = 0;
            // 
            // splitContainer3 (上：検索パネル ／ 下：問題一覧)
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer3.Panel1.Controls.Add(this.panelA);
            this.splitContainer3.Panel1.Controls.Add(this.panelB);
            this.splitContainer3.Panel2.Controls.Add(this.dataGridView1);
            this.splitContainer3.Size = new System.Drawing.Size(672, 800);
            this.splitContainer3.SplitterDistance = 276;
            this.splitContainer3.TabIndex = 0;
            // 
            // panelA
            // 
            this.panelA.Controls.Add(this.label1);
            this.panelA.Controls.Add(this.textBox_TitleSearch);
            this.panelA.Controls.Add(this.button_Search);
            this.panelA.Controls.Add(this.panel3);
            this.panelA.Controls.Add(this.buttonAllSel);
            this.panelA.Controls.Add(this.buttonPreview);
            this.panelA.Controls.Add(this.buttonOpenWord);
            this.panelA.Controls.Add(this.buttonCsvOut);
            this.panelA.Controls.Add(this.buttonCsvIn);
            this.panelA.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelA.Name = "panelA";
            this.panelA.Size = new System.Drawing.Size(672, 276);
            this.panelA.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 11);
            this.label1.Name = "label1";
            this.label1.Text = "タイトル検索";
            // 
            // textBox_TitleSearch
            // 
            this.textBox_TitleSearch.Location = new System.Drawing.Point(100, 8);
            this.textBox_TitleSearch.Name = "textBox_TitleSearch";
            this.textBox_TitleSearch.Size = new System.Drawing.Size(340, 19);
            this.textBox_TitleSearch.TabIndex = 0;
            // 
            // button_Search
            // 
            this.button_Search.Location = new System.Drawing.Point(448, 6);
            this.button_Search.Name = "button_Search";
            this.button_Search.Size = new System.Drawing.Size(90, 24);
            this.button_Search.TabIndex = 1;
            this.button_Search.Text = "タイトル検索";
            this.button_Search.UseVisualStyleBackColor = true;
            this.button_Search.Click += new System.EventHandler(this.button_Search_Click_1);
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.label8);
            this.panel3.Controls.Add(this.flowLayoutPanel1);
            this.panel3.Controls.Add(this.buttonKensaku);
            this.panel3.Controls.Add(this.button_Clear);
            this.panel3.Location = new System.Drawing.Point(4, 36);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(664, 202);
            this.panel3.TabIndex = 2;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(4, 4);
            this.label8.Name = "label8";
            this.label8.Text = "属性検索";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(4, 22);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(564, 174);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // buttonKensaku
            // 
            this.buttonKensaku.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonKensaku.Location = new System.Drawing.Point(572, 22);
            this.buttonKensaku.Name = "buttonKensaku";
            this.buttonKensaku.Size = new System.Drawing.Size(84, 40);
            this.buttonKensaku.TabIndex = 1;
            this.buttonKensaku.Text = "検索";
            this.buttonKensaku.UseVisualStyleBackColor = true;
            this.buttonKensaku.Click += new System.EventHandler(this.buttonKensaku_Click_1);
            // 
            // button_Clear
            // 
            this.button_Clear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Clear.Location = new System.Drawing.Point(572, 68);
            this.button_Clear.Name = "button_Clear";
            this.button_Clear.Size = new System.Drawing.Size(84, 40);
            this.button_Clear.TabIndex = 2;
            this.button_Clear.Text = "クリア";
            this.button_Clear.UseVisualStyleBackColor = true;
            this.button_Clear.Click += new System.EventHandler(this.button_Clear_Click);
            // 
            // buttonAllSel
            // 
            this.buttonAllSel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonAllSel.Location = new System.Drawing.Point(4, 244);
            this.buttonAllSel.Name = "buttonAllSel";
            this.buttonAllSel.Size = new System.Drawing.Size(100, 26);
            this.buttonAllSel.TabIndex = 3;
            this.buttonAllSel.Text = "全選択";
            this.buttonAllSel.UseVisualStyleBackColor = true;
            this.buttonAllSel.Click += new System.EventHandler(this.buttonAllSel_Click);
            // 
            // buttonPreview
            // 
            this.buttonPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonPreview.Location = new System.Drawing.Point(110, 244);
            this.buttonPreview.Name = "buttonPreview";
            this.buttonPreview.Size = new System.Drawing.Size(110, 26);
            this.buttonPreview.TabIndex = 4;
            this.buttonPreview.Text = "問題画像表示";
            this.buttonPreview.UseVisualStyleBackColor = true;
            this.buttonPreview.Click += new System.EventHandler(this.buttonPreview_Click);
            // 
            // buttonOpenWord
            // 
            this.buttonOpenWord.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOpenWord.Location = new System.Drawing.Point(226, 244);
            this.buttonOpenWord.Name = "buttonOpenWord";
            this.buttonOpenWord.Size = new System.Drawing.Size(110, 26);
            this.buttonOpenWord.TabIndex = 5;
            this.buttonOpenWord.Text = "Wordで開く";
            this.buttonOpenWord.UseVisualStyleBackColor = true;
            this.buttonOpenWord.Click += new System.EventHandler(this.buttonOpenWord_Click);
            // 
            // buttonCsvOut
            // 
            this.buttonCsvOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCsvOut.Location = new System.Drawing.Point(452, 244);
            this.buttonCsvOut.Name = "buttonCsvOut";
            this.buttonCsvOut.Size = new System.Drawing.Size(105, 26);
            this.buttonCsvOut.TabIndex = 6;
            this.buttonCsvOut.Text = "CSV書き出し";
            this.buttonCsvOut.UseVisualStyleBackColor = true;
            this.buttonCsvOut.Click += new System.EventHandler(this.buttonCsvOut_Click);
            // 
            // buttonCsvIn
            // 
            this.buttonCsvIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCsvIn.Location = new System.Drawing.Point(563, 244);
            this.buttonCsvIn.Name = "buttonCsvIn";
            this.buttonCsvIn.Size = new System.Drawing.Size(105, 26);
            this.buttonCsvIn.TabIndex = 7;
            this.buttonCsvIn.Text = "CSVインポート";
            this.buttonCsvIn.UseVisualStyleBackColor = true;
            this.buttonCsvIn.Click += new System.EventHandler(this.buttonCsvIn_Click);
            // 
            // panelB (ダウンロードセット：Load で非表示)
            // 
            this.panelB.Controls.Add(this.dataGridView2);
            this.panelB.Controls.Add(this.buttonDispMondai);
            this.panelB.Controls.Add(this.buttonWordUpdate);
            this.panelB.Controls.Add(this.buttonListAdd);
            this.panelB.Controls.Add(this.buttonListClear);
            this.panelB.Controls.Add(this.buttonAllClear);
            this.panelB.Controls.Add(this.buttonMakeDownload);
            this.panelB.Controls.Add(this.label18);
            this.panelB.Controls.Add(this.textBoxDownLoadCode);
            this.panelB.Controls.Add(this.label19);
            this.panelB.Controls.Add(this.textBoxFolder);
            this.panelB.Controls.Add(this.buttonFolderSel);
            this.panelB.Controls.Add(this.buttonMakeDownLoadSet);
            this.panelB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelB.Name = "panelB";
            this.panelB.TabIndex = 1;
            this.panelB.Visible = false;
            // 
            // dataGridView2
            // 
            this.dataGridView2.AllowUserToAddRows = false;
            this.dataGridView2.Location = new System.Drawing.Point(4, 4);
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.Size = new System.Drawing.Size(456, 170);
            this.dataGridView2.TabIndex = 0;
            // 
            // buttonDispMondai
            // 
            this.buttonDispMondai.Location = new System.Drawing.Point(466, 4);
            this.buttonDispMondai.Name = "buttonDispMondai";
            this.buttonDispMondai.Size = new System.Drawing.Size(130, 26);
            this.buttonDispMondai.Text = "問題表示";
            // 
            // buttonWordUpdate
            // 
            this.buttonWordUpdate.Location = new System.Drawing.Point(466, 34);
            this.buttonWordUpdate.Name = "buttonWordUpdate";
            this.buttonWordUpdate.Size = new System.Drawing.Size(130, 26);
            this.buttonWordUpdate.Text = "Word更新";
            // 
            // buttonListAdd
            // 
            this.buttonListAdd.Location = new System.Drawing.Point(466, 64);
            this.buttonListAdd.Name = "buttonListAdd";
            this.buttonListAdd.Size = new System.Drawing.Size(130, 26);
            this.buttonListAdd.Text = "リストに追加";
            // 
            // buttonListClear
            // 
            this.buttonListClear.Location = new System.Drawing.Point(466, 94);
            this.buttonListClear.Name = "buttonListClear";
            this.buttonListClear.Size = new System.Drawing.Size(130, 26);
            this.buttonListClear.Text = "リストから削除";
            // 
            // buttonAllClear
            // 
            this.buttonAllClear.Location = new System.Drawing.Point(466, 124);
            this.buttonAllClear.Name = "buttonAllClear";
            this.buttonAllClear.Size = new System.Drawing.Size(130, 26);
            this.buttonAllClear.Text = "全解除";
            // 
            // buttonMakeDownload
            // 
            this.buttonMakeDownload.Location = new System.Drawing.Point(466, 154);
            this.buttonMakeDownload.Name = "buttonMakeDownload";
            this.buttonMakeDownload.Size = new System.Drawing.Size(130, 26);
            this.buttonMakeDownload.Text = "ダウンロード作成";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(4, 186);
            this.label18.Name = "label18";
            this.label18.Text = "ダウンロードコード";
            // 
            // textBoxDownLoadCode
            // 
            this.textBoxDownLoadCode.Location = new System.Drawing.Point(120, 183);
            this.textBoxDownLoadCode.Name = "textBoxDownLoadCode";
            this.textBoxDownLoadCode.Size = new System.Drawing.Size(160, 19);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(4, 212);
            this.label19.Name = "label19";
            this.label19.Text = "出力フォルダ";
            // 
            // textBoxFolder
            // 
            this.textBoxFolder.Location = new System.Drawing.Point(120, 209);
            this.textBoxFolder.Name = "textBoxFolder";
            this.textBoxFolder.Size = new System.Drawing.Size(340, 19);
            // 
            // buttonFolderSel
            // 
            this.buttonFolderSel.Location = new System.Drawing.Point(466, 207);
            this.buttonFolderSel.Name = "buttonFolderSel";
            this.buttonFolderSel.Size = new System.Drawing.Size(78, 24);
            this.buttonFolderSel.Text = "参照";
            // 
            // buttonMakeDownLoadSet
            // 
            this.buttonMakeDownLoadSet.Location = new System.Drawing.Point(466, 244);
            this.buttonMakeDownLoadSet.Name = "buttonMakeDownLoadSet";
            this.buttonMakeDownLoadSet.Size = new System.Drawing.Size(130, 26);
            this.buttonMakeDownLoadSet.Text = "ダウンロードセット作成";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.ContextMenuStrip = this.contextMenuStrip1;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersWidth = 24;
            this.dataGridView1.RowTemplate.Height = 21;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_ColumnHeaderMouseClick);
            this.dataGridView1.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_RowEnter_1);
            this.dataGridView1.RowHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_RowHeaderMouseClick_1);
            // 
            // panelDB（問題データ：TextBox/ComboBox の Tag = dbArry のキー、薄紫 = 読取専用）
            // 
            this.panelDB.AutoScroll = true;
            this.panelDB.Controls.Add(this.buttonUpdate);
            this.panelDB.Controls.Add(this.buttonUpdateAll);
            this.panelDB.Controls.Add(this.label17);
            this.panelDB.Controls.Add(this.textBoxMyflg);
            this.panelDB.Controls.Add(this.label13);
            this.panelDB.Controls.Add(this.textBoxFilename);
            this.panelDB.Controls.Add(this.label14);
            this.panelDB.Controls.Add(this.textBoxTitle);
            this.panelDB.Controls.Add(this.label16);
            this.panelDB.Controls.Add(this.textBoxCategoryCode);
            this.panelDB.Controls.Add(this.labelK1030);
            this.panelDB.Controls.Add(this.comboBoxK1030);
            this.panelDB.Controls.Add(this.labelK1017);
            this.panelDB.Controls.Add(this.comboBoxK1017);
            this.panelDB.Controls.Add(this.labelK1018);
            this.panelDB.Controls.Add(this.comboBoxK1018);
            this.panelDB.Controls.Add(this.labelK1019);
            this.panelDB.Controls.Add(this.comboBoxK1019);
            this.panelDB.Controls.Add(this.label2);
            this.panelDB.Controls.Add(this.textBoxK1001);
            this.panelDB.Controls.Add(this.labelK1002);
            this.panelDB.Controls.Add(this.comboBoxK1002);
            this.panelDB.Controls.Add(this.label3);
            this.panelDB.Controls.Add(this.comboBoxK1003);
            this.panelDB.Controls.Add(this.label4);
            this.panelDB.Controls.Add(this.textBoxK1004);
            this.panelDB.Controls.Add(this.label5);
            this.panelDB.Controls.Add(this.comboBoxK1005);
            this.panelDB.Controls.Add(this.label6);
            this.panelDB.Controls.Add(this.comboBoxK1006);
            this.panelDB.Controls.Add(this.label9);
            this.panelDB.Controls.Add(this.textBoxK1007);
            this.panelDB.Controls.Add(this.labelK1008);
            this.panelDB.Controls.Add(this.textBoxK1008);
            this.panelDB.Controls.Add(this.label10);
            this.panelDB.Controls.Add(this.textBoxK1010);
            this.panelDB.Controls.Add(this.label11);
            this.panelDB.Controls.Add(this.comboBoxK1011);
            this.panelDB.Controls.Add(this.label12);
            this.panelDB.Controls.Add(this.textBoxK1012);
            this.panelDB.Controls.Add(this.labelK1016);
            this.panelDB.Controls.Add(this.textBoxK1016);
            this.panelDB.Controls.Add(this.label23);
            this.panelDB.Controls.Add(this.comboBoxK1022);
            this.panelDB.Controls.Add(this.label22);
            this.panelDB.Controls.Add(this.textBoxK1021);
            this.panelDB.Controls.Add(this.label24);
            this.panelDB.Controls.Add(this.textBoxK1025);
            this.panelDB.Controls.Add(this.label25);
            this.panelDB.Controls.Add(this.textBoxK1026);
            this.panelDB.Controls.Add(this.label26);
            this.panelDB.Controls.Add(this.textBoxK1027);
            this.panelDB.Controls.Add(this.label27);
            this.panelDB.Controls.Add(this.textBoxK1028);
            this.panelDB.Controls.Add(this.label15);
            this.panelDB.Controls.Add(this.flowLayoutPanel2);
            this.panelDB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDB.Name = "panelDB";
            this.panelDB.TabIndex = 0;
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.Location = new System.Drawing.Point(6, 6);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(120, 26);
            this.buttonUpdate.TabIndex = 0;
            this.buttonUpdate.Text = "更新";
            this.buttonUpdate.UseVisualStyleBackColor = true;
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // buttonUpdateAll
            // 
            this.buttonUpdateAll.Location = new System.Drawing.Point(132, 6);
            this.buttonUpdateAll.Name = "buttonUpdateAll";
            this.buttonUpdateAll.Size = new System.Drawing.Size(120, 26);
            this.buttonUpdateAll.TabIndex = 1;
            this.buttonUpdateAll.Text = "一括更新";
            this.buttonUpdateAll.UseVisualStyleBackColor = true;
            this.buttonUpdateAll.Click += new System.EventHandler(this.buttonUpdateAll_Click);
            // 
            // 各項目（ラベル：項目と同じ Tag、クリックで一括更新の対象を切替）
            // 
            this.SetDetailItem(this.label17, this.textBoxMyflg, "My_flg", "データ区分", 0, true);
            this.SetDetailItem(this.label13, this.textBoxFilename, "filename", "ファイル名", 1, true);
            this.SetDetailItem(this.label14, this.textBoxTitle, "title", "問題タイトル", 2, false);
            this.SetDetailItem(this.label16, this.textBoxCategoryCode, "category_code", "カテゴリコード", 3, true);
            this.SetDetailItem(this.labelK1030, this.comboBoxK1030, "1030", "学年", 4, false);
            this.SetDetailItem(this.labelK1017, this.comboBoxK1017, "1017", "章名", 5, false);
            this.SetDetailItem(this.labelK1018, this.comboBoxK1018, "1018", "節名", 6, false);
            this.SetDetailItem(this.labelK1019, this.comboBoxK1019, "1019", "項名", 7, false);
            this.SetDetailItem(this.label2, this.textBoxK1001, "1001", "教科・科目", 8, true);
            this.SetDetailItem(this.labelK1002, this.comboBoxK1002, "1002", "領域", 9, false);        // 理科のみ表示
            this.SetDetailItem(this.labelK1016, this.textBoxK1016, "1016", "型", 9, false);           // 数学のみ表示（領域と同じ行）
            this.SetDetailItem(this.label3, this.comboBoxK1003, "1003", "学校種", 10, false);
            this.SetDetailItem(this.label4, this.textBoxK1004, "1004", "収録冊子（年度）", 11, false);
            this.SetDetailItem(this.label5, this.comboBoxK1005, "1005", "収録冊子（分類）", 12, false);
            this.SetDetailItem(this.label6, this.comboBoxK1006, "1006", "収録冊子（名称）", 13, false);
            this.SetDetailItem(this.label9, this.textBoxK1007, "1007", "ページ", 14, false);
            this.SetDetailItem(this.labelK1008, this.textBoxK1008, "1008", "問題種", 15, false);
            this.SetDetailItem(this.label10, this.textBoxK1010, "1010", "問題番号", 16, false);
            this.SetDetailItem(this.label11, this.comboBoxK1011, "1011", "学年・教科・科目", 17, false);
            this.SetDetailItem(this.label12, this.textBoxK1012, "1012", "著作権（二次利用）", 18, false);
            this.SetDetailItem(this.label23, this.comboBoxK1022, "1022", "難易度", 19, false);
            this.SetDetailItem(this.label22, this.textBoxK1021, "1021", "備考", 20, false);
            this.SetDetailItem(this.label24, this.textBoxK1025, "1025", "問題著作者", 22, false);
            this.SetDetailItem(this.label25, this.textBoxK1026, "1026", "著作権備考", 23, false);
            this.SetDetailItem(this.label26, this.textBoxK1027, "1027", "データ入力者", 24, false);
            this.SetDetailItem(this.label27, this.textBoxK1028, "1028", "図版・写真作成者", 25, false);
            this.textBoxK1021.Multiline = true;
            this.textBoxK1021.Height = 42;
            this.comboBoxK1030.SelectedIndexChanged += new System.EventHandler(this.comboBoxK1030_SelectedIndexChanged);
            this.comboBoxK1017.SelectedIndexChanged += new System.EventHandler(this.comboBoxK1030_SelectedIndexChanged);
            this.comboBoxK1018.SelectedIndexChanged += new System.EventHandler(this.comboBoxK1030_SelectedIndexChanged);
            this.comboBoxK1019.SelectedIndexChanged += new System.EventHandler(this.comboBoxK1030_SelectedIndexChanged);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(6, 40 + 26 * 24 + 4);
            this.label15.Name = "label15";
            this.label15.Text = "追加項目";
            // 
            // flowLayoutPanel2（追加項目：MakePropaty が Auth 4 の項目を作る）
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(6, 40 + 27 * 24);
            this.flowLayoutPanel2.MinimumSize = new System.Drawing.Size(440, 24);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(440, 24);
            this.flowLayoutPanel2.TabIndex = 40;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            // 
            // Form_QuestionMentenance
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1340, 800);
            this.Controls.Add(this.splitContainer1);
            this.Name = "Form_QuestionMentenance";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "問題メンテナンス";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_QuestionMentenance_FormClosing);
            this.Load += new System.EventHandler(this.Form_QuestionMentenance_Load_1);
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panelA.ResumeLayout(false);
            this.panelA.PerformLayout();
            this.panelB.ResumeLayout(false);
            this.panelB.PerformLayout();
            this.panelDB.ResumeLayout(false);
            this.panelDB.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 問題データの１行（ラベル＋項目）を配置する。
        /// 項目の Tag は MondaiDisp が dbArry に入れるキー、読取専用の項目は薄紫（Lavender）。
        /// 編集できる項目のラベルには同じ Tag を付け、クリック（label3_Click）で一括更新の対象を切り替える。
        /// </summary>
        private void SetDetailItem(System.Windows.Forms.Label label, System.Windows.Forms.Control field, string tag, string text, int row, bool readOnly)
        {
            int y = 40 + row * 24;
            label.AutoSize = false;
            label.Location = new System.Drawing.Point(6, y);
            label.Size = new System.Drawing.Size(130, 20);
            label.Tag = tag;
            label.Text = text;
            label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            field.Location = new System.Drawing.Point(140, y);
            field.Width = 300;
            field.Tag = tag;
            field.TabIndex = 10 + row;
            if (field is System.Windows.Forms.ComboBox)
            {
                ((System.Windows.Forms.ComboBox)field).DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            }
            if (readOnly)
            {
                ((System.Windows.Forms.TextBox)field).ReadOnly = true;
                field.BackColor = System.Drawing.Color.Lavender;
            }
            else
            {
                label.Cursor = System.Windows.Forms.Cursors.Hand;
                label.Click += new System.EventHandler(this.label3_Click);
            }
        }

        #endregion
    }
}
