/*
 * Runs the question searches and fills the question detail controls. The two search buttons and
 * the tree click each build a SELECT over GridTbl, with K1002 only for subjects other than Math,
 * and bind the result to dataGridView1; the search buttons then show the first row. Filter values
 * go through AddSqlParam as numbered @p parameters, so each query's SQL text and parameter list
 * are built together. MondaiDisp loads one record into the fixed detail controls and records the
 * loaded values in dbArry, passing columns after K1030 to MakeAddItems. The grid's column layout
 * is saved to and restored from GridDisp.txt in the subject folder.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using CalriTix.MyClass;

namespace CalriTix.UserForms
{
    public partial class Form_QuestionMentenance : Form
    {
        #region イベントプロシージャ

        #region 検索ボタンのイベント処理

        private void buttonKensaku_Click_1(object sender, EventArgs e)
        {
            string strFilter = "";
            string strSQL,strTreeCode;
            int iMax = 0;
            List<SqlCeParameter> lstParam = new List<SqlCeParameter>();

            //ツリーの選択コード
            if (treeView_Categories.SelectedNode != null && treeView_Categories.SelectedNode.Tag != null)
            {
                strTreeCode = treeView_Categories.SelectedNode.Tag.ToString();
            }
            else
            {
                strTreeCode = "root";
            }

            // The control count is taken once; the loops below only read the panel's controls, so
            // the count stays valid.
            int iCtrl = flowLayoutPanel1.Controls.Count;

			// SQL文の取得
			if (strKyokaID == "Math")
			{
				// The Math list leaves out K1002, while the other list has it in fourth place, so
				// grid column positions differ by subject.
				strSQL = "SELECT id, title, K1022, K1016, K1030, K1017, K1018, K1019, my_flg, created, modified, K1021 FROM GridTbl ";
			}

			else
			{
				strSQL  = "SELECT id, title, K1022, K1002, K1016, K1030, K1017, K1018, K1019, my_flg, created, modified, K1021 FROM GridTbl ";
			}

            //カテゴリー
            if(strTreeCode == "root")
            {
                strSQL += " WHERE id > 10000 ";
            }
            else
            {
                // The tree code works as a prefix: every category_code that begins with it
                // matches.
                strSQL = strSQL + " WHERE category_code Like " + AddSqlParam(lstParam, strTreeCode + "%");
            }

            //収録/マイ区分
            # region 収録/マイ区分
            if (chekShuroku1.Checked)
            {
                // With both boxes checked, the two conditions are ORed; with neither checked, no
                // my_flg condition is added.
                strFilter = "my_flg = N'収録データ'";
            }
            if (chekShuroku2.Checked)
            {
                if (strFilter == "")
                {
                    strFilter = "my_flg = N'マイデータ' ";
                }
                else
                {
                    strFilter += "OR my_flg = N'マイデータ' ";
                }
            }
            #endregion

            if (strFilter != "")
                strSQL = strSQL + " AND (" + strFilter + ")";

            //問題
            # region 問題

            string strSashi = "";
            // myChekBoxSashi must already have been built by MakePropaty before this runs.
            iMax = myChekBoxSashi.Length;
            strFilter = "";
            for (int i = 0; i < iMax ; i++)
            {
                var myCheBox = myChekBoxSashi[i];

                if (myCheBox.Checked)
                {
                    if (strSashi != "")
                    {
                        // A booklet name matches anywhere inside K1005.
                        strSashi += " OR K1005 Like " + AddSqlParam(lstParam, "%" + myCheBox.Text + "%");
                    }
                    else
                    {
                        strSashi += "K1005 Like " + AddSqlParam(lstParam, "%" + myCheBox.Text + "%");
                    }
                }              
            }
            if (strSashi != "")
                strSQL = strSQL + " AND (" + strSashi + ")";
                                
            #endregion

            #region 学年
            strFilter = "";
            // Each grade matches K1006 by substring of the box caption, for example %1年%.
            if(chekGakunen1.Checked)
            {
                if (strFilter != "")
                {
                    strFilter = strFilter + " OR K1006 Like " + AddSqlParam(lstParam, "%" + chekGakunen1.Text + "%");
                }
                else
                {
                    strFilter = strFilter + "K1006 Like " + AddSqlParam(lstParam, "%" + chekGakunen1.Text + "%");
                }
            }
            if (chekGakunen2.Checked)
            {
                if (strFilter != "")
                {
                    strFilter = strFilter + " OR K1006 Like " + AddSqlParam(lstParam, "%" + chekGakunen2.Text + "%");
                }
                else
                {
                    strFilter = strFilter + "K1006 Like " + AddSqlParam(lstParam, "%" + chekGakunen2.Text + "%");
                }
            }
            if (chekGakunen3.Checked)
            {
                if (strFilter != "")
                {
                    strFilter = strFilter + " OR K1006 Like " + AddSqlParam(lstParam, "%" + chekGakunen3.Text + "%");
                }
                else
                {
                    strFilter = strFilter + "K1006 Like " + AddSqlParam(lstParam, "%" + chekGakunen3.Text + "%");
                }
            }
            if (strFilter != "")
                strSQL = strSQL + " AND (" + strFilter + ")";
            #endregion

            //4.大問番号
            #region 大問番号
            strFilter ="";
            for (int i = 0; i < iCtrl; i++)
            {
                if (flowLayoutPanel1.Controls[i].Tag != null)
                {
                    // The 1022 group is found by its panel's Tag. Each checked option must equal
                    // K1022 exactly rather than by LIKE.
                    if (flowLayoutPanel1.Controls[i].Tag.ToString() == "1022")
                    {
                        FlowLayoutPanel flw1022 = flowLayoutPanel1.Controls[i] as FlowLayoutPanel;
                        int iChildMax = flw1022.Controls.Count;
                        for (int iChild = 0; iChild < iChildMax; iChild++)
                        {
                            CheckBox chk = flw1022.Controls[iChild] as CheckBox;
                            if(chk.Checked)
                            {
                                if (strFilter != "")
                                {
                                    strFilter = strFilter + " OR K1022 = " + AddSqlParam(lstParam, chk.Text);
                                }
                                else
                                {
                                    strFilter = strFilter + "K1022 = " + AddSqlParam(lstParam, chk.Text);
                                }                                
                            }
                        }
                    }
                }
            }
            if (strFilter != "")
                strSQL = strSQL + " AND (" + strFilter + ")";

            #endregion

            #region ページ
            strFilter = "";
            for (int i = 0; i < iCtrl; i++)
            {
                if(flowLayoutPanel1.Controls[i].Tag != null)
                {
                    if (flowLayoutPanel1.Controls[i].Tag.ToString() == "1007")
                    {
                        TextBox myTextBox = flowLayoutPanel1.Controls[i] as TextBox;
                        if(myTextBox.Text.Length > 0)
                        {
                            string strKensaku = myTextBox.Text;
                            // A page must be one to three ASCII digits and is zero-padded to three
                            // so it compares as text with K1007: 7 becomes 007 and 12 becomes 012.
                            // Anything else shows a message, focuses the box and returns before
                            // any query runs.
                            if(System.Text.RegularExpressions.Regex.IsMatch(strKensaku, "^[0-9]{1,3}$"))
                            {
                                int iKensaku = int.Parse(strKensaku);
                                strFilter = strFilter + "K1007 = " + AddSqlParam(lstParam, iKensaku.ToString("000"));
                            }
                            else
                            {
                                MessageBox.Show("ページ番号を３桁以内の半角数字で入力してください！");
                                myTextBox.Focus();
                                return;
                            }             
                        }
                    }
                }
            }
            if (strFilter != "")
                strSQL = strSQL + " AND (" + strFilter + ")";
            #endregion

            //キーワード
            #region キーワード
            string[] strArray;
            strFilter = "";
            for (int i = 0; i < iCtrl; i++)
            {
                if(flowLayoutPanel1.Controls[i].Tag != null)
                {
                    if (flowLayoutPanel1.Controls[i].Tag.ToString() == "1021")
                    {
                        TextBox myTextBox = flowLayoutPanel1.Controls[i] as TextBox;
                        if (myTextBox.Text.Length > 0)
                        {
                            // Full-width space and full-width comma are first changed to their
                            // ASCII forms, so either width works as a separator.
                            string strKeyword = myTextBox.Text;


                            //スペース入力が可能
                            strKeyword = strKeyword.Replace("　", " ");
                            strKeyword = strKeyword.Replace("，", ",");
                            
                            // One keyword input can be all AND (spaces) or all OR (commas), so
                            // mixing both stops with a message.
                            if (strKeyword.Contains(" ") && strKeyword.Contains(","))
                            {
                                string strMsg = "キーワード検索には「スペース」と「カンマ」の両方を使用することができません！";
                                strMsg += "\n「スペース」か「カンマ」のどちらか１つにしてください！";
                                MessageBox.Show(strMsg);
                                myTextBox.Focus();
                                return;
                            }

                            //スペースがAnd検索
                            if (strKeyword.Contains(" "))
                            {
                                // Spaces mean every term must occur. Split keeps empty entries, so
                                // two spaces in a row add a term whose pattern %% matches any
                                // non-null K1021.
                                strArray = strKeyword.Split(' ');
                                foreach (string str in strArray)//文字列型の配列strarrayをforeach文で
                                {
                                    if (strFilter != "")
                                    {
                                        strFilter = strFilter + " AND K1021 Like " + AddSqlParam(lstParam, "%" + str + "%");
                                    }
                                    else
                                    {
                                        strFilter = strFilter + "K1021 Like " + AddSqlParam(lstParam, "%" + str + "%");
                                    }
                                }

                            }
                            else if (strKeyword.Contains(","))
                            {
                                // Commas mean any term may occur, and empty entries are dropped,
                                // so a trailing comma adds no condition.
                                strArray = strKeyword.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string str in strArray)//文字列型の配列strarrayをforeach文で
                                {
                                    if (strFilter != "")
                                    {
                                        strFilter = strFilter + " OR K1021 Like " + AddSqlParam(lstParam, "%" + str + "%");
                                    }
                                    else
                                    {
                                        strFilter = strFilter + "K1021 Like " + AddSqlParam(lstParam, "%" + str + "%");
                                    }
                                }
                            }
                            else
                            {
                                // Without a separator, the whole input is matched as one
                                // substring.
                                strFilter = strFilter + "K1021 Like " + AddSqlParam(lstParam, "%" + strKeyword + "%");
                            }                        

                        }
                    }
                }
            }
            if (strFilter != "")
                strSQL = strSQL + " AND (" + strFilter + ")";
            #endregion

            strSQL += " ORDER BY id";

            //Filterが空白じゃない時はSQLを作る
            string strConnectString = ClsDB.GetConnectStringKyoka(strKyokaID);

            DataSet objDataSet = new DataSet("GridData");
            SqlCeDataAdapter objDataAdapter = null;
            DataTable objDataTable = null;

            using (SqlCeConnection connection = new SqlCeConnection(strConnectString))
            {
                try
                {
                    connection.Open();
                    objDataAdapter = new SqlCeDataAdapter(strSQL, connection);
                    // Parameters are attached in the order AddSqlParam created them, which matches
                    // the @p names in the SQL text.
                    objDataAdapter.SelectCommand.Parameters.AddRange(lstParam.ToArray());
                    objDataAdapter.Fill(objDataSet, "Grid");
                    objDataTable = objDataSet.Tables["Grid"];

                }
                catch (SqlCeException ex)
                {
                    // On a database error the table stays null, and the grid is then bound to
                    // null.
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (connection != null)
                    {
                        connection.Close();
                    }
                }

                dataGridView1.DataSource = objDataTable;

                // Showing the first row is best effort. An empty or null result throws here, and
                // the empty catch swallows it, leaving the detail controls as AllClear left them.
                try
                {
                    AllClear();
                    MondaiDisp(dataGridView1.Rows[0].Cells[1].Value.ToString());
                }
                catch
                {                    
                }
            }
        }

        #endregion 検索ボタンのイベント処理

        #region キーワード検索14 タイトル検索

        /// <summary>
        /// Searches titles only, over rows with id above 10000, using the same space and comma
        /// rules as the keyword filter. The category tree and the check box groups play no part.
        /// </summary>
        private void button_Search_Click_1(object sender, EventArgs e)
        {
            //接続文字列　
            string strConnectString = ClsDB.GetConnectStringKyoka(strKyokaID);
            DataSet objDataSet = new DataSet("GridData");
            SqlCeDataAdapter objDataAdapter;
            DataTable objDataTable = null;
            List<SqlCeParameter> lstParam = new List<SqlCeParameter>();

            // Only a zero-length input is refused. A single space passes this test and splits into
            // two empty terms, which match every non-null title.
            if (textBox_TitleSearch.Text.Length == 0)
            {
                MessageBox.Show("検索文字列を入力してください！");
                textBox_TitleSearch.Focus();
                return;
            }


            string[] strArray;
            string strSQL;
            string strKeyword = textBox_TitleSearch.Text;

            //スペース入力が可能
            strKeyword = strKeyword.Replace("　", " ");
            // Full-width separators are normalized here just as in the keyword filter.
            strKeyword = strKeyword.Replace("，",",");


            if (strKeyword.Contains(" ") && strKeyword.Contains(","))
            {
                string strMsg = "タイトル検索には「スペース」と「カンマ」の両方を使用することができません！";
                strMsg += "\n「スペース」か「カンマ」のどちらか１つにしてください！";
                MessageBox.Show(strMsg);
                textBox_TitleSearch.Focus();
                return;
            }

            //Filterが空白じゃない時はSQLを作る

			// SQL文の取得
			if (strKyokaID == "Math")
			{
				strSQL = "SELECT id, title, K1022, K1016, K1030, K1017, K1018, K1019, my_flg, created, modified, K1021 FROM GridTbl ";
			}

			else
			{
				strSQL  = "SELECT id, title, K1022, K1002, K1016, K1030, K1017, K1018, K1019, my_flg, created, modified, K1021 FROM GridTbl ";
			}

            
            // This is the same base condition the category search uses when the root is selected.
            strSQL += " WHERE id > 10000 ";


            string strFilter = "";
            if (strKeyword.Contains(" "))
            {
                strArray = strKeyword.Split(' ');
                foreach (string str in strArray)//文字列型の配列strarrayをforeach文で
                {
                    if (strFilter != "")
                    {
                        strFilter = strFilter + " AND title Like " + AddSqlParam(lstParam, "%" + str + "%");
                    }
                    else
                    {
                        strFilter = strFilter + "title Like " + AddSqlParam(lstParam, "%" + str + "%");
                    }
                }
            }
            else if (strKeyword.Contains(","))
            {
                strArray = strKeyword.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string str in strArray)//文字列型の配列strarrayをforeach文で
                {
                    if (strFilter != "")
                    {
                        strFilter = strFilter + " OR title Like " + AddSqlParam(lstParam, "%" + str + "%");
                    }
                    else
                    {
                        strFilter = strFilter + "title Like " + AddSqlParam(lstParam, "%" + str + "%");
                    }
                }

            }
            else
            {
                strFilter = strFilter + "title Like " + AddSqlParam(lstParam, "%" + strKeyword + "%");
            }


            if (strFilter != "")
                strSQL = strSQL + " AND (" + strFilter + ")";

            strSQL += " ORDER BY id";

            using (SqlCeConnection connection = new SqlCeConnection(strConnectString))
            {
                try
                {
                    connection.Open();
                    objDataAdapter = new SqlCeDataAdapter(strSQL, connection);
                    objDataAdapter.SelectCommand.Parameters.AddRange(lstParam.ToArray());
                    objDataAdapter.Fill(objDataSet, "Grid");
                    objDataTable = objDataSet.Tables["Grid"];

                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (connection != null)
                    {
                        connection.Close();
                    }
                }

                dataGridView1.DataSource = objDataTable;

                try
                {
                    AllClear();
                    MondaiDisp(dataGridView1.Rows[0].Cells[1].Value.ToString());
                }
                catch
                {
                }
            }
        }

        #endregion

        /// <summary>
        /// SQLパラメータを追加し、パラメータ名を返す
        /// </summary>
        private string AddSqlParam(List<SqlCeParameter> lstParam, string strValue)
        {
            // Names are numbered by the list's current size, so the first call returns @p0 and the
            // next @p1. A list must serve only one command, so that each name stays paired with
            // its value.
            string strName = "@p" + lstParam.Count;
            lstParam.Add(new SqlCeParameter(strName, strValue));
            return strName;
        }

        #region テンプレートファイルのパス取得

        /// <summary>
        /// テンプレートファイルのパス取得
        /// </summary>
        private string GetTemplatePath(string strkyokaID)
        {
            string strTempStartPath = null;
            // 共通設定ファイルの取得
            string RootPass = ClsDB.GetSysavelRoot();

            // The path is composed as root\sysavel\subject\templates\問題テンプレート.docx, without
            // checking that the file exists.
            string dir = RootPass + "\\sysavel\\" + strkyokaID;
            //テンプレートパス
            strTempStartPath = dir + "\\templates\\問題テンプレート.docx";

            return strTempStartPath;
        }

        #endregion テンプレートファイルのパス取得

        /// <summary>
        ///指定の分野を設定するロジック　
        /// </summary>
        private void SetCategryPullDown(string strFullPath)
        {

            // 文字列変換
            string strPath = strFullPath.Replace("\\", "|");

            // 文字列分割
            string[] aryPath = strPath.Split('|');
            // The full tree path is split into levels, so カテゴリ\A\B\C gives カテゴリ, A, B, C. Level 0
            // is the root and is skipped, levels 1 to 4 select in combos 1030, 1017, 1018 and
            // 1019, and deeper levels are ignored.
            ComboBox cmbBox;

            //最初為することで、忌避をカットする
            for (int i = 1; i < aryPath.Length; i++)
            {
                // continue skips only a level whose combo was not found; the loop still goes on to
                // the deeper levels.
                switch (i)
                {
                    case 1:
                        //　分野
                        cmbBox = GetComboBox("1030");
                        if (cmbBox == null)
                        {
                            continue;
                        }
                        // FindString matches the first item that starts with the name, ignoring
                        // case, and returns -1 when nothing matches, which clears that combo's
                        // selection.
                        cmbBox.SelectedIndex = cmbBox.FindString(aryPath[i]);
                        break;

                    case 2:
                        //　単元名
                        cmbBox = GetComboBox("1017");
                        if (cmbBox == null)
                        {
                            continue;
                        }
                        cmbBox.SelectedIndex = cmbBox.FindString(aryPath[i]);
                        break;


                    case 3:
                        //　章名
                        cmbBox = GetComboBox("1018");
                        if (cmbBox == null)
                        {
                            continue;
                        }
                        cmbBox.SelectedIndex = cmbBox.FindString(aryPath[i]);
                        break;

                    case 4:
                        //　節名
                        cmbBox = GetComboBox("1019");
                        if (cmbBox == null)
                        {
                            continue;
                        }
                        cmbBox.SelectedIndex = cmbBox.FindString(aryPath[i]);
                        break;
                }

            }
        }

        #region グリッドの外観
        /// <summary>
        ///  グリッドの外観出力
        /// </summary>
        private void SetGridDisp()
        {
            // Each line is header|name|visible|displayIndex, as written by SaveGridDisp. The
            // header is ignored and the column is looked up by name, so every named column must
            // exist in the grid. A missing file leaves the layout unchanged.
            string RootPass = ClsDB.GetSysavelRoot();
            string dir = RootPass + "\\sysavel\\" + this.strKyokaID;
            string strFileName = dir + "\\GridDisp.txt";

            if (File.Exists(strFileName))
            {
                using (StreamReader reader = new StreamReader(strFileName))
                {
                    string strLine;
                    while ((strLine = reader.ReadLine()) != null)
                    {
                        string[] lstGrid;
                        lstGrid = strLine.Split('|');

                        // Only the exact text True makes a column visible; any other text hides
                        // it.
                        if (lstGrid[2] == "True")
                        {
                            dataGridView1.Columns[lstGrid[1]].Visible = true;
                        }
                        else
                        {
                            dataGridView1.Columns[lstGrid[1]].Visible = false;
                        }
                        dataGridView1.Columns[lstGrid[1]].DisplayIndex = int.Parse(lstGrid[3]);
                        
                    }
                }
            }
        }
        #endregion
        #region グリッドの外観保存

        private void SaveGridDisp()
        {
            // Overwrites GridDisp.txt with one line per column, in the format SetGridDisp reads.
            // Concatenating the bool writes True or False, which is what the reader compares.
            string RootPass = ClsDB.GetSysavelRoot();
            string dir = RootPass + "\\sysavel\\" + this.strKyokaID;
            string savePath = dir + "\\GridDisp.txt";

            // テキストファイルに書き込む
            using (StreamWriter writer = new StreamWriter(savePath))
            {
                string strLine;
                foreach (DataGridViewColumn column in dataGridView1.Columns)
                {
                    strLine = column.HeaderText + "|" + column.Name + "|" + column.Visible + "|" + column.DisplayIndex;
                    writer.WriteLine(strLine);

                }
                
            }
        }

        #endregion

        /// <summary>
        /// Every row change clears the detail controls. A question is shown and previewed only when
        /// cell 1 holds exactly six characters, and errors such as a null cell are swallowed.
        /// </summary>
        private void dataGridView1_RowEnter_1(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                //データの初期化
                AllClear();
                int rowIndex = e.RowIndex;
                if (dataGridView1.Rows[rowIndex].Cells[1].Value.ToString().Length == 6)
                {
                    //問題データ表示
                    MondaiDisp(dataGridView1.Rows[rowIndex].Cells[1].Value.ToString());

                    //問題データファイルをプレビューさせる
                    MondaiPreView(dataGridView1.Rows[rowIndex].Cells[1].Value.ToString());
                    
                }
           }
           catch { }
        }

        private void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // Clicking a header past column 6 scrolls that column to the left edge; failures
                // are ignored.
                if (e.ColumnIndex > 6)
                {
                    //ソート前で
                    this.dataGridView1.FirstDisplayedScrollingColumnIndex = e.ColumnIndex;
                }
            }
            catch { }
        }
        private void FontSizeChanges()
        {
            float oScaleX, oScaleY;
            Graphics g = this.CreateGraphics();
            oScaleX = g.DpiX;
            oScaleY = g.DpiY;
            g.Dispose();

            // Scales a 9-point base by 96 over the horizontal DPI, so 120 DPI gives 9 × 0.8 = 7.2.
            // At 96 DPI nothing is changed, and only the form's direct controls are passed to
            // FontSizeChange.
            float oFont = (9 * (96 / oScaleX));
            if (oScaleX != 96)
            {
                foreach (Control cX in this.Controls)
                {
                    MyClass.ClsWindowsSize.FontSizeChange(cX, oFont);
                }
            }
        }

        #region startProc_GridData

        //Clearボタン
        void button_Clear_Click(object sender, EventArgs e)
        {
            //クリア
            FlowLayoutPanel flw;
            // Clears the search panel: direct text boxes and combos, plus check boxes and radio
            // buttons one level down inside flow panels. An exception stops the clearing early,
            // but the grid reload below still runs.
            try
            {
                flw = this.flowLayoutPanel1;
                foreach (Control cX in flw.Controls)
                {
                    string strType = cX.GetType().ToString();
                    strType = strType.Substring(strType.LastIndexOf(".") + 1);
                    switch (strType)
                    {
                        case "TextBox":
                            TextBox myTextBox = (TextBox)cX;
                            myTextBox.Text = "";
                            break;
                        case "ComboBox":
                            ComboBox myComboBox = (ComboBox)cX;
                            myComboBox.SelectedIndex = -1;
                            break;
                        case "FlowLayoutPanel":
                            foreach (Control cChildX in cX.Controls)
                            {
                                string strChildType = cChildX.GetType().ToString();
                                strChildType = strChildType.Substring(strChildType.LastIndexOf(".") + 1);
                                switch (strChildType)
                                {
                                    case "CheckBox":
                                        CheckBox myCheckBox = (CheckBox)cChildX;
                                        myCheckBox.Checked = false;
                                        break;
                                    case "RadioButton":
                                        RadioButton myRadioButton = (RadioButton)cChildX;
                                        myRadioButton.Checked = false;
                                        break;
                                }
                            }

                            break;
                    }
                }
            }
            catch { };


            // Rebinds the grid to 収録データ rows only, then reapplies the saved column layout after
            // binding when QuestionGridSave is ON.
            DataTable objDataTable = GetGridData(strKyokaID);

            dataGridView1.DataSource = objDataTable;

            if (ClsDB.GetSettings("QuestionGridSave") == "ON")
            {
                SetGridDisp();
            }

        }
        #endregion startProc_GridData

        #region 分野ツリー

        /// <summary>
        /// 分野ツリー
        /// </summary>
        private void treeView_Categories_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A node with a Tag searches by that code. An untagged node is accepted only when its
            // text is カテゴリ, and then lists every 収録データ row; any other untagged node returns at
            // once.
            string strTreeCode ="";

            if (e.Node.Tag != null)
            {
                strTreeCode = e.Node.Tag.ToString();
            }
            if(strTreeCode.Length == 0)
            {
                if (e.Node.Text == "カテゴリ")
                    strTreeCode = "root";
                else
                    return;
            }


            // The combos are synced to the clicked path before the query runs, even if the query
            // then fails.
            SetCategryPullDown(e.Node.FullPath);


            //接続文字列　
            string strConnectString = ClsDB.GetConnectStringKyoka(strKyokaID);

            DataSet objDataSet = new DataSet("GridData");
            SqlCeDataAdapter objDataAdapter;
            DataTable objDataTable = null;
            List<SqlCeParameter> lstParam = new List<SqlCeParameter>();

            using (SqlCeConnection connection = new SqlCeConnection(strConnectString))
            {

                try
                {
                    connection.Open();

                    //Filterが空白じゃない時はSQLを作る
                    string strSQL;


					// SQL文の取得
					if (strKyokaID == "Math")
					{
						strSQL = "SELECT id, title, K1022, K1016, K1030, K1017, K1018, K1019, my_flg, created, modified, K1021 FROM GridTbl ";
					}

					else
					{
						strSQL  = "SELECT id, title, K1022, K1002, K1016, K1030, K1017, K1018, K1019, my_flg, created, modified, K1021 FROM GridTbl ";
					}


                    // Unlike the search button, this query always restricts to 収録データ, and it shows
                    // no row in the detail controls.
                    if (strTreeCode == "root")
                    {
                        strSQL += " WHERE my_flg = N'収録データ'";
                    }
                    else
                    {
                        strSQL = strSQL + " WHERE category_code Like " + AddSqlParam(lstParam, strTreeCode + "%");
                        strSQL += " AND my_flg = N'収録データ'";
                    }

                    strSQL += " ORDER BY id";

                    objDataAdapter = new SqlCeDataAdapter(strSQL, connection);
                    objDataAdapter.SelectCommand.Parameters.AddRange(lstParam.ToArray());
                    objDataAdapter.Fill(objDataSet, "Grid");
                    objDataTable = objDataSet.Tables["Grid"];

                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (connection != null)
                    {
                        connection.Close();
                    }

                }
                dataGridView1.DataSource = objDataTable;
            }
        }

        #endregion

        #region 問題データの表示

        /// <summary>
        /// 指定の問題の情報コントロールへの表示
        /// </summary>
        /// <param name="strMondaiID"></param>
        private void MondaiDisp(string strMondaiID)
        {
            string strFullPath;
          
            #region 表示

            // dbArry is replaced on every call and collects this question's loaded values keyed by
            // item id. Each Add sits in a try/catch because Dictionary.Add throws on a duplicate
            // key, so the first value stored for a key is kept.
            dbArry = new Dictionary<string, string>();
            
            DataTable objDataTable = ClsDB.GetDataSetGrid(this.strKyokaID,strMondaiID);

            // A missing or empty record clears the controls and returns with dbArry left empty.
            if(objDataTable == null || objDataTable.Rows.Count == 0)
            {
                AllClear();
                return;
            }

            try
            {
                dbArry.Add("ID", strMondaiID);
            }
            catch { }

            textBoxK1001.Text = objDataTable.Rows[0]["K1001"].ToString();

            string[] lstCombo;
            string strComboValue = objDataTable.Rows[0]["K1003"].ToString();
            try
            {
                dbArry.Add("1003", strComboValue);
            }
            catch { }
            // When GetDropDownItems returns null, the combo's items are left as they were. An
            // empty stored value clears the selection in every case, and otherwise FindString
            // selects the first item starting with the value, or none.
            lstCombo = GetDropDownItems("1003");
            if (lstCombo != null)
            {
                comboBoxK1003.Items.Clear();
                comboBoxK1003.Items.AddRange(lstCombo);
                comboBoxK1003.SelectedIndex = comboBoxK1003.FindString(strComboValue);
            }
            if (strComboValue == "")
                comboBoxK1003.SelectedIndex = -1;

            textBoxK1004.Text = objDataTable.Rows[0]["K1004"].ToString();
            try
            {
                dbArry.Add("1004", textBoxK1004.Text);
            }
            catch { }

            strComboValue = objDataTable.Rows[0]["K1005"].ToString();
            try
            {
                dbArry.Add("1005", strComboValue);
            }
            catch { }

            lstCombo = GetDropDownItems("1005");
            if (lstCombo != null)
            {
                comboBoxK1005.Items.Clear();
                comboBoxK1005.Items.AddRange(lstCombo);
                comboBoxK1005.SelectedIndex = comboBoxK1005.FindString(strComboValue);
            }
            if (strComboValue == "")
                comboBoxK1005.SelectedIndex = -1;


            strComboValue = objDataTable.Rows[0]["K1006"].ToString();
            try
            {
                dbArry.Add("1006", strComboValue);
            }
            catch { }

            lstCombo = GetDropDownItems("1006");
            if (lstCombo != null)
            {
                comboBoxK1006.Items.Clear();
                comboBoxK1006.Items.AddRange(lstCombo);
                comboBoxK1006.SelectedIndex = comboBoxK1006.FindString(strComboValue);
            }
            if (strComboValue == "")
                comboBoxK1006.SelectedIndex = -1;


            
            textBoxK1007.Text = objDataTable.Rows[0]["K1007"].ToString();
            try
            {
                dbArry.Add("1007", textBoxK1007.Text);
            }
            catch { }


            textBoxK1008.Text = objDataTable.Rows[0]["K1008"].ToString();
            try
            {
                dbArry.Add("1008", textBoxK1008.Text);
            }
            catch { }

            textBoxK1010.Text = objDataTable.Rows[0]["K1010"].ToString();
            try
            {
                dbArry.Add("1010", textBoxK1010.Text);
            }
            catch { }

            strComboValue = objDataTable.Rows[0]["K1011"].ToString();
            try
            {
                dbArry.Add("1011", strComboValue);
            }
            catch { }

            lstCombo = GetDropDownItems("1011");
            if (lstCombo != null)
            {
                comboBoxK1011.Items.Clear();
                comboBoxK1011.Items.AddRange(lstCombo);
                comboBoxK1011.SelectedIndex = comboBoxK1011.FindString(strComboValue);
            }
            if (strComboValue == "")
                comboBoxK1011.SelectedIndex = -1;

           
            textBoxMyflg.Text = objDataTable.Rows[0]["My_flg"].ToString();
            try
            {
                dbArry.Add("My_flg", textBoxMyflg.Text);
            }
            catch { }

            textBoxCategoryCode.Text = objDataTable.Rows[0]["category_code"].ToString();
            try
            {
                dbArry.Add("category_code", textBoxCategoryCode.Text);
            }
            catch { }

            textBoxFilename.Text = objDataTable.Rows[0]["filename"].ToString();
            try
            {
                dbArry.Add("filename", textBoxFilename.Text);
            }
            catch { }


            textBoxTitle.Text = objDataTable.Rows[0]["title"].ToString();
            try
            {
                dbArry.Add("title", textBoxTitle.Text);
            }
            catch { }

            textBoxK1021.Text = objDataTable.Rows[0]["K1021"].ToString();
            try
            {
                dbArry.Add("1021", textBoxK1021.Text);
            }
            catch { }


			// 算数科（数学科）のみ画面に表示する
			if (strKyokaID == "Math")
			{
				// K1016 is shown and recorded only for Math; other subjects hide it, blank it, and
				// add no key 1016 to dbArry.
				labelK1016.Visible = true;
				textBoxK1016.Visible = true;
				textBoxK1016.Text = objDataTable.Rows[0]["K1016"].ToString();
				try
				{
					dbArry.Add("1016", textBoxK1016.Text);
				}
				catch { }
			}

			else
			{
				labelK1016.Visible = false;
				textBoxK1016.Visible = false;
				textBoxK1016.Text = null;
			}

			// 表示項目名
			if (strKyokaID == "Math")
			{
				// Math labels three levels under the field and shows 1019; other subjects relabel
				// 1017 and 1018 and hide the 1019 label and combo.
				labelK1017.Text = "章名";
				labelK1018.Text = "節名";
				labelK1019.Text = "項名";
				labelK1019.Visible = true;
				comboBoxK1019.Visible = true;
			}
			else
			{
				labelK1017.Text = "単元名";
				labelK1018.Text = "章名";
				labelK1019.Visible = false;
				comboBoxK1019.Visible = false;
			}

			
			// 分野タブをセットする
			string[] lstCategry = this.GetTreeItems("カテゴリ");
            

            // The field combo is always refilled from the root's children. It must be set before
            // the lower levels, because their paths are built from comboBoxK1030.Text.
            strComboValue = objDataTable.Rows[0]["K1030"].ToString();
            try
            {
                dbArry.Add("1030", strComboValue);
            }
            catch { }

            comboBoxK1030.Items.Clear();
            comboBoxK1030.Items.AddRange(lstCategry);
            comboBoxK1030.SelectedIndex = comboBoxK1030.FindString(strComboValue);
            if (strComboValue == "")
                comboBoxK1030.SelectedIndex = -1;


			// 分野ツリーが変更されたら
            strComboValue = objDataTable.Rows[0]["K1017"].ToString();
            try
            {
                dbArry.Add("1017", strComboValue);
            }
            catch { }

			// Each lower level is filled only when the record has a value for it; otherwise its
			// items and text are cleared. For example, K1030 = A and K1017 = B fill 1018 from
			// カテゴリ\A\B.
			if (strComboValue.Length > 0)
			{
				strFullPath = "カテゴリ\\" + comboBoxK1030.Text;
				lstCategry = this.GetTreeItems(strFullPath);
				this.comboBoxK1017.Items.Clear();
				this.comboBoxK1017.Items.AddRange(lstCategry);
                comboBoxK1017.SelectedIndex = comboBoxK1017.FindString(strComboValue);

            }
			else
			{
				this.comboBoxK1017.Items.Clear();
				this.comboBoxK1017.Text = null;
			}



			// 分野ツリーが変更されたら
            strComboValue = objDataTable.Rows[0]["K1018"].ToString();
            try
            {
                dbArry.Add("1018", strComboValue);
            }
            catch { }

			if (strComboValue.Length > 0)
			{
				strFullPath = "カテゴリ\\" + this.comboBoxK1030.Text + "\\" + this.comboBoxK1017.Text;
				lstCategry = this.GetTreeItems(strFullPath);
				this.comboBoxK1018.Items.Clear();
				this.comboBoxK1018.Items.AddRange(lstCategry);
                comboBoxK1018.SelectedIndex = comboBoxK1018.FindString(strComboValue);
                
            }
			else
			{
				this.comboBoxK1018.Items.Clear();
				this.comboBoxK1018.Text = null;
			}

			// 分野ツリーが変更されたら
            strComboValue = objDataTable.Rows[0]["K1019"].ToString();
            try
            {
                dbArry.Add("1019", strComboValue);
            }
            catch { }

			if (strComboValue.Length > 0)
			{
				strFullPath = "カテゴリ\\" + this.comboBoxK1030.Text + "\\" + this.comboBoxK1017.Text + "\\" + this.comboBoxK1018.Text;
				lstCategry = this.GetTreeItems(strFullPath);
				this.comboBoxK1019.Items.Clear();
				this.comboBoxK1019.Items.AddRange(lstCategry);

                comboBoxK1019.SelectedIndex = comboBoxK1019.FindString(strComboValue);
            }
			else
			{
				this.comboBoxK1019.Items.Clear();
				this.comboBoxK1019.Text = null;
			}

			// 理科のみ画面に表示する
			if (strKyokaID == "Science")
			{
				// K1002 is shown and recorded only for Science.
				this.labelK1002.Visible = true;
				this.comboBoxK1002.Visible = true;

				string strK1002 = objDataTable.Rows[0]["K1002"].ToString();
                try
                {
                    dbArry.Add("1002", strK1002);
                }
                catch { }

                lstCombo = GetDropDownItems("1002");
                if (lstCombo != null)
                {
                    comboBoxK1002.Items.Clear();
                    comboBoxK1002.Items.AddRange(lstCombo);
                    comboBoxK1002.SelectedIndex = comboBoxK1002.FindString(strK1002);
                }
			}

			else
			{
				this.labelK1002.Visible = false;
				this.comboBoxK1002.Visible = false;
			}

			string strK1022= objDataTable.Rows[0]["K1022"].ToString();
            try
            {
                dbArry.Add("1022", strK1022);
            }
            catch { }

            lstCombo = GetDropDownItems("1022");
            if (lstCombo != null)
            {
                comboBoxK1022.Items.Clear();
                comboBoxK1022.Items.AddRange(lstCombo);
                comboBoxK1022.SelectedIndex = comboBoxK1022.FindString(strK1022);
            }

            this.textBoxK1012.Text = objDataTable.Rows[0]["K1012"].ToString();
            try
            {
                dbArry.Add("1012", textBoxK1012.Text);
            }
            catch { }

            textBoxK1025.Text = objDataTable.Rows[0]["K1025"].ToString();
            try
            {
                dbArry.Add("1025", textBoxK1025.Text);
            }
            catch { }

            textBoxK1026.Text = objDataTable.Rows[0]["K1026"].ToString();
            try
            {
                dbArry.Add("1026", textBoxK1026.Text);
            }
            catch { }

            textBoxK1027.Text = objDataTable.Rows[0]["K1027"].ToString();
            try
            {
                dbArry.Add("1027", textBoxK1027.Text);
            }
            catch { }

            textBoxK1028.Text = objDataTable.Rows[0]["K1028"].ToString();
            try
            {
                dbArry.Add("1028", textBoxK1028.Text);
            }
            catch { }

            //*
            //****付加項目*****
            //*  K1030以後のフィールドが自由欄コントロール

            DataColumn col;
            //フィールド数
            int iFieldMax = objDataTable.Columns.Count;
            //K1030があるフィールド


            int iFieldK1030Bef = 0;
            // Finds the position just after the K1030 column. With K1030 at index 20, columns 21
            // onward are extra items; without a K1030 column the start stays 0 and every column is
            // passed on.
            for (int i = 0; i < (iFieldMax); i++)
            {
                col = objDataTable.Columns[i];
                if(col.ColumnName == "K1030")
                {
                    iFieldK1030Bef = i + 1;
                }
            }

            // Each extra column's value from the single loaded row goes to MakeAddItems by column
            // name.
            for (int i = iFieldK1030Bef; i < (iFieldMax); i++)
            {
                col = objDataTable.Columns[i];

                string strKoumoku = col.ColumnName;
                string strValue = objDataTable.Rows[0][i].ToString();

                MakeAddItems(strKoumoku,strValue);

            }
 
            //**** 表示終了 *****/

            #endregion　表示終了

        }

        /// <summary>
        /// Copies one extra column value into the flowLayoutPanel2 control whose Tag equals the
        /// column name without its first letter, so K1031 targets Tag 1031. Text boxes take the
        /// value, check boxes are checked only for 1, and in radio groups the button whose caption
        /// equals the value is checked. A control with no Tag throws, and the outer catch ends the
        /// scan for this column.
        /// </summary>
        private void MakeAddItems(string strKoumoku, string strValue)
        {
            string strItemID = strKoumoku.Substring(1);
            try
            {
                string strTag;

                foreach (Control cX in this.flowLayoutPanel2.Controls)
                {
                    string strType = cX.GetType().ToString();
                    strType = strType.Substring(strType.LastIndexOf(".") + 1);
                    switch (strType)
                    {
                        case "TextBox":
                            TextBox myTextBox = (TextBox)cX;
                            strTag = myTextBox.Tag.ToString();
                            if (strItemID == strTag)
                            {
                                myTextBox.Text = strValue;
                                try
                                {
                                    dbArry.Add(strItemID, strValue);
                                }
                                catch { }
                            }
                            break;
                        case "CheckBox":
                            CheckBox myCheckBox = (CheckBox)cX;
                            strTag = myCheckBox.Tag.ToString();
                            if (strItemID == strTag)
                            {
                                if (strValue == "1")
                                {
                                    myCheckBox.Checked = true;
                                }
                                else
                                {
                                    myCheckBox.Checked = false;
                                    // Any value other than 1 is recorded as 0, so dbArry holds
                                    // only 0 or 1 for check box items.
                                    strValue = "0";
                                }

                                try
                                {
                                    dbArry.Add(strItemID, strValue);
                                }
                                catch { }
                            }
                            break;
                        case "FlowLayoutPanel":
                            foreach (Control cChildX in cX.Controls)
                            {
                                string strChildType = cChildX.GetType().ToString();
                                strChildType = strChildType.Substring(strChildType.LastIndexOf(".") + 1);
                                switch (strChildType)
                                {
                                    case "RadioButton":
                                        RadioButton myRadioButton = (RadioButton)cChildX;
                                        strTag = myRadioButton.Tag.ToString();
                                        string strText = myRadioButton.Text;
                                        if (strItemID == strTag && strValue == strText)
                                        {
                                            myRadioButton.Checked = true;
                                        }

                                        // This Add runs for each radio button visited; duplicates
                                        // fall into the catch, so one entry per key remains.
                                        try
                                        {
                                            dbArry.Add(strItemID, strValue);
                                        }
                                        catch { }
                                        break;
                                }
                            }

                            break;
                    }
                }
            }
            catch { };
        }
        #endregion


        #endregion endregion イベントプロシージャ
    }
}
