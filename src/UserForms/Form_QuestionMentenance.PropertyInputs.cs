/*
 * Builds the dynamic search inputs and extra-item inputs from the subject's property table, and
 * keeps the category combo boxes in step with the category tree. MakePropaty fills
 * flowLayoutPanel1 with fixed recording, booklet and grade check box groups, then adds one
 * label-and-input pair per searchable property row; rows whose Auth is "4" go to flowLayoutPanel2
 * instead. Combo boxes tagged 1030, 1017, 1018 and 1019 form a chain: each level's items are the
 * child node texts that GetTreeItems finds under the path built from the levels above.
 * myComboBoxes_SelectedIndexChanged refills the next level when one changes, and later code finds
 * controls again by the Tag holding the property id.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Data.SqlServerCe;
using CalriTix.MyClass;

namespace CalriTix.UserForms
{
    public partial class Form_QuestionMentenance : Form
    {
        //-------------
        //各設問設定
        private void MakePropaty()
        {
            // Both panels are cleared first, so building again for another subject does not add a
            // second set of inputs below the first.
            this.flowLayoutPanel1.Controls.Clear();
            this.flowLayoutPanel2.Controls.Clear();
            // Each row of this table becomes at most one input group. The control arrays below are
            // indexed by row number, so slots for rows that create nothing stay null.
            DataTable	tblPropaty = ClsDB.GetDataSetPropatys(strKyokaID);

            String	strText = "";
            String	strSearch = "";
            String	strItemID = "";
            String	strMemo = "";
            String	strOption = "";
            String	strAuth = "";
            String	strMethod = "";

            int		iTabIndex = 1;
            int		iWidth,iHeight;
            int		cnt = tblPropaty.Rows.Count;


            myLabels = new Label[cnt];
            myTextBoxes = new TextBox[cnt];
            myFlowPanels = new FlowLayoutPanel[cnt];
            // The check box and radio button arrays have ten columns per property row, so an
            // input_option string must split into at most ten '|'-separated choices.
            myChekBoxes = new CheckBox[cnt, 10];
            myComboBoxes = new ComboBox[cnt];

            myLabels2 = new Label[cnt];
            myTextBoxes2 = new TextBox[cnt];
            myFlowPanels2 = new FlowLayoutPanel[cnt];
            myChekBoxes2 = new CheckBox[cnt, 10];
            myChekBoxes3 = new CheckBox[cnt];
            myRadioButtons2 = new RadioButton[cnt, 10];

            //収録
            labelShuroku = new Label();
            labelShuroku.Text = "●収録：";
            labelShuroku.Name = "labelShuroku";
            labelShuroku.AutoSize = true;
            labelShuroku.Anchor = AnchorStyles.None;

            // The two recording boxes are read by buttonKensaku as my_flg filters for 収録データ and
            // マイデータ; if neither is checked, my_flg is not restricted.
            chekShuroku1 = new CheckBox();
            chekShuroku1.AutoSize = true;
            chekShuroku1.Name = "chekShuroku1";
            chekShuroku1.Size = new System.Drawing.Size(48, 16);
            chekShuroku1.TabIndex = 1;
            chekShuroku1.Text = "収録データ";
            chekShuroku1.UseVisualStyleBackColor = true;

            chekShuroku2 = new CheckBox();
            chekShuroku2.AutoSize = true;
            chekShuroku2.Name = "chekShuroku2";
            chekShuroku2.Size = new System.Drawing.Size(48, 16);
            chekShuroku2.TabIndex = 2;
            chekShuroku2.Text = "マイデータ";
            chekShuroku2.UseVisualStyleBackColor = true;

            flowShuroku2 = new FlowLayoutPanel();
            flowShuroku2.Name = "flowShuroku2";
            flowShuroku2.AutoSize = true;
            flowShuroku2.Margin = new Padding(0, 0, 0, 0);
            flowShuroku2.Size = new System.Drawing.Size(159, 12);
            flowShuroku2.Anchor = AnchorStyles.None;
            flowShuroku2.Controls.Add(labelShuroku);


            flowShuroku = new FlowLayoutPanel();
            flowShuroku.Name = "flowShuroku";
            flowShuroku.AutoSize = true;
            flowShuroku.Margin = new Padding(0, 0, 0, 0);
            flowShuroku.Size = new System.Drawing.Size(159, 12);
            flowShuroku.Anchor = AnchorStyles.None;

            flowShuroku.Controls.Add(chekShuroku1);
            flowShuroku.Controls.Add(chekShuroku2);

            // Each group puts its label and its boxes in separate inner panels. The flow break is
            // off after the label panel and on after the box panel, so the label and its boxes
            // share one row of the search panel.
            this.flowLayoutPanel1.Controls.Add(flowShuroku2);
            this.flowLayoutPanel1.SetFlowBreak(flowShuroku2, false);

            this.flowLayoutPanel1.Controls.Add(flowShuroku);
            this.flowLayoutPanel1.SetFlowBreak(flowShuroku, true);

            //冊子
            String strSashi = ClsDB.GetSashiBunrui(strKyokaID);
            // The booklet names arrive as one '|'-joined string. An empty string still splits into
            // one empty entry and yields one check box with no caption.
            String[]	arySashi = strSashi.Split(new Char[] { '|' });
            int cntSashi = arySashi.Length;
            myChekBoxSashi = new CheckBox[cntSashi];


            labelSashi = new Label();
            labelSashi.Text = "●冊子：";
            labelSashi.Name = "labelSashi";
            labelSashi.AutoSize = true;
            labelSashi.Anchor = AnchorStyles.None;
            // Booklet check boxes take tab indexes from 3 upward, one per booklet name.
            iTabIndex = 3;
            flowSashi2 = new FlowLayoutPanel();
            flowSashi2.Name = "flowSashi2";
            flowSashi2.AutoSize = true;
            flowSashi2.Margin = new Padding(0, 0, 0, 0);
            flowSashi2.Size = new System.Drawing.Size(159, 12);
            flowSashi2.Anchor = AnchorStyles.None;
            flowSashi2.Controls.Add(labelSashi);


            flowSashi = new FlowLayoutPanel();
            flowSashi.Name = "flowSashi";
            flowSashi.AutoSize = true;
            flowSashi.Margin = new Padding(0, 0, 0, 0);
            flowSashi.Size = new System.Drawing.Size(159, 12);
            flowSashi.Anchor = AnchorStyles.None;

            for (int k = 0; k < cntSashi; k++)
            {
                myChekBoxSashi[k] = new CheckBox();
                myChekBoxSashi[k].AutoSize = true;
                // Tag 1005 names column K1005, but the search reads these boxes through the
                // myChekBoxSashi array rather than by Tag.
                myChekBoxSashi[k].Tag = "1005";
                myChekBoxSashi[k].Name = "myChekBoxSashi" + k;
                myChekBoxSashi[k].Size = new System.Drawing.Size(48, 16);
                myChekBoxSashi[k].TabIndex = iTabIndex++;
                myChekBoxSashi[k].Text = arySashi[k];
                myChekBoxSashi[k].UseVisualStyleBackColor = true;

                flowSashi.Controls.Add(myChekBoxSashi[k]);
            }
            this.flowLayoutPanel1.Controls.Add(flowSashi2);
            this.flowLayoutPanel1.SetFlowBreak(flowSashi2, false);

            this.flowLayoutPanel1.Controls.Add(flowSashi);
            this.flowLayoutPanel1.SetFlowBreak(flowSashi, true);

            //収録学年
            labelGakunen = new Label();
            labelGakunen.Text = "●冊子学年：";
            labelGakunen.Name = "labelGakunen";
            labelGakunen.AutoSize = true;
            labelGakunen.Anchor = AnchorStyles.None;

            chekGakunen1 = new CheckBox();
            chekGakunen1.AutoSize = true;
            chekGakunen1.Name = "chekGakunen1";
            chekGakunen1.Size = new System.Drawing.Size(48, 16);
            // Grade boxes use the fixed tab indexes 5 to 7, whatever the number of booklet boxes
            // before them.
            chekGakunen1.TabIndex = 5;
            chekGakunen1.Text = "1年";
            chekGakunen1.UseVisualStyleBackColor = true;

            chekGakunen2 = new CheckBox();
            chekGakunen2.AutoSize = true;
            chekGakunen2.Name = "chekGakunen2";
            chekGakunen2.Size = new System.Drawing.Size(48, 16);
            chekGakunen2.TabIndex = 6;
            chekGakunen2.Text = "2年";
            chekGakunen2.UseVisualStyleBackColor = true;

            chekGakunen3 = new CheckBox();
            chekGakunen3.AutoSize = true;
            chekGakunen3.Name = "chekGakunen3";
            chekGakunen3.Size = new System.Drawing.Size(48, 16);
            chekGakunen3.TabIndex = 7;
            chekGakunen3.Text = "3年";
            chekGakunen3.UseVisualStyleBackColor = true;

            flowGakunen2 = new FlowLayoutPanel();
            flowGakunen2.Name = "flowGakunen2";
            flowGakunen2.AutoSize = true;
            flowGakunen2.Margin = new Padding(0, 0, 0, 0);
            flowGakunen2.Size = new System.Drawing.Size(159, 12);
            flowGakunen2.Anchor = AnchorStyles.None;
            flowGakunen2.Controls.Add(labelGakunen);

            flowGakunen = new FlowLayoutPanel();
            flowGakunen.Name = "flowGakunen";
            flowGakunen.AutoSize = true;
            flowGakunen.Margin = new Padding(0, 0, 0, 0);
            flowGakunen.Size = new System.Drawing.Size(159, 12);
            flowGakunen.Anchor = AnchorStyles.None;
            flowGakunen.Controls.Add(chekGakunen1);
            flowGakunen.Controls.Add(chekGakunen2);
            flowGakunen.Controls.Add(chekGakunen3);

            this.flowLayoutPanel1.Controls.Add(flowGakunen2);
            this.flowLayoutPanel1.SetFlowBreak(flowGakunen2, false);

            this.flowLayoutPanel1.Controls.Add(flowGakunen);
            this.flowLayoutPanel1.SetFlowBreak(flowGakunen, true);


            // Property inputs start at tab index 8. Each text box, check box, combo box or option
            // created below takes the next index, in row order.
            iTabIndex = 8;
            for (int k = 0; k < cnt; k++)
            {
                // Per row, memo supplies the label text, name only chooses text box sizes and the
                // 備考 link, and id becomes the Tag of every control made for the row.
                strSearch = tblPropaty.Rows[k]["search"].ToString();	//検索
                strText = tblPropaty.Rows[k]["name"].ToString();
                strItemID = tblPropaty.Rows[k]["id"].ToString();
                strMemo = tblPropaty.Rows[k]["memo"].ToString();
                strAuth = tblPropaty.Rows[k]["Auth"].ToString();		//編集

                strMethod = tblPropaty.Rows[k]["input_method"].ToString();

                // Auth "4" rows are extra items placed on flowLayoutPanel2 whatever their search
                // flag. MakeAddItems later fills them by matching the Tag set here against the
                // column name without its first letter.
                if (strAuth == "4")
                {
                    myLabels2[k] = new Label();
                    myLabels2[k].Name = "myLabel" + k;
                    myLabels2[k].Text = "●" + strMemo + "：";
                    myLabels2[k].AutoSize = true;
                    myLabels2[k].Tag = strItemID;
                    myLabels2[k].Anchor = AnchorStyles.None;
                    myLabels2[k].BorderStyle = BorderStyle.Fixed3D;
                    myLabels2[k].BackColor = Color.Azure;
                    myLabels2[k].TextAlign = ContentAlignment.MiddleLeft;
                    myLabels2[k].Size = new System.Drawing.Size(70, 12);
                    // Every extra-item label shares one click handler and carries the item id in
                    // its Tag.
                    myLabels2[k].Click += new System.EventHandler(myLabels2_Click);

                    flowLayoutPanel2.Controls.Add(myLabels2[k]);
                    flowLayoutPanel2.SetFlowBreak(myLabels2[k], false);   //同一行

                    // For extra items, input_method 1 gives a 250-wide text box, 2 a radio group
                    // built from input_option, and 4 a single check box with a blank caption. Any
                    // other value leaves only the label.
                    if (strMethod == "1")		//入力可能式
                    {
                        iHeight = 12;
                        iWidth = 250;

                        myTextBoxes2[k] = new TextBox();
                        myTextBoxes2[k].Text = "";
                        myTextBoxes2[k].Tag = strItemID;
                        myTextBoxes2[k].TabIndex = iTabIndex++;
                        myTextBoxes2[k].Name = "myTextBox2" + k;
                        myTextBoxes2[k].AutoSize = true;
                        myTextBoxes2[k].Size = new Size(iWidth, iHeight);
                        myTextBoxes2[k].Anchor = AnchorStyles.None;
                        flowLayoutPanel2.Controls.Add(myTextBoxes2[k]);
                        flowLayoutPanel2.SetFlowBreak(myTextBoxes2[k], true);
                    }

                    if (strMethod == "2")		//検索式
                    {
                        myFlowPanels2[k] = new FlowLayoutPanel();
                        myFlowPanels2[k].Name = "myFlowPanel2" + k;
                        myFlowPanels2[k].AutoSize = true;
                        myFlowPanels2[k].Tag = strItemID;
                        myFlowPanels2[k].Margin = new Padding(0, 0, 0, 0);
                        myFlowPanels2[k].Size = new System.Drawing.Size(160, 12);
                        myFlowPanels2[k].Anchor = AnchorStyles.None;

                        strOption = tblPropaty.Rows[k]["input_option"].ToString();
                        string[] arrayIn = strOption.Split(new Char[] { '|' });
                        for (int j = 0; j < arrayIn.Length; j++)
                        {
                            myRadioButtons2[k, j] = new RadioButton();
                            myRadioButtons2[k, j].AutoSize = true;
                            myRadioButtons2[k, j].Tag = strItemID;
                            myRadioButtons2[k, j].Name = "myRadioButtons2" + k + "-" + j;
                            myRadioButtons2[k, j].Size = new System.Drawing.Size(48, 16);
                            myRadioButtons2[k, j].TabIndex = iTabIndex++;
                            myRadioButtons2[k, j].Text = arrayIn[j];
                            myRadioButtons2[k, j].UseVisualStyleBackColor = true;

                            myFlowPanels2[k].Controls.Add(myRadioButtons2[k, j]);
                        }

                        flowLayoutPanel2.Controls.Add(myFlowPanels2[k]);
                        flowLayoutPanel2.SetFlowBreak(myFlowPanels2[k], true);
                    }

                    if (strMethod == "4")		//チェック式
                    {
                        myChekBoxes3[k] = new CheckBox();
                        myChekBoxes3[k].AutoSize = true;
                        myChekBoxes3[k].Tag = strItemID;
                        myChekBoxes3[k].Name = "myChekBoxes2" + k;
                        myChekBoxes3[k].Size = new System.Drawing.Size(48, 16);
                        myChekBoxes3[k].TabIndex = iTabIndex++;
                        myChekBoxes3[k].Text = " ";
                        myChekBoxes3[k].UseVisualStyleBackColor = true;

                        flowLayoutPanel2.Controls.Add(myChekBoxes3[k]);
                        flowLayoutPanel2.SetFlowBreak(myChekBoxes3[k], true);
                    }
                }
                else
                {
                    // Other rows whose search flag is "0" get no control on either panel.
                    if (strSearch == "0")
                    {
                        //検索区分表示外
                    }
                    else
                    {
                        myLabels[k] = new Label();
                        myLabels[k].Name = "myLabel" + k;
                        myLabels[k].Text = "●" + strMemo + "：";
                        myLabels[k].AutoSize = true;
                        myLabels[k].Anchor = AnchorStyles.None;
                        myLabels[k].Size = new System.Drawing.Size(70, 12);
                        flowLayoutPanel1.Controls.Add(myLabels[k]);
                        flowLayoutPanel1.SetFlowBreak(myLabels[k], false);   //同一行

                        strMethod = tblPropaty.Rows[k]["input_method"].ToString();
                        if (strMethod == "1")		//入力可能式
                        {
                            // Text box size depends on the property name: 問題番号 is 50 wide, 備考 220
                            // by 32, 型 150, and anything else 100. All are 12 high except 備考.
                            if (strText == "問題番号")
                            {
                                iWidth = 50; iHeight = 12;
                            }
                            else if (strText == "備考")
                            {
                                iWidth = 220; iHeight = 32;  //9.4.21
                            }
                            else if (strText == "型")
                            {
                                iWidth = 150; iHeight = 12;
                            }
                            else
                            {
                                iWidth = 100; iHeight = 12;
                            }

                            myTextBoxes[k] = new TextBox();
                            myTextBoxes[k].Tag = strItemID;
                            myTextBoxes[k].TabIndex = iTabIndex++;
                            myTextBoxes[k].Name = "myTextBox" + k;
                            myTextBoxes[k].AutoSize = true;
                            // A height above 12 occurs here only for 備考. It turns on Multiline,
                            // because a single-line TextBox keeps a font-based height and would
                            // ignore the 32.
                            if (iHeight > 12) myTextBoxes[k].Multiline = true;   //9.4.21
                            myTextBoxes[k].Size = new Size(iWidth, iHeight);
                            myTextBoxes[k].Anchor = AnchorStyles.None;
                            flowLayoutPanel1.Controls.Add(myTextBoxes[k]);
                            flowLayoutPanel1.SetFlowBreak(myTextBoxes[k], true);

                            // The 備考 label and text box are also stored in labelKyword and
                            // textKyword. For any other name, this loop leaves those fields
                            // untouched.
                            if (strText == "備考")
                            {
                                labelKyword = myLabels[k];
                                textKyword = myTextBoxes[k];
                            }

                        }

                        // Search-type rows become a panel of check boxes, one per '|'-separated
                        // option, all sharing the row's Tag. The panel carries the Tag too, which
                        // is how buttonKensaku finds the 1022 group and reads its boxes.
                        if (strMethod == "2")		//検索式
                        {
                            myFlowPanels[k] = new FlowLayoutPanel();
                            myFlowPanels[k].Name = "myFlowPanel" + k;
                            myFlowPanels[k].AutoSize = true;
                            myFlowPanels[k].Tag = strItemID;
                            myFlowPanels[k].Margin = new Padding(0, 0, 0, 0);
                            myFlowPanels[k].Size = new System.Drawing.Size(160, 12);
                            myFlowPanels[k].Anchor = AnchorStyles.None;

                            strOption = tblPropaty.Rows[k]["input_option"].ToString();
                            string[] arrayIn = strOption.Split(new Char[] { '|' });
                            for (int j = 0; j < arrayIn.Length; j++)
                            {
                                myChekBoxes[k, j] = new CheckBox();
                                myChekBoxes[k, j].AutoSize = true;
                                myChekBoxes[k, j].Tag = strItemID;

                                myChekBoxes[k, j].Name = "myChekBoxes" + k + "-" + j;
                                myChekBoxes[k, j].Size = new System.Drawing.Size(48, 16);
                                myChekBoxes[k, j].TabIndex = iTabIndex++;
                                myChekBoxes[k, j].Text = arrayIn[j];
                                myChekBoxes[k, j].UseVisualStyleBackColor = true;

                                myFlowPanels[k].Controls.Add(myChekBoxes[k, j]);
                            }

                            flowLayoutPanel1.Controls.Add(myFlowPanels[k]);
                            flowLayoutPanel1.SetFlowBreak(myFlowPanels[k], true);
                        }

                        // All combo rows share myComboBoxes_SelectedIndexChanged, which uses the
                        // Tag to decide which lower level to refill.
                        if (strMethod == "3")		//コンボボックス式　20180730
                        {

                            myComboBoxes[k] = new ComboBox();
                            myComboBoxes[k].AutoSize = true;
                            myComboBoxes[k].Tag = strItemID;

                            myComboBoxes[k].Name = "myComboBoxes" + k;
                            myComboBoxes[k].Size = new System.Drawing.Size(140, 12);
                            myComboBoxes[k].TabIndex = iTabIndex++;

                            myComboBoxes[k].SelectedIndexChanged += new System.EventHandler(myComboBoxes_SelectedIndexChanged);

                            flowLayoutPanel1.Controls.Add(myComboBoxes[k]);
                            flowLayoutPanel1.SetFlowBreak(myComboBoxes[k], true);

                            // Only the four category ids get initial items here; a combo with any
                            // other id starts empty.
                            if (strItemID == "1030")
                            {
                                string[] arrayIn = GetTreeItems("カテゴリ");
                                myComboBoxes[k].Items.AddRange(arrayIn);
                            }

                            if (strItemID == "1017")
                            {
                                // Level 1017 starts from the fixed subtree カテゴリ\中1, not from
                                // whatever 1030 will later select.
                                string[] arrayIn = GetTreeItems("カテゴリ\\中1");
                                myComboBoxes[k].Items.AddRange(arrayIn);
                            }
                            if (strItemID == "1018")
                            {
                                // Nothing is selected while the form is being built, so the first
                                // item of 1017 is used as the parent. For example, if 1017's first
                                // item is X, 1018 gets the children of カテゴリ\中1\X. This needs
                                // GetComboBox to find the 1017 combo, so that property row must
                                // come earlier in the table.
                                ComboBox cb = GetComboBox("1017");
                                if (cb.Items.Count > 0)
                                {
                                    string strPath = @"カテゴリ\中1\" + cb.Items[0].ToString();
                                    string[] arrayIn = GetTreeItems(strPath);
                                    myComboBoxes[k].Items.AddRange(arrayIn);
                                }

                            }
                            // Level 1019 chains the first items of 1017 and 1018 in the same way,
                            // and stays empty when 1018 has no items.
                            if (strItemID == "1019")
                            {
                                string strPath = @"カテゴリ\中1\";

                                ComboBox cb17 = GetComboBox("1017");
                                if (cb17.Items.Count > 0)
                                {
                                    strPath += cb17.Items[0].ToString();
                                }

                                ComboBox cb18 = GetComboBox("1018");
                                if (cb18.Items.Count > 0)
                                {
                                    strPath += @"\" +cb18.Items[0].ToString();

                                    string[] arrayIn = GetTreeItems(strPath);
                                    myComboBoxes[k].Items.AddRange(arrayIn);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the texts of the direct children of the node at strPath, searching under the
        /// first root node, in tree order. A path that matches nothing gives an empty array, never
        /// null, so callers can pass the result straight to AddRange.
        /// </summary>
        private string[] GetTreeItems(string strPath)
        {
            string[] items = null;
            TreeNode myTree = this.treeView_Categories.Nodes[0];

            TreeNode myNode = GetTreeNode(myTree, strPath);
            if (myNode != null)
            {
                int cnt = myNode.Nodes.Count;
                items = new string[cnt];
                for (int k = 0; k < cnt; k++)
                {
                    items[k] = myNode.Nodes[k].Text;

                }
                return items;
            }
            else
            {
                items = new string[0];
                return items;
            }
        }

        /// <summary>
        /// Depth-first search that returns the first match or null. The starting node matches on
        /// its Text, which for a root equals its full path; descendants match on FullPath, joined
        /// by the tree's path separator (a backslash by default). So カテゴリ\中1 finds child 中1 of root
        /// カテゴリ. The Text test also runs on every node recursed into, so a bare name can match any
        /// node that has children.
        /// </summary>
        private TreeNode GetTreeNode(TreeNode inNode, string strPath)
        {
            if (inNode.Text == strPath)  return inNode;
            
            int cnt = inNode.Nodes.Count;

            for (int k = 0; k < cnt; k++)
            {
                TreeNode tn = inNode.Nodes[k];
                if (tn.FullPath == strPath) return tn;
                
                if (0 < tn.Nodes.Count)
                {
                    TreeNode myNode = GetTreeNode(tn, strPath);
                    if (myNode != null) return myNode;
                }
            }
            return null;
        }

        /// <summary>
        /// Mirrors a directory tree into tree nodes. Each subdirectory becomes a node named by the
        /// part of its path after the parent path and one separator, so root\sub under root gives
        /// sub. Each node's own subdirectories are added before the node joins the collection.
        /// </summary>
        private void SetNewNode(string path, TreeNodeCollection nodes)
        {
            string[] dirs = System.IO.Directory.GetDirectories(path);
            foreach (var newPath in dirs)
            {
                string strName = newPath.Substring(path.Length + 1);
                TreeNode node = new TreeNode();
                node.Text = strName;
            
                this.SetNewNode(newPath, node.Nodes);
                nodes.Add(node);
            }
        }

        #region 教科設定
        /// <summary>
        /// Loads the grid rows for one subject, limited to 収録データ and ordered by id. On a
        /// SqlCeException the message is shown and null is returned, and button_Clear_Click then
        /// binds that null to the grid.
        /// </summary>
        DataTable GetGridData(String kyokaID)
        {
            String strConnectString = ClsDB.GetConnectStringKyoka(kyokaID);

            var ds = new DataSet("GridData");
            SqlCeDataAdapter da;
            DataTable tbl = null;

            using (var db = new SqlCeConnection(strConnectString))
            {
                try
                {
                    db.Open();
                    String strSQL;
                    // The Math list leaves out K1002; the same two column lists appear in each
                    // search handler.
                    if (kyokaID == "Math")
                    {
                        strSQL = "SELECT id, title, K1022, K1016, K1030, K1017, K1018, K1019, my_flg, created, modified, K1021 FROM GridTbl ";
                    }
                    else
                    {
                        strSQL = "SELECT id, title, K1022, K1002, K1016, K1030, K1017, K1018, K1019, my_flg, created, modified, K1021 FROM GridTbl ";
                    }
                    strSQL += " WHERE my_flg = N'収録データ'";
                    strSQL += " ORDER BY id";
                    da = new SqlCeDataAdapter(strSQL, db);
                    da.Fill(ds, "Grid");
                    tbl = ds.Tables["Grid"];
                }
                catch (SqlCeException es)
                {
                    System.Windows.Forms.MessageBox.Show(es.Message);
                }
                finally
                {
                    db.Close();
                }
            }
            return tbl;
        }
        #endregion 教科設定

        /// <summary>
        /// The detail controls are cleared first, then cell 1 of the clicked row is passed to
        /// MondaiDisp.
        /// </summary>
        private void dataGridView1_RowHeaderMouseClick_1(object sender, DataGridViewCellMouseEventArgs e)
        {
            this.AllClear();
            MondaiDisp(this.dataGridView1.Rows[e.RowIndex].Cells[1].Value.ToString());
        }

        /// <summary>
        /// Finds a control among panelDB's direct children whose Tag text equals tag. The type test
        /// compares the simple type name, so only exact ComboBox instances qualify. When several
        /// match, the last one wins, and null is returned when none match.
        /// </summary>
        private ComboBox   GetComboBox(string tag)
        {
            ComboBox myCombo = null;
            for (int k = 0; k < this.panelDB.Controls.Count; k++)
            {
                if (this.panelDB.Controls[k].Tag != null &&
                    this.panelDB.Controls[k].Tag.ToString() == tag)
                {

                    string strType = this.panelDB.Controls[k].GetType().ToString();
                    strType = strType.Substring(strType.LastIndexOf(".") + 1);
                    if (strType == "ComboBox")
                    {
                        myCombo = (ComboBox)this.panelDB.Controls[k];
                    }
                }
            }
            return myCombo;
        }

        /// <summary>
        /// Refills the level below the combo that changed. For 1030 the path is カテゴリ\ plus its
        /// text; for 1017 and 1018 the path is rebuilt from the current texts of the levels above.
        /// For example, 1030 = A and 1017 = B fill 1018 from カテゴリ\A\B.
        /// </summary>
        private void myComboBoxes_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            if (cb != null)
            {
                if (cb.Tag.ToString() == "1030")
                {
                    ComboBox cb17 = GetComboBox("1017");
                    string strPath = "カテゴリ\\" + cb.Text;
                    string[] arrayIn = GetTreeItems(strPath);
                    cb17.Items.Clear();
                    cb17.Items.AddRange(arrayIn);
                    // When the lookup yields no children, the lower combo's text is cleared as
                    // well, so no typed or previous entry remains.
                    if (arrayIn.Length == 0) cb17.Text = null;
                }

                if (cb.Tag.ToString() == "1017")
                {
                    string strPath = @"カテゴリ\";

                    ComboBox cb30 = GetComboBox("1030");
                    // A level above adds its text only when its combo has items. Otherwise its
                    // segment is left empty in the path.
                    if (cb30.Items.Count > 0)
                    {
                        strPath += cb30.Text;
                    }
                    strPath += @"\" + cb.Text;
                    ComboBox cb18 = GetComboBox("1018");
                    string[] arrayIn = GetTreeItems(strPath);
                    cb18.Items.Clear();
                    cb18.Items.AddRange(arrayIn);
                    if (arrayIn.Length == 0) cb18.Text = null;
                }

                if (cb.Tag.ToString() == "1018")
                {
                    ComboBox cb19 = GetComboBox("1019");
                    if (cb19 != null)
                    {
                        string strPath = @"カテゴリ\";

                        ComboBox cb30 = GetComboBox("1030");
                        if (cb30.Items.Count > 0)
                        {
                            strPath += cb30.Text;
                        }
                        ComboBox cb17 = GetComboBox("1017");
                        if (cb17.Items.Count > 0)
                        {
                            strPath += @"\" + cb17.Text;
                        }

                        strPath += @"\" + cb.Text;
                        string[] arrayIn = GetTreeItems(strPath);
                        cb19.Items.Clear();
                        cb19.Items.AddRange(arrayIn);
                        if (arrayIn.Length == 0) cb19.Text = null;
                    }
                }
            }
        }
    }
}
