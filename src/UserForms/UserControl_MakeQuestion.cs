/*
 * Provides the pane where a question's title, category and property values are entered before
 * ClsWord.SaveQuestion registers it. The constructor loads the category tree from
 * question_category.xml, then MakePropaty fills flowLayoutPanel1 with a label and an input control
 * per property row from the database, tagging each with the property ID. Choosing a tree node
 * copies it and its ancestors into the combo boxes tagged for those levels, NyuryokuCheck
 * validates the year and page entries, and other code reads values through GetFlowPanel and the
 * Get methods. Saving suppresses autosave only during the save call; closing discards changes and
 * removes the document's panes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using CalriTix.MyClass;

namespace CalriTix.UserForms
{
    /// <summary>
    /// 問題作成ペイン（タイトル・カテゴリ・属性を入力してデータベースに登録）
    /// </summary>
    public class UserControl_MakeQuestion : UserControl
    {
        private System.ComponentModel.IContainer components;
        private Label label1;
        private Label label2;
        private Label label3;
        private TextBox textBoxTitle;
        private TreeView treeView_Categories;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button buttonSave;
        private Button buttonEnd;

        private string m_strKyokaID;
        private string strPanelName;

        public UserControl_MakeQuestion()
        {
            InitializeComponent();

            //kyokaIDを取得
            m_strKyokaID = ClsDB.GetKyokaID();

            //カテゴリツリー
            string categoryXmlFilePath = ClsDB.GetSettings("RootFolder") + @"\" + m_strKyokaID + @"\question_category.xml";
            ClsXml clsXml = new ClsXml(categoryXmlFilePath);
            treeView_Categories.Nodes.Add(clsXml.TNode);
            treeView_Categories.Nodes[0].Expand();

            // Builds the tagged controls that treeView_Categories_AfterSelect and NyuryokuCheck
            // look up.
            MakePropaty();
        }

        public void SetPanelName(string strTitle)
        {
            strPanelName = strTitle;
        }

        public string GetKyokaID()
        {
            return m_strKyokaID;
        }

        public string GetTitle()
        {
            return textBoxTitle.Text;
        }

        //選択中のカテゴリコード（未選択は例外）
        public string GetCategory()
        {
            return treeView_Categories.SelectedNode.Tag.ToString();
        }

        public FlowLayoutPanel GetFlowPanel()
        {
            return flowLayoutPanel1;
        }

        //入力チェック（年度・ページ）
        public int NyuryokuCheck()
        {
            // Only direct children of the panel are checked, so buttons inside nested panels are
            // not visited; the first bad value focuses its control and returns -1.
            foreach (Control ct in flowLayoutPanel1.Controls)
            {
                if (ct.Tag == null || ct is Label || ct.Text.Length == 0)
                {
                    continue;
                }

                if (ct.Tag.ToString() == "1004")
                {
                    double nendo;
                    // The year must parse as a number from 2000 to 2100 inclusive: "1999" fails,
                    // while "2050.5" passes since a double is parsed.
                    if (!Double.TryParse(ct.Text, out nendo) || nendo < 2000 || nendo > 2100)
                    {
                        MessageBox.Show("年度が間違っています！");
                        ct.Focus();
                        return -1;
                    }
                }
                if (ct.Tag.ToString() == "1007")
                {
                    double page;
                    // The page is checked in two steps with separate messages: non-numeric text
                    // fails first, then a value outside 0 to 999 such as "1000".
                    if (!Double.TryParse(ct.Text, out page))
                    {
                        MessageBox.Show("ページが間違っています！");
                        ct.Focus();
                        return -1;
                    }
                    if (page < 0 || page > 999)
                    {
                        MessageBox.Show("ページは３桁以内の数字で入力してください！");
                        ct.Focus();
                        return -1;
                    }
                }
            }
            return 0;
        }

        //-------------
        //各設問設定（Form_QuestionMentenance.MakePropatyと同じ作り）
        private void MakePropaty()
        {
            // Tab indexes start at 10, after the fixed controls, and grow by one for every button
            // and row control in creation order.
            int tabIndex = 10;

            //収録・マイ
            Label labelShuroku = new Label();
            labelShuroku.Text = "●収録：";
            labelShuroku.AutoSize = true;
            flowLayoutPanel1.Controls.Add(labelShuroku);

            // The two radio buttons share this inner panel, so WinForms treats them as one
            // exclusive group; マイデータ starts checked.
            FlowLayoutPanel flowShuroku = new FlowLayoutPanel();
            flowShuroku.Name = "flowShuroku";
            flowShuroku.AutoSize = true;
            flowShuroku.Margin = new Padding(0, 0, 0, 0);
            flowShuroku.Tag = "my_flg";
            foreach (string s in new string[] { "収録データ", "マイデータ" })
            {
                RadioButton rb = new RadioButton();
                rb.AutoSize = true;
                rb.Tag = "my_flg";
                rb.Text = s;
                rb.TabIndex = tabIndex++;
                rb.Checked = (s == "マイデータ");
                flowShuroku.Controls.Add(rb);
            }
            flowLayoutPanel1.Controls.Add(flowShuroku);
            // Breaking after this panel puts the first property on a new line.
            flowLayoutPanel1.SetFlowBreak(flowShuroku, true);

            DataTable tblPropaty = ClsDB.GetDataSetPropatys(m_strKyokaID);

            for (int k = 0; k < tblPropaty.Rows.Count; k++)
            {
                string strText = tblPropaty.Rows[k]["name"].ToString();
                string strItemID = tblPropaty.Rows[k]["id"].ToString();
                string strMemo = tblPropaty.Rows[k]["memo"].ToString();
                string strAuth = tblPropaty.Rows[k]["Auth"].ToString();
                string strMethod = tblPropaty.Rows[k]["input_method"].ToString();
                string strOption = tblPropaty.Rows[k]["input_option"].ToString();
                if (strItemID == "1005")    //冊子
                {
                    // For this item the choices come from ClsDB.GetSashiBunrui instead of the
                    // property row's input_option.
                    strOption = ClsDB.GetSashiBunrui(m_strKyokaID);
                }

                // The label stays on the row of the control that follows; if no control is made
                // for an unknown input_method, the label takes the line break itself.
                Label myLabel = new Label();
                myLabel.Name = "myLabel" + k;
                myLabel.Text = "●" + strMemo + "：";
                myLabel.AutoSize = true;
                myLabel.Tag = strItemID;
                flowLayoutPanel1.Controls.Add(myLabel);
                flowLayoutPanel1.SetFlowBreak(myLabel, false);   //同一行

                Control myControl = null;

                if (strMethod == "1")       //入力可能式
                {
                    TextBox tb = new TextBox();
                    tb.Name = "myTextBox" + k;
                    if (strText == "問題番号") tb.Size = new Size(50, 12);
                    else if (strText == "備考") { tb.Multiline = true; tb.Size = new Size(220, 32); }
                    else if (strText == "型") tb.Size = new Size(150, 12);
                    else tb.Size = new Size(100, 12);
                    myControl = tb;
                }
                else if (strMethod == "2")  //検索式（編集項目はラジオボタン）
                {
                    FlowLayoutPanel fp = new FlowLayoutPanel();
                    fp.Name = "myFlowPanel" + k;
                    fp.AutoSize = true;
                    fp.Margin = new Padding(0, 0, 0, 0);
                    // Width is capped at 230 so the buttons wrap; a height of 0 sets no limit.
                    fp.MaximumSize = new Size(230, 0);
                    // Options are split on '|': "a|b|c" gives three buttons named myChekBoxes{k}-0
                    // to -2, and an empty option string gives one button with empty text.
                    string[] arrayIn = strOption.Split(new Char[] { '|' });
                    for (int j = 0; j < arrayIn.Length; j++)
                    {
                        ButtonBase bt;
                        // Auth "4" makes radio buttons, exclusive within this panel; any other
                        // value makes checkboxes that can be combined.
                        if (strAuth == "4") bt = new RadioButton();
                        else bt = new CheckBox();
                        bt.AutoSize = true;
                        bt.Tag = strItemID;
                        bt.Name = "myChekBoxes" + k + "-" + j;
                        bt.TabIndex = tabIndex++;
                        bt.Text = arrayIn[j];
                        fp.Controls.Add(bt);
                    }
                    myControl = fp;
                }
                else if (strMethod == "3")  //コンボボックス式（カテゴリはツリーの選択から）
                {
                    ComboBox cb = new ComboBox();
                    cb.Name = "myComboBoxes" + k;
                    cb.Size = new Size(140, 12);
                    // Unlike the button panel, an empty option string leaves this combo box with
                    // no items.
                    if (strOption.Length > 0)
                    {
                        cb.Items.AddRange(strOption.Split(new Char[] { '|' }));
                    }
                    myControl = cb;
                }
                else if (strMethod == "4")  //チェック式
                {
                    CheckBox chk = new CheckBox();
                    chk.Name = "myChekBoxes2" + k;
                    chk.AutoSize = true;
                    chk.Text = " ";
                    myControl = chk;
                }

                if (myControl != null)
                {
                    // The row control gets the property ID as well, so a button panel and its
                    // buttons share one tag.
                    myControl.Tag = strItemID;
                    myControl.TabIndex = tabIndex++;
                    flowLayoutPanel1.Controls.Add(myControl);
                    flowLayoutPanel1.SetFlowBreak(myControl, true);
                }
                else
                {
                    flowLayoutPanel1.SetFlowBreak(myLabel, true);
                }
            }
        }

        //カテゴリ選択 → 分野・単元のプルダウン
        private void treeView_Categories_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Tree levels 1 to 4 map in order to the combo boxes tagged with these IDs; the root
            // at level 0 maps to none.
            string[] aryTag = { "1030", "1017", "1018", "1019" };
            TreeNode node = e.Node;
            // Walking up from the chosen node, each level fills its combo box with the texts of
            // that node and its siblings and shows the node's text, e.g. X at level 2 under P
            // fills the 1017 box showing X, then the 1030 box with P's siblings showing P; levels
            // above 4 are passed over while the walk continues.
            for (int i = node.Level; 1 <= i; i--)
            {
                if (i <= aryTag.Length)
                {
                    foreach (Control ct in flowLayoutPanel1.Controls)
                    {
                        if (ct is ComboBox && ct.Tag.ToString() == aryTag[i - 1])
                        {
                            ComboBox cb = (ComboBox)ct;
                            cb.Items.Clear();
                            foreach (TreeNode tn in node.Parent.Nodes)
                            {
                                cb.Items.Add(tn.Text);
                            }
                            cb.Text = node.Text;
                        }
                    }
                }
                node = node.Parent;
            }
        }

        //データベース登録用
        private void buttonSave_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            Globals.ThisAddIn.NotAutosave_F = true;

            int resultSave = ClsWord.SaveQuestion(strPanelName);

            // Autosave is restored whatever SaveQuestion returns; only 0 leads to the message and
            // the saved state.
            Globals.ThisAddIn.NotAutosave_F = false;
            Cursor.Current = Cursors.Default;

            if (resultSave == 0)
            {
                MessageBox.Show("問題をデータベースに登録しました！");

                Globals.ThisAddIn.DocumentSave_F = false;
                // Marking the document saved keeps Word from prompting to save it when it is
                // closed.
                Globals.ThisAddIn.Application.ActiveDocument.Saved = true;
            }
        }

        //ドキュメントを閉じる
        private void buttonEnd_Click(object sender, EventArgs e)
        {
            try
            {
                // Captured before Close so the panes for this document can still be found by name;
                // Saved and wdDoNotSaveChanges close it without a prompt.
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
            this.textBoxTitle = new TextBox();
            this.treeView_Categories = new TreeView();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.buttonSave = new Button();
            this.buttonEnd = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(10, 10);
            this.label1.Name = "label1";
            this.label1.Text = "問題タイトル";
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
            this.label2.Text = "カテゴリ";
            // 
            // treeView_Categories
            // 
            this.treeView_Categories.HideSelection = false;
            this.treeView_Categories.Location = new Point(10, 74);
            this.treeView_Categories.Name = "treeView_Categories";
            this.treeView_Categories.Size = new Size(240, 150);
            this.treeView_Categories.TabIndex = 2;
            this.treeView_Categories.AfterSelect += new TreeViewEventHandler(this.treeView_Categories_AfterSelect);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(10, 232);
            this.label3.Name = "label3";
            this.label3.Text = "属性";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.BorderStyle = BorderStyle.FixedSingle;
            this.flowLayoutPanel1.Location = new Point(10, 250);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(240, 260);
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new Point(10, 520);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new Size(113, 32);
            this.buttonSave.TabIndex = 10;
            this.buttonSave.Text = "データベース保存";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new EventHandler(this.buttonSave_Click);
            // 
            // buttonEnd
            // 
            this.buttonEnd.Location = new Point(178, 520);
            this.buttonEnd.Name = "buttonEnd";
            this.buttonEnd.Size = new Size(72, 32);
            this.buttonEnd.TabIndex = 11;
            this.buttonEnd.Text = "閉じる";
            this.buttonEnd.UseVisualStyleBackColor = true;
            this.buttonEnd.Click += new EventHandler(this.buttonEnd_Click);
            // 
            // UserControl_MakeQuestion
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.treeView_Categories);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonEnd);
            this.Name = "UserControl_MakeQuestion";
            this.Size = new Size(261, 565);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
