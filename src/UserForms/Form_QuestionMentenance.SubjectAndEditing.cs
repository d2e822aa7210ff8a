/*
 * Manages subject switching, field clearing, category cascades, question image preview and change
 * detection for the question editing form. Changing the subject combo box stores the new value in
 * strKyokaID, which sets the database, the category XML file and the question image folder that
 * the other methods use. It then rebuilds the tree, grid and property controls and shows the first
 * row. The category combo boxes filter each other level by level and refresh the category code.
 * Before an update, MarkUpdated compares every edit control with the loaded values in dbArry,
 * colours the changed ones and collects them in dbUpdateArry for DBUpdate.
 */
namespace CalriTix.UserForms
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlServerCe;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using CalriTix.MyClass;

    public partial class Form_QuestionMentenance : Form
    {
        #region 教科によってコンボボックスが可変
        /// <summary>
        /// 教科変更時 Property_types取得
        /// </summary>
        /// <param name="strCode"></param>
        /// <returns></returns>
        private string[] GetDropDownItems(string strCode)
        {
            // Stays null unless the lookup returns a value, so callers must check for null before
            // indexing the array.
            string[] result = null;
            // The connection string depends on the strKyokaID field, not on the argument, so this
            // must run after the subject has been stored.
            string database = ClsDB.GetConnectStringKyoka(strKyokaID);
            string strItems;
            object result1;
            using (SqlCeConnection mConnection = new SqlCeConnection(database))
            {
                try
                {
                    mConnection.Open();
                    string mSQL = "SELECT input_option FROM property_types Where id = @ID";
                    using SqlCeCommand mCommand = new SqlCeCommand(mSQL, mConnection);

                    List<SqlCeParameter> sqlParams = new List<SqlCeParameter>();
                    sqlParams.Add(new SqlCeParameter("@ID", strCode));
                    foreach (SqlCeParameter p in sqlParams)
                    {
                        mCommand.Parameters.Add(p);
                    }

                    // ExecuteScalar gives the first column of the first row; a missing row comes
                    // back as null and a NULL column as DBNull, and both count as no options.
                    result1 = mCommand.ExecuteScalar();
                    if (result1 == null || result1 == DBNull.Value)
                    {
                        strItems = null;
                    }
                    else
                    {
                        strItems = result1.ToString();
                    }
                }
                catch (SqlCeException ex)
                {
                    // A database error is shown to the user and turned into a null result instead
                    // of being passed to the caller.
                    MessageBox.Show(ex.Message);
                    strItems = null;
                }
                finally
                {
                    // The using block would close the connection anyway; closing an already closed
                    // SqlCeConnection does nothing, so the double close is harmless.
                    if (mConnection != null)
                        mConnection.Close();
                }
            }
            if (strItems != null)
            {
                // The stored options are pipe-separated, for example "A|B|C" gives three items; an
                // empty stored string gives one empty item rather than an empty array.
                result = strItems.Split('|');
            }
            return result;
        }

        /// <summary>
        /// 教科変更
        /// </summary>
        /// <param name="sender">イベント送信オブジェ</param>
        /// <param name="e">イベント情報</param>
        private void comboBox_DataSelect_SelectedIndexChanged(object sender, EventArgs e)
        {
            // LoadFlag is raised while the tree is rebuilt further down, so selection changes
            // fired during that rebuild skip this handler instead of running it again.
            if (LoadFlag == false)
            {
                string strDBid = comboBox_DataSelect.SelectedValue.ToString();

                // Every later query, folder path and visibility rule in this form reads
                // strKyokaID, so it is set before anything is rebuilt.
                strKyokaID = strDBid;

                string strJP = comboBox_DataSelect.Text;

                // Any display text containing the mathematics word sets the add-in flag to 1;
                // every other subject, including an empty text, gives 2.
                if (strJP.Contains("数学"))
                {
                    Globals.ThisAddIn.kyoukaSentaku = 1;
                }
                else
                {
                    Globals.ThisAddIn.kyoukaSentaku = 2;
                }

                string strKyokaCode = comboBox_DataSelect.SelectedValue.ToString();

                // The selection is passed to ClsDB before any reload, so the saved choice matches
                // the subject being loaded.
                ClsDB.KyokaSave(comboBox_DataSelect.Text, strKyokaCode);
                if (strKyokaCode == "Science")
                {
                    // Reads the option list stored for property type 1005 in the newly selected
                    // subject's database.
                    string[] kyokasho = GetDropDownItems("1005");
                    // The null check comes first because GetDropDownItems returns null on no value
                    // or on a database error; only an exact match on the first option triggers the
                    // update.
                    if (kyokasho != null && kyokasho[0] == "教科書")
                    {
                        ClsDB.UpdateSashibunrui(strKyokaID, "教科書マイノート|指導書DVD");
                    }
                }
                // Set only around MakeTreeView and reset before the grid is built, so MakeDataGrid
                // and MakePropaty run with the flag cleared.
                LoadFlag = true;
                this.FontSizeChanges();

                this.dataGridView1.AllowUserToResizeRows = false;

                MakeTreeView();

                LoadFlag = false;

                MakeDataGrid();
                MakePropaty();

                // Both branches clear the edit controls; when rows exist, the question in column 1
                // of the first row is then displayed, which needs the cleared state first.
                if (dataGridView1.RowCount > 0)
                {
                    AllClear();
                    if (dataGridView1.Rows[0].Cells[1].Value != null)
                    {
                        MondaiDisp(dataGridView1.Rows[0].Cells[1].Value.ToString());
                    }
                }
                else
                {
                    AllClear();
                }

                // Discards the pending download list, because the grid now lists another subject's
                // questions.
                downLoadArry.Clear();
                // Assumes the rebuilt tree has at least one root node; an empty tree would throw
                // here.
                treeView_Categories.SelectedNode = treeView_Categories.Nodes[0];
                this.textBox_TitleSearch.Focus();
            }
        }
        #endregion
        #region クリア
        /// <summary>
        /// Control AllClear
        /// </summary>
        private void AllClear()
        {
            // ClearControl runs first, and the fixed controls below are reset afterwards, ending
            // with the dynamic ones in flowLayoutPanel2.
            ClearControl();
            this.textBoxK1001.Text = null;
            // Combo boxes lose both their item lists and their text, so stale options from the
            // previous question or subject cannot be picked.
            this.comboBoxK1003.Items.Clear();
            this.comboBoxK1003.Text = null;

            this.textBoxK1004.Text = null;
            this.comboBoxK1005.Items.Clear();
            this.comboBoxK1005.Text = null;
            this.comboBoxK1006.Items.Clear();
            this.comboBoxK1006.Text = null;
            this.textBoxK1007.Text = null;
            this.textBoxK1008.Text = null;
            this.textBoxK1010.Text = null;
            this.comboBoxK1011.Items.Clear();
            this.comboBoxK1011.Text = null;
            this.textBoxMyflg.Text = null;
            this.textBoxCategoryCode.Text = null;
            this.textBoxFilename.Text = null;
            this.textBoxTitle.Text = null;
            this.textBoxK1021.Text = null;
            // The field shown on textBoxK1016 is visible only for the "Math" subject; its text is
            // cleared in both cases so a hidden value cannot leak into a later comparison.
            if (this.strKyokaID == "Math")
            {
                this.labelK1016.Visible = true;
                this.textBoxK1016.Visible = true;
                this.textBoxK1016.Text = null;
            }
            else
            {
                this.labelK1016.Visible = false;
                this.textBoxK1016.Visible = false;
                this.textBoxK1016.Text = null;
            }

            // comboBoxK1002 is shown and emptied only for "Science"; for other subjects it is only
            // hidden, and its items and text stay as they were.
            if (this.strKyokaID == "Science")
            {
                this.labelK1002.Visible = true;
                this.comboBoxK1002.Visible = true;
                this.comboBoxK1002.Items.Clear();
                this.comboBoxK1002.Text = null;
            }
            else
            {
                this.labelK1002.Visible = false;
                this.comboBoxK1002.Visible = false;
            }

            this.comboBoxK1022.Items.Clear();
            this.comboBoxK1022.Text = null;
            this.textBoxK1012.Text = null;
            this.textBoxK1025.Text = null;
            this.textBoxK1026.Text = null;
            this.textBoxK1027.Text = null;
            this.textBoxK1028.Text = null;
            ClearAddItem();
        }
        /// <summary>
        /// 拡張さらを初期化
        /// </summary>
        private void ClearAddItem()
        {
            try
            {
                // Only direct children and one nested FlowLayoutPanel level are visited; radio
                // buttons inside deeper panels are not reset.
                foreach (Control ctrl in flowLayoutPanel2.Controls)
                {
                    // Controls are matched by the short type name, for example
                    // "System.Windows.Forms.TextBox" becomes "TextBox"; a subclass has a different
                    // short name and falls to the default case.
                    string g = ctrl.GetType().ToString();
                    g = g.Substring(g.LastIndexOf(".") + 1);
                    switch (g)
                    {
                        // Text boxes become empty, check boxes unchecked and radio buttons
                        // unchecked; any exception ends the loop without a message.
                        case "TextBox":
                            TextBox tx = (TextBox)ctrl;
                            tx.Text = "";
                            break;
                        case "CheckBox":
                            CheckBox ch = (CheckBox)ctrl;
                            ch.Checked = false;
                            break;
                        case "FlowLayoutPanel":
                            foreach (Control oct in ctrl.Controls)
                            {
                                string gt = oct.GetType().ToString();
                                gt = gt.Substring(gt.LastIndexOf(".") + 1);
                                switch (gt)
                                {
                                    case "RadioButton":
                                        RadioButton rb = (RadioButton)oct;
                                        rb.Checked = false;
                                        break;
                                    default: break;
                                }
                            }
                            break;
                        default: break;
                    }
                }
            }
            catch
            {
            }
        }
        #endregion
        /// <summary>
        /// カテゴリ関連：連動
        /// </summary>
        /// <param name="sender">イベント送信オブジェ</param>
        /// <param name="e">イベント情報</param>
        private void comboBoxK1030_SelectedIndexChanged(object sender, EventArgs e)
        {
            // One handler serves the four category combo boxes, and the Tag tells the level: 1030,
            // then 1017, 1018 and 1019 from top to bottom.
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                // Reading Tag.ToString() assumes every combo box wired to this handler has a
                // non-null Tag.
                if (comboBox.Tag.ToString() == "1030")
                {
                    // 大単元
                    ComboBox cbLower = GetComboBox("1017");
                    // For a top-level choice "A" the tree path is "カテゴリ\A", and the children of
                    // that node fill the 1017 combo box.
                    string strUpperPath = @"カテゴリ\" + comboBox.Text;
                    string[] otherLevel = GetTreeItems(strUpperPath);
                    cbLower.Items.Clear();
                    // The lower list is replaced rather than merged, so only children of the
                    // current selection are offered.
                    cbLower.Items.AddRange(otherLevel);
                    // When the selected node has no children, the lower combo box text is cleared,
                    // since there is nothing valid to show.
                    if (otherLevel.Length == 0)
                    {
                        cbLower.Text = null;
                    }

                    // Every level below the one changed is cleared, so a lower choice from another
                    // branch cannot stay combined with a new upper choice.
                    comboBoxK1017.Text = null;
                    comboBoxK1018.Text = null;
                    comboBoxK1019.Text = null;
                    // The category code follows the deepest level chosen so far, so picking only a
                    // top-level node already gives its code.
                    textBoxCategoryCode.Text = GetCategoryCode(strUpperPath);
                }

                if (comboBox.Tag.ToString() == "1017")
                {
                    // 中単元
                    string strUpperPath = "カテゴリ\\";

                    ComboBox cbUpper1 = GetComboBox("1030");
                    // An upper level is added to the path only if its combo box has items, so
                    // empty levels are skipped.
                    if (cbUpper1.Items.Count > 0)
                    {
                        strUpperPath += cbUpper1.Text;
                    }
                    // With "A" chosen in 1030 and "B" selected here, the path becomes "カテゴリ\A\B",
                    // and B's children fill the 1018 combo box.
                    strUpperPath += ("\\" + comboBox.Text);

                    ComboBox cbLower = GetComboBox("1018");
                    string[] otherLevel = GetTreeItems(strUpperPath);
                    cbLower.Items.Clear();
                    cbLower.Items.AddRange(otherLevel);
                    if (otherLevel.Length == 0)
                    {
                        cbLower.Text = null;
                    }
                    comboBoxK1018.Text = null;
                    comboBoxK1019.Text = null;
                    textBoxCategoryCode.Text = GetCategoryCode(strUpperPath);
                }

                if (comboBox.Tag.ToString() == "1018")
                {
                    // 小単元
                    ComboBox cbLower = GetComboBox("1019");
                    // This is the only level that checks the looked-up combo box for null before
                    // using it; when it is missing, nothing is updated, not even the category
                    // code.
                    if (cbLower != null)
                    {
                        string strUpperPath = "カテゴリ\\";

                        ComboBox cbUpper1 = GetComboBox("1030");
                        if (cbUpper1.Items.Count > 0)
                        {
                            strUpperPath += cbUpper1.Text;
                        }

                        ComboBox cbUpper2 = GetComboBox("1017");
                        if (cbUpper2.Items.Count > 0)
                        {
                            strUpperPath += ("\\" + cbUpper2.Text);
                        }
                        // With "A", "B" above and "C" selected here, the path is "カテゴリ\A\B\C" and
                        // C's children fill the 1019 combo box.
                        strUpperPath += ("\\" + comboBox.Text);

                        string[] otherLevel = GetTreeItems(strUpperPath);
                        cbLower.Items.Clear();
                        cbLower.Items.AddRange(otherLevel);
                        if (otherLevel.Length == 0)
                        {
                            cbLower.Text = null;
                        }
                        comboBoxK1019.Text = null;
                        textBoxCategoryCode.Text = GetCategoryCode(strUpperPath);
                    }
                }
                // The lowest level fills no other list; it only builds the full four-level path,
                // for example "カテゴリ\A\B\C\D", and looks up its code.
                if (comboBox.Tag.ToString() == "1019")
                {
                    // 小単元
                    string strUpperPath = "カテゴリ\\";
                    ComboBox cbUpper1 = GetComboBox("1030");
                    if (cbUpper1.Items.Count > 0)
                    {
                        strUpperPath += cbUpper1.Text;
                    }
                    ComboBox cbUpper2 = GetComboBox("1017");
                    if (cbUpper2.Items.Count > 0)
                    {
                        strUpperPath += ("\\" + cbUpper2.Text);
                    }
                    ComboBox cbUpper3 = GetComboBox("1018");
                    if (cbUpper3.Items.Count > 0)
                    {
                        strUpperPath += ("\\" + cbUpper3.Text);
                    }
                    strUpperPath += ("\\" + comboBox.Text);

                    textBoxCategoryCode.Text = GetCategoryCode(strUpperPath);
                }
            }
        }

        private void label3_Click(object sender, EventArgs e)
        {
            Label label = sender as Label;
            // The clicked label's Tag picks the data control with the same Tag; a label without a
            // Tag throws here, outside the try block.
            string strTag = label.Tag.ToString();
            try
            {
                // Only direct children of panelDB are searched, and every matching text box or
                // combo box is toggled.
                foreach (Control ctrl in this.panelDB.Controls)
                {
                    string g = ctrl.GetType().ToString();
                    g = g.Substring(g.LastIndexOf(".") + 1);
                    switch (g)
                    {
                        case "TextBox":
                            TextBox textBox = (TextBox)ctrl;
                            string tagValue = textBox.Tag.ToString();
                            if (strTag == tagValue)
                            {
                                // Violet works as an on/off highlight: each click swaps it with
                                // white, and MarkUpdated later repaints these controls white or
                                // OrangeRed.
                                if (textBox.BackColor == Color.Violet)
                                {
                                    textBox.BackColor = Color.White;
                                }
                                else
                                {
                                    textBox.BackColor = Color.Violet;
                                }
                            }
                            break;
                        case "ComboBox":
                            ComboBox comboBox = (ComboBox)ctrl;
                            string tagValue1 = comboBox.Tag.ToString();
                            if (strTag == tagValue1)
                            {
                                if (comboBox.BackColor == Color.Violet)
                                {
                                    comboBox.BackColor = Color.White;
                                }
                                else
                                {
                                    comboBox.BackColor = Color.Violet;
                                }
                            }
                            break;
                        default: break; //何もしない
                    }
                }
            }
            catch
            {

            }
        }

        private void myLabels2_Click(object sender, EventArgs e)
        {
            Label label = sender as Label;
            // Same toggle as for panelDB, applied to the controls in flowLayoutPanel2, including
            // radio buttons one panel level down.
            string strTag = label.Tag.ToString();
            string strTag1 = "";
            try
            {
                // A control without a Tag throws, and the empty catch then ends the search with no
                // message, so controls after it are not toggled.
                foreach (Control ctrl in this.flowLayoutPanel2.Controls)
                {
                    string g = ctrl.GetType().ToString();
                    g = g.Substring(g.LastIndexOf(".") + 1);
                    switch (g)
                    {
                        case "TextBox":
                            TextBox textBox = (TextBox)ctrl;
                            strTag1 = textBox.Tag.ToString();
                            if (strTag == strTag1)
                            {
                                if (textBox.BackColor == Color.Violet)
                                {
                                    textBox.BackColor = Color.White;
                                }
                                else
                                {
                                    textBox.BackColor = Color.Violet;
                                }
                            }
                            break;
                        case "CheckBox":
                            CheckBox checkbox = (CheckBox)ctrl;
                            strTag1 = checkbox.Tag.ToString();
                            if (strTag == strTag1)
                            {
                                if (checkbox.BackColor == Color.Violet)
                                {
                                    checkbox.BackColor = Color.White;
                                }
                                else
                                {
                                    checkbox.BackColor = Color.Violet;
                                }
                            }
                            break;
                        case "FlowLayoutPanel":
                            //Headerの後にLayoutPanelのタグを取得できない場合のプログラム
                            foreach (Control octrl in ctrl.Controls)
                            {
                                string gt = octrl.GetType().ToString();
                                gt = gt.Substring(gt.LastIndexOf(".") + 1);
                                switch (gt)
                                {
                                    case "RadioButton":
                                        RadioButton rdbutton = (RadioButton)octrl;
                                        strTag1 = rdbutton.Tag.ToString();
                                        if (strTag == strTag1)
                                        {
                                            if (rdbutton.BackColor == Color.Violet)
                                            {
                                                rdbutton.BackColor = Color.White;
                                            }
                                            else
                                            {
                                                rdbutton.BackColor = Color.Violet;
                                            }
                                        }
                                        break;
                                    default: break; //何もしない
                                }
                            }
                            break;
                        default: break; //何もしない
                    }

                }
            }
            catch
            {
            }
        }

        #region プレビュー
        /// <summary>
        /// プレビュー
        /// </summary>
        /// <param name="sender">イベント送信オブジェ</param>
        /// <param name="e">イベント情報</param>
        private void buttonPreview_Click(object sender, EventArgs e)
        {
            // When no row is current but rows exist, the cell in column 1 of the first row is made
            // current so a preview is possible.
            if (dataGridView1.CurrentRow == null && dataGridView1.RowCount > 0)
            {
                this.dataGridView1.CurrentCell = this.dataGridView1[1, 0];
            }

            // The toggle also needs a selected row; if none is selected, clicking does nothing.
            if (dataGridView1.CurrentRow != null && dataGridView1.SelectedRows.Count > 0)
            {
                // The button caption holds the state: while it reads the image caption, a click
                // loads the image and hides the data panel, and the next click does the reverse.
                if (this.buttonPreview.Text == "問題画像表示")
                {
                    dataGridView1.Select();
                    int rowindex = dataGridView1.CurrentRow.Index;
                    // Column 1 of the current row holds the question id used to find the image
                    // file.
                    this.MondaiPreView(dataGridView1.Rows[rowindex].Cells[1].Value.ToString());
                    this.panelDB.Visible = false;
                    this.pictureBox1.Visible = true;
                    this.pictureBox1.BringToFront();
                    this.buttonPreview.Text = "問題データ表示";
                }
                else
                {
                    this.pictureBox1.Visible = false;
                    this.panelDB.Visible = true;
                    this.panelDB.BringToFront();
                    this.buttonPreview.Text = "問題画像表示";
                }
            }
        }

        /// <summary>
        /// プレビュー
        /// </summary>
        /// <param name="strQid">QID</param>
        private void MondaiPreView(string strQid)
        {
            // The old image is kept and disposed only after its replacement is set, so the picture
            // box never holds a disposed image.
            Image oldImage = this.pictureBox1.Image;
            try
            {
                //{教科}/question/5000/Math_5002-Que-0.png
                bool myflg = ClsDB.IsMyMondai(this.strKyokaID, strQid);
                string strRootFolder = ClsDB.GetPathName(this.strKyokaID, "question", myflg);
                // The subfolder is the id's third character followed by "000", for example an id
                // "XY3017" gives folder "3000" and file "XY3017-Que-0.png".
                string path = strQid.Substring(2, 1) + "000";
                strRootFolder = strRootFolder + "\\" + path;
                string strDownLoadFile = strRootFolder + "\\" + strQid + "-Que-0.png";
                // A timestamp down to ten-thousandths of a second keeps the temporary file name
                // apart from earlier previews.
                string filename = ClsDB.GetSettings("TempFolder") + "\\" + "Temp_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-ffff ") + ".png";
                // The image is loaded from a temporary copy, overwriting any file of the same
                // name, and never from the stored file itself.
                System.IO.File.Copy(strDownLoadFile, filename, true);
                using (Image image = Image.FromFile(filename))
                {
                    // Image.FromFile keeps the file locked until disposed, so the image is copied
                    // into a new Bitmap; this lets the using block release the file and the delete
                    // below succeed.
                    this.pictureBox1.Image = new Bitmap(image);
                }
                System.IO.File.Delete(filename);
            }
            catch
            {
                // Any failure, such as a missing file, bad image data or a settings problem, shows
                // the blank resource image instead of an error.
                this.pictureBox1.Image = Properties.Resources.blank;
            }
            oldImage?.Dispose();
        }
        #endregion
        #region GetCategoryCode
        /// <summary>
        /// GetCategoryCode
        /// </summary>
        /// <param name="strPath">strPath</param>
        /// <returns>strResult</returns>
        private string GetCategoryCode(string strPath)
        {
            // The category XML is read from the RootFolder setting plus the subject folder, for
            // example RootFolder\Math\question_category.xml when strKyokaID is "Math".
            string strRootFolder = ClsDB.GetSettings("RootFolder");
            string mondaiFolderPath = strRootFolder + "\\" + this.strKyokaID;
            string strXmlPath = mondaiFolderPath + "\\question_category.xml";
            ClsXml clsXml = new ClsXml(strXmlPath);
            // The path passed in starts with the same root element name given here as the second
            // argument.
            string strResult = clsXml.GetXmlTagID(strPath, "カテゴリ");
            return strResult;
        }
        #endregion
        #region DB更新
        /// <summary>
        /// DB更新
        /// </summary>
        /// <param name="sender">イベント送信オブジェ</param>
        /// <param name="e">イベント情報</param>
        private void buttonUpdate_Click(object sender, EventArgs e)
        {
            // These three are reset on every click, because MarkUpdated fills them only for fields
            // that differ from the loaded values.
            strNendo = null;
            strPage = null;
            dbUpdateArry = new Dictionary<string, string>();

            MarkUpdated();

            // Nothing differs from dbArry, so there is nothing to write and no confirmation is
            // asked.
            if (dbUpdateArry.Count == 0)
            {
                MessageBox.Show("データが変更されていません！");
                return;
            }

            // strNendo is set only when the 1004 text box changed; an unchanged year is not
            // checked again.
            if (strNendo != null)
            {
                try
                {
                    // Parsing as double accepts decimals; the range 2000 to 2100 is inclusive, so
                    // "1999" fails while "2100" passes, and a cleared box ("") fails parsing and
                    // gets the same message.
                    double nendo = Double.Parse(strNendo);
                    if (nendo < 2000
                        || nendo > 2100)
                    {
                        MessageBox.Show("年度が間違っています！");
                        this.textBoxK1004.Focus();
                        return;
                    }
                }
                catch
                {
                    MessageBox.Show("年度が間違っています！");
                    this.textBoxK1004.Focus();
                    return;
                }
            }
            // An empty page is allowed and skips the check; any other changed value must parse and
            // lie between 0 and 999 inclusive, so "1000" or "abc" is rejected.
            if (strPage != null && strPage != "")
            {
                try
                {
                    double page = Double.Parse(strPage);
                    if (page < 0
                        || page > 999)
                    {
                        MessageBox.Show("ページは３桁以内の数字で入力してください！");
                        this.textBoxK1007.Focus();
                        return;
                    }
                }
                catch
                {
                    MessageBox.Show("ページが間違っています！");
                    this.textBoxK1007.Focus();
                    return;
                }
            }
            // The fields listed are the ones MarkUpdated just painted OrangeRed.
            DialogResult dr = MessageBox.Show("選択された行データの赤く表示された項目が更新されます。更新しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr == DialogResult.Yes)
            {
                // This handler treats a return value of 0 from DBUpdate as success; any other
                // value shows the failure message.
                int result = this.DBUpdate(0);
                if (result == 0)
                {
                    MessageBox.Show("データベースを更新しました！");
                    // After a successful write the controls are reset with ClearControl.
                    ClearControl();
                }
                else
                {
                    MessageBox.Show("データベース書き込みに失敗しました！");
                }
            }
        }

        /// <summary>
        /// DB更新記録
        /// </summary>
        private void MarkUpdated()
        {
            // Remembers the tag of the last text box read so an unexpected error in the panelDB
            // scan can show which field it was on.
            string lastTag = "";
            try
            {
                // First pass: the fixed text boxes and combo boxes in panelDB, each compared with
                // the value stored in dbArry under its Tag.
                foreach (Control ctrl in this.panelDB.Controls)
                {
                    string g = ctrl.GetType().ToString();
                    g = g.Substring(g.LastIndexOf(".") + 1);
                    switch (g)
                    {
                        case "TextBox":
                            TextBox textBox = (TextBox)ctrl;
                            string tagValue = textBox.Tag.ToString();
                            lastTag = tagValue;
                            try
                            {
                                // A tag missing from dbArry throws here, and the catch around it
                                // skips only this control.
                                string strDBdata = this.dbArry[tagValue];
                                // Lavender text boxes are left out of change detection and keep
                                // their colour; of those, only "category_code" is recorded when it
                                // differs.
                                if (textBox.BackColor != Color.Lavender)
                                {
                                    if (strDBdata != textBox.Text)
                                    {
                                        // OrangeRed marks a changed field, as the confirmation
                                        // text in buttonUpdate_Click describes; unchanged fields
                                        // go back to white, which also removes any Violet
                                        // highlight.
                                        textBox.BackColor = Color.OrangeRed;

                                        // The year and page texts are kept so buttonUpdate_Click
                                        // can check their ranges before writing.
                                        if (tagValue == "1004")
                                        {
                                            this.strNendo = textBox.Text;
                                        }
                                        if (tagValue == "1007")
                                        {
                                            this.strPage = textBox.Text;
                                        }

                                        try
                                        {
                                            // Dictionary.Add throws on a duplicate key; the empty
                                            // catch keeps the first value when two controls share
                                            // a tag.
                                            this.dbUpdateArry.Add(tagValue, textBox.Text);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else
                                    {
                                        textBox.BackColor = Color.White;
                                    }
                                }
                                else
                                {
                                    // The category code box is filled from the category combo
                                    // boxes, so a changed code still has to be saved.
                                    if (strDBdata != textBox.Text && tagValue == "category_code")
                                    {
                                        try
                                        {
                                            this.dbUpdateArry.Add(tagValue, textBox.Text);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }


                            }
                            catch
                            {

                            }
                            break;
                        case "ComboBox":
                            ComboBox comboBox = (ComboBox)ctrl;
                            string tagValue1 = comboBox.Tag.ToString();
                            try
                            {
                                // Combo boxes are compared by their displayed text, so a typed
                                // value counts the same as a picked item.
                                string strDBdata1 = this.dbArry[tagValue1];
                                if (strDBdata1 != comboBox.Text)
                                {
                                    comboBox.BackColor = Color.OrangeRed;
                                    try
                                    {
                                        this.dbUpdateArry.Add(tagValue1, comboBox.Text);
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    comboBox.BackColor = Color.White;
                                }
                            }
                            catch
                            {

                            }
                            break;
                        default: break; //何もしない
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(lastTag + "--" + ex.Message);
            }
            try
            {
                // Second pass: the dynamic controls in flowLayoutPanel2; here the dbArry lookup is
                // not wrapped per control, so a missing tag ends the pass in the outer catch.
                foreach (Control ctrl in this.flowLayoutPanel2.Controls)
                {
                    string g = ctrl.GetType().ToString();
                    g = g.Substring(g.LastIndexOf(".") + 1);
                    string strTag = "";
                    string strDBdata = "";
                    string strText = "";
                    switch (g)
                    {
                        case "TextBox":
                            TextBox textBox = (TextBox)ctrl;
                            strTag = textBox.Tag.ToString();
                            strDBdata = this.dbArry[strTag];
                            if (strDBdata != textBox.Text)
                            {
                                textBox.BackColor = Color.OrangeRed;
                                try
                                {
                                    this.dbUpdateArry.Add(strTag, textBox.Text);
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                textBox.BackColor = Color.White;
                            }
                            break;
                        case "CheckBox":
                            CheckBox checkbox = (CheckBox)ctrl;
                            strTag = checkbox.Tag.ToString();
                            strDBdata = this.dbArry[strTag];
                            // An empty stored value means unchecked, so for example DB "" with the
                            // box unchecked counts as unchanged, while DB "" with the box checked
                            // records "1".
                            if (strDBdata == "")
                            {
                                strDBdata = "0";
                            }
                            // Check boxes are written as the strings "1" or "0", not as booleans.
                            if (checkbox.Checked)
                            {
                                strText = "1";
                            }
                            else
                            {
                                strText = "0";
                            }
                            if (strDBdata != strText)
                            {
                                checkbox.BackColor = Color.OrangeRed;
                                try
                                {
                                    this.dbUpdateArry.Add(strTag, strText);
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                checkbox.BackColor = Color.White;
                            }
                            break;
                        case "FlowLayoutPanel":
                            //Headerの後にLayoutPanelのタグを取得できない場合のプログラム
                            foreach (Control octrl in ctrl.Controls)
                            {
                                string gt = octrl.GetType().ToString();
                                gt = gt.Substring(gt.LastIndexOf(".") + 1);
                                switch (gt)
                                {
                                    case "RadioButton":
                                        RadioButton rdbutton = (RadioButton)octrl;
                                        strTag = rdbutton.Tag.ToString();
                                        strDBdata = this.dbArry[strTag];
                                        // Only the checked radio button of a group is compared,
                                        // and its Text is the stored value; unchecked buttons keep
                                        // whatever colour they had.
                                        if (rdbutton.Checked)
                                        {
                                            // For example, when the stored value is "A" and the
                                            // checked button's Text is "B", the tag is recorded
                                            // with "B" and that button turns OrangeRed.
                                            strText = rdbutton.Text;
                                            if (strDBdata != strText)
                                            {
                                                rdbutton.BackColor = Color.OrangeRed;
                                                try
                                                {
                                                    this.dbUpdateArry.Add(strTag, strText);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            else
                                            {
                                                rdbutton.BackColor = Color.White;
                                            }
                                        }
                                        break;
                                    default: break; //何もしない
                                }
                            }
                            break;
                        default: break; //何もしない
                    }

                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
