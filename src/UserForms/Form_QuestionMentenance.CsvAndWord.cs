/*
 * Exports and imports question records for the maintenance form, and rebuilds a Word document from
 * a question's stored XML parts. Export goes through MakeCsv, which writes one CSV row per
 * recorded question. It converts stored attribute values through the PropertyConv table and turns
 * the number label into short codes with GetKigou, GetKigou2 and GetRyoiki, while CopyData copies
 * the matching files beside the CSV. Import starts in buttonCsvIn_Click, which reads a CSV in the
 * same column layout and passes each row to DatabaseKosin; that method writes the questions row,
 * category tag, property values and grid row, then replaces the stored files through CopyFiles.
 * The form field strKyokaID picks the subject for MakeCsv, CopyData and MakeWord and is reassigned for
 * each import row, while g_strTag carries the tag found by SearchNode back to ExcelQuestionSave.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Data.SqlServerCe;
using Microsoft.VisualBasic.FileIO;
using CalriTix.MyClass;
using Word = Microsoft.Office.Interop.Word;

namespace CalriTix.UserForms
{
    public partial class Form_QuestionMentenance : Form
    {
        /// <summary>
        /// CSVファイルを作成
        /// </summary>
        private int MakeCsv(System.IO.StreamWriter sw, string strQid, string strPath)
        {
            // rtnValue is never changed, so MakeCsv returns 0 whether the row was written or
            // skipped.
            int rtnValue = 0;
            System.Data.DataTable dt = null;
            string strOut = "";
            string strValue = "";
            string strRet = null;

            // 一覧データ取得
            dt = ClsDB.GetDataSetGrid(strKyokaID, strQid);
            // GetDataSetGrid is read with the form field strKyokaID as the subject, and only the first
            // row of the result is used. A null table ends the method before anything is written,
            // so no partial row reaches the stream.
            if (dt == null)
                return rtnValue;

            // 収録データのみ出力
            if (dt.Rows[0]["my_flg"].ToString() != "収録データ")
                return rtnValue;

            // Rows whose my_flg is anything other than 収録データ were already skipped, so only
            // recorded questions reach the file. Column 0 is the subject letter the importer reads
            // back: Math becomes M, and every other value of strKyokaID becomes S.
            if (strKyokaID == "Math")
                strOut = @"M" + @",";
            else
                strOut = @"S" + @",";

            // 問題ＩＤ出力
            sw.Write(strOut);

            // 旧問題ＩＤ出力
            if (strKyokaID == "Science")
                strOut = dt.Rows[0]["K1002"].ToString() + @",";
            else
                strOut = @"" + @",";
            // Column 1 holds K1002 only for Science. Math rows leave it empty but still write the
            // separator, so later columns keep their positions.
            sw.Write(strOut);

            // 学校種
            strValue = dt.Rows[0]["K1003"].ToString();
            // With sw 1, ConvertItemValue returns the converted value from PropertyConv, or an
            // empty string when no conversion row matches. An unknown value therefore leaves the
            // column blank instead of copying the raw value.
            strRet = ConvertItemValue("学校種", strValue, 1);
            strOut = strRet + @",";
            sw.Write(strOut);

            // 学年  
            strValue = dt.Rows[0]["K1004"].ToString();
            // The grade is written raw, without quotes or conversion. The page number, K1010,
            // K1011, file name and dates are written the same way; the title is quoted.
            strOut = strValue + @",";
            sw.Write(strOut);

            // 収録冊子（分類）
            strValue = dt.Rows[0]["K1005"].ToString();
            // Both booklet columns, 4 and 5, go through the same PropertyConv lookup, each under
            // its own classification key.
            strRet = ConvertItemValue("収録冊子（分類）", strValue, 1);
            strOut = strRet + @",";
            sw.Write(strOut);

            // 収録冊子（名称）
            strValue = dt.Rows[0]["K1006"].ToString();
            strRet = ConvertItemValue("収録冊子（名称）", strValue, 1);
            strOut = strRet + @",";
            sw.Write(strOut);

            // ページ番号  
            strValue = dt.Rows[0]["K1007"].ToString();
            strOut = strValue + @",";
            sw.Write(strOut);

            // 番号  
            strValue = dt.Rows[0]["K1008"].ToString();
            // The number label becomes two columns. For a label GetKigou knows, both columns hold
            // the same code; 問 gives "To,To,". Otherwise GetKigou2 builds a longer code whose
            // first two characters form the first column, so 小テスト3 gives "St3" and the output
            // "St,St3,"; an empty or unknown label gives ",,".
            strRet = GetKigou(strValue);
            // "Errer" is the exact text GetKigou returns for any label it does not list, so this
            // comparison depends on that spelling.
            if (strRet == "Errer")
            {
                strRet = GetKigou2(strValue);
                strOut = strRet.Substring(0, Math.Min(2, strRet.Length)) + "," + strRet + @",";
            }
            else
            {
                strOut = strRet + "," + strRet + @",";
            }
            sw.Write(strOut);

            // 版権  
            strValue = dt.Rows[0]["K1010"].ToString();
            strOut = strValue + @",";
            sw.Write(strOut);

            // 加工処理  
            strValue = dt.Rows[0]["K1011"].ToString();
            strOut = strValue + @",";
            sw.Write(strOut);

            // 版権者  
            strValue = dt.Rows[0]["K1012"].ToString();
            // Column 11 is converted under the 著作権 classification key, not under the column's own
            // heading.
            strRet = ConvertItemValue("著作権", strValue, 1);
            strOut = strRet + @",";
            sw.Write(strOut);

            // ファイル名  
            strValue = dt.Rows[0]["filename"].ToString();
            // The file name goes to column 12 and the title to column 13. The importer reads them
            // back from those positions as fields[12] and fields[13].
            strOut = strValue + @",";
            sw.Write(strOut);
            
            // 問題文 
            strValue = dt.Rows[0]["title"].ToString();
            strOut = '"' + strValue.Replace("\"", "\"\"") + '"' + ',';
            sw.Write(strOut);

            // 章・節
            strValue = dt.Rows[0]["K1030"].ToString();
            // The chapter path joins K1030 with K1017, K1018 and K1019 using a full-width ＞, skips
            // empty parts and is quoted as one field. For example, K1030 "A" and K1017 "B" with
            // the other two empty give "A＞B". On import this column, fields[14], is matched
            // against question_category.xml in GetCategoryTag.
            strOut = '"' + strValue;
            strValue = dt.Rows[0]["K1017"].ToString();
            if (strValue != "")
                strOut = strOut + "＞" + strValue;
            strValue = dt.Rows[0]["K1018"].ToString();
            if (strValue != "")
                strOut = strOut + "＞" + strValue;
            strValue = dt.Rows[0]["K1019"].ToString();
            if (strValue != "")
                strOut = strOut + "＞" + strValue;
            strOut = strOut + '"' + ',';
            sw.Write(strOut);
  
            // 解答欄サイズ   
            strValue = dt.Rows[0]["K1016"].ToString();
            // The answer-size and hint-image columns are wrapped in double quotes, so the
            // quote-aware parser on import keeps any comma inside them within one field.
            strOut = '"' + strValue + '"' + ',';
            sw.Write(strOut);

            // ヒント画像名
            strValue = dt.Rows[0]["K1021"].ToString();
            strOut = '"' + strValue + '"' + ',';
            sw.Write(strOut);

            // 難易度
            strValue = dt.Rows[0]["K1022"].ToString();
            // Difficulty, column 17, is the last column converted through PropertyConv.
            strRet = ConvertItemValue("難易度", strValue, 1);
            strOut = strRet + @",";
            sw.Write(strOut);

            // 登録日
            strValue = dt.Rows[0]["created"].ToString();
            // The created and modified values are written as ToString() text in columns 18 and 19.
            // The import path never reads these columns back and stamps DateTime.Now instead.
            strOut = strValue + @",";
            sw.Write(strOut);

            // 更新日
            strValue = dt.Rows[0]["modified"].ToString();
            strOut = strValue + @",";
            sw.Write(strOut);

            // プロパティ
            strValue = dt.Rows[0]["K1025"].ToString();
            // The four property values K1025 to K1028 fill columns 20 to 23, each quoted.
            strOut = '"' + strValue + '"' + ',';
            sw.Write(strOut);
            strValue = dt.Rows[0]["K1026"].ToString();
            strOut = '"' + strValue + '"' + ',';
            sw.Write(strOut);
            strValue = dt.Rows[0]["K1027"].ToString();
            strOut = '"' + strValue + '"' + ',';
            sw.Write(strOut);
            strValue = dt.Rows[0]["K1028"].ToString();
            strOut = '"' + strValue + '"' + ',';
            sw.Write(strOut);

            // 問題ＩＤ
            strValue = dt.Rows[0]["id"].ToString();
            // The stored question id closes the row as column 24 through WriteLine, so each
            // written row is exactly one line. On import this column becomes the import ID,
            // fields[24], that CopyFiles uses to find the files.
            strOut = '"' + strValue + '"';
            sw.WriteLine(strOut);

            return (rtnValue);
        }

        /// <summary>
        /// 問題のＩＤを取得（数学用
        /// </summary>
        private string GetKigou(string strMondaishu)
        {
            // Maps a fixed set of Math label texts to two-letter codes by exact match. Any other
            // text, including one that differs only in spacing, returns "Errer", and MakeCsv then
            // falls back to GetKigou2. Both 学年末テスト and 学年末総合問題 map to Ga, so that code does not
            // lead back to a single label.
            string rtn_str = "";

            switch (strMondaishu)
            {
                case "問":
                    rtn_str = @"To";
                    break;
                case "練習問題":
                    rtn_str = @"Re";
                    break;
                case "基本の確かめ":
                    rtn_str = @"Ki";
                    break;
                case "章末問題":
                    rtn_str = @"Sm";
                    break;
                case "くり返し練習":
                    rtn_str = @"Ku";
                    break;
                case "算数から数学へ":
                    rtn_str = @"Sa";
                    break;
                case "力をつけよう":
                    rtn_str = @"Ct";
                    break;
                case "力だめし":
                    rtn_str = @"Cd";
                    break;
                case "学年末テスト":
                    rtn_str = @"Ga";
                    break;
                case "基本のチェック<用語のチェック>":
                    rtn_str = @"Yo";
                    break;
                case "基本のチェック<理解度チェック>":
                    rtn_str = @"Ri";
                    break;
                case "学年末総合問題":
                    rtn_str = @"Ga";
                    break;
                default:
                    rtn_str = @"Errer";
                    break;

            }

            return (rtn_str);
        }

        private string GetKigou2(string strMondaishu)
        {
            // Builds a code from labels that carry a number or an area name. The first matching
            // keyword is removed and a prefix is put in front of the remaining text. Returns an
            // empty string when no keyword is found.
            string rtn_str = "";
            string strmondai = "";
            string strRyoiki = "";
            string strNum = "";
            // chDigits holds both ASCII and full-width digits, so the split below finds the first
            // digit in either form.
            char[] chDigits = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '０', '１', '２', '３', '４', '５', '６', '７', '８', '９' };

            // The tests run in this order and the first hit wins. 章末評価問題 must be tested before
            // 末評価問題 because the second text is contained in the first.
            if (strMondaishu.Contains("小テスト"))
            {
                strmondai = strMondaishu.Replace("小テスト", "");
                // Whatever surrounds the keyword is kept. For example, 小テスト3 gives St3 and
                // 1学期中間テスト gives Ty1.
                rtn_str = "St" + strmondai;
            }
            else if (strMondaishu.Contains("学期中間テスト"))
            {
                strmondai = strMondaishu.Replace("学期中間テスト", "");
                rtn_str = "Ty" + strmondai;
            }
            else if (strMondaishu.Contains("学期期末テスト"))
            {
                strmondai = strMondaishu.Replace("学期期末テスト", "");
                rtn_str = "Kt" + strmondai;
            }
            else if (strMondaishu.Contains("単元末問題<力だめし>"))
            {
                strmondai = strMondaishu.Replace("単元末問題<力だめし>", "");
                rtn_str = "Ch" + strmondai;
            }
            else if (strMondaishu.Contains("章末評価問題"))
            {
                strmondai = strMondaishu.Replace("章末評価問題", "");
                // The text after the keyword is split at its first digit: from that digit on is
                // the number, and the rest is the area name. For 章末評価問題生命2 the remainder is 生命2,
                // the digit is at index 2, strNum is "2" and strRyoiki is 生命, so the result is
                // Sy1-2. With no digit, strNum stays empty and the code ends in a bare hyphen.
                int index = strmondai.IndexOfAny(chDigits);
                strNum = "";
                if (index != -1)
                {
                    strNum = strmondai.Substring(index);
                    // Replace removes every occurrence of the number text, not only the trailing
                    // one.
                    strRyoiki = strmondai.Replace(strNum, "");
                }
                else
                {
                    strRyoiki = strmondai;
                }
                string ryoiki = GetRyoiki(strRyoiki);
                rtn_str = "Sy" + ryoiki + "-" + strNum;
            }
            else if (strMondaishu.Contains("末評価問題"))
            {
                // The result here is Ta plus the area digit only; for example, 環境末評価問題 gives Ta5.
                strmondai = strMondaishu.Replace("末評価問題", "");
                int index = strmondai.IndexOfAny(chDigits);
                strNum = "3";
                if (index != -1)
                {
                    strNum = strmondai.Substring(index);
                    strRyoiki = strmondai.Replace(strNum, "");
                }
                else
                {
                    strRyoiki = strmondai;
                }
                string ryoiki = GetRyoiki(strRyoiki);
                rtn_str = "Ta" + ryoiki;
            }

            return (rtn_str);
        }
        private string GetRyoiki(string strRyoiki)
        {
            // Maps an area name to a digit from 1 to 6 by exact match. Any name not listed,
            // including an empty string, gives 6, the same as 複合.
            string rtn_str = "";

            switch (strRyoiki)
            {
                case "生命":
                    rtn_str =  "1";
                    break;
                case "地球":
                    rtn_str =  "2";
                    break;
                case "粒子<物質>":
                    rtn_str =  "3";
                    break;
                case "エネルギー":
                    rtn_str =  "4";
                    break;
                case "環境":
                    rtn_str =  "5";
                    break;
                case "複合":
                    rtn_str =  "6";
                    break;
                default:
                    rtn_str =  "6";
                    break;

            }
            return (rtn_str);
        }


        /// <summary>
        /// 属性値のコンバート用関数
        /// sw = 1 then return value, sw = 2 then return value|key
        /// </summary>
        private static string ConvertItemValue(string strBunrui, string strValue, int sw)
        {
            //データベースへの接続の確立
            string rtnStr = "";
            // Each call opens its own connection from GetConnectString, which takes no subject,
            // unlike GetConnectStringKyoka used by the save methods. MakeCsv therefore opens five
            // connections for every exported row.
            string strCon = ClsDB.GetConnectString();
            using (SqlCeConnection cn = new SqlCeConnection(strCon))
            {
                try
                {
                    DataSet ds = new DataSet("Propertys");
                    DataTable tb = null;

                    cn.Open();

                    string sql;
                    // The lookup matches the classification and the stored value exactly. The
                    // result columns are then read by position, so the table's column order
                    // decides what comes back.
                    sql = "SELECT * FROM PropertyConv Where bunrui = @BUNRUI and value = @VALUE";

                    SqlCeDataAdapter da = new SqlCeDataAdapter(sql, cn);
                    // A null classification or value is sent as an empty string.
                    da.SelectCommand.Parameters.Add(new SqlCeParameter("@BUNRUI", strBunrui ?? ""));
                    da.SelectCommand.Parameters.Add(new SqlCeParameter("@VALUE", strValue ?? ""));
                    da.Fill(ds, "Property");
                    tb = ds.Tables["Property"];

                    if (tb.Rows.Count > 0)
                    {
                        // With sw 2 the result is column 4, a pipe, then column 2; any other sw
                        // returns column 2 alone. When no row matches, the result is empty in
                        // either mode.
                        if (sw == 2)
                            rtnStr = tb.Rows[0][4].ToString() + "|" + tb.Rows[0][2].ToString();
                        else
                            rtnStr = tb.Rows[0][2].ToString();
                    }
                    else
                        rtnStr = "";
  
                }
                catch (SqlCeException err)
                {
                    // A database error is shown to the user and also yields an empty string, so
                    // callers see the same result as for a missing conversion. Exceptions other
                    // than SqlCeException are not caught here.
                    MessageBox.Show(err.Message);
                    rtnStr = "";
                }
                finally
                {
                    if (cn != null) cn.Close();
                }
                return (rtnStr);
            }
        }

        /// <summary>
        /// ファイルを第一時保存エリアにコピー
        /// </summary>
        private int CopyData(string strQid, string strCsvFolder )
        {
            // Copies every file named <qid>-* from the subject's question folder into a folder of
            // the same name under strCsvFolder, overwriting earlier copies. The subject comes from
            // the form field strKyokaID, and false is passed as the third GetPathName argument.
            int rtnCode = 0;

            string strPath = ClsDB.GetPathName(strKyokaID, "question", false);
            // The subfolder is the third character of the ID followed by 000, so 80B092000 lives
            // in B000. An ID shorter than three characters throws here, before the try below.
            string strIpath = strQid.Substring(2, 1) + "000";
            string strDbPath = strPath + "\\" + strIpath;

            string strPathCsv = strCsvFolder + "\\" + strIpath;

            // Word
            string[] strFiles = System.IO.Directory.GetFiles(strDbPath + "\\", strQid + "-*");
            foreach (string forFile in strFiles)
            {
                try
                {
                    string strReFile;

                    // 出力フォルダ作成
                    if (!System.IO.Directory.Exists(strPathCsv))
                    {
                        System.IO.Directory.CreateDirectory(strPathCsv);
                    }

                    // ファイルコピー
                    strReFile = forFile.Replace(strDbPath, strPathCsv);
                    System.IO.File.Copy(forFile, strReFile, true);

                }
                catch
                {
                    // A failure on one file sets -1 but the loop continues with the rest. The
                    // result is -1 if any file failed, and 0 when all files succeeded or none
                    // matched.
                    rtnCode = -1;
                }

            }
            return (rtnCode);
        }

        private void buttonCsvIn_Click(object sender, EventArgs e)
        {
            string strSelectFile = "";
            string wpath = "";
            long iCount = 0;
            System.Collections.ArrayList arFields = new System.Collections.ArrayList();

            //ファイル選択ダイアログ
            openFileDialog1.FileName = "default.CSV";
            openFileDialog1.InitialDirectory = @"C:\";
            openFileDialog1.Filter =
                "CSVファイル(*.CSV)|*.CSV|すべてのファイル(*.*)|*.*";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.Title = "CSVファイルを選択してください";
            openFileDialog1.RestoreDirectory = true;
            openFileDialog1.CheckFileExists = true;
            openFileDialog1.CheckPathExists = true;

            //ダイアログを表示する
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                //OKボタンがクリックされたとき、選択されたファイル名を取得する
                strSelectFile = openFileDialog1.FileName;
            }
            // Cancelling the dialog leaves strSelectFile empty, which ends the handler before any
            // cursor change or parsing.
            if (strSelectFile == null || strSelectFile == "") return;

            this.Refresh();
            Cursor bakCrsr = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // 取込みフォルダを取得
            wpath = System.IO.Path.GetDirectoryName(strSelectFile);

            // TextFieldParserを作成
            TextFieldParser parser = new TextFieldParser(strSelectFile, System.Text.Encoding.GetEncoding(932));
            // The parser decodes with code page 932, keeps commas inside double-quoted fields
            // within one field and trims blanks around every field. wpath, the CSV's folder, is
            // the base that CopyFiles later searches for the import files.
            parser.TextFieldType = FieldType.Delimited;
            parser.SetDelimiters(",");
            parser.HasFieldsEnclosedInQuotes = true;
            parser.TrimWhiteSpace = true;

            try
            {
                // 読み込みと表示
                while (!parser.EndOfData)
                {
                    string[] fields = parser.ReadFields();
                    // Only rows whose first field is M or S are kept, so headers and any other
                    // rows are skipped. All kept rows are read into arFields before the first
                    // database change.
                    if (fields[0] == "M" || fields[0] == "S")
                    {
                    arFields.Add(fields);
                    iCount++;
                    }
                }
                for (int i = 0; i < iCount; i++)
                {
                    string[] strCsv = (string[])arFields[i];
                    switch (strCsv[0])
                    {
                        case "M":
                            // strKyokaID is form state shared with MakeCsv, CopyData and MakeWord. It
                            // is switched for each row here, so afterward it holds the subject of
                            // the last processed row.
                            strKyokaID = "Math";
                            break;
                        case "S":
                            strKyokaID = "Science";
                            break;
                    }
                    // DatabaseKosin returns a nonzero code on failure after showing its own
                    // message. The loop then names the row by column 12 and stops, and rows
                    // already processed are not rolled back.
                    int iCode = DatabaseKosin(wpath, strCsv);
                    if (iCode != 0)
                    {
                        MessageBox.Show(strCsv[12] + "　でエラーが発生しました！");
                        return;
                    }
                }

                Cursor.Current = bakCrsr;
                // The completion message follows the loop only when it ran to the end; a failing
                // row returns above without it.
                MessageBox.Show("CSVインポート完了しました！");
                this.BringToFront();
            }
            catch (Exception exp)
            {
                // Any exception, such as a malformed line from the parser or an I/O error thrown
                // out of CopyFiles, is shown as its message, and the completion message is
                // skipped.
                MessageBox.Show(exp.Message);
            }
            finally
            {
                Cursor.Current = bakCrsr;
                // Closing the parser in finally releases the CSV file whether or not the import
                // finished.
                parser.Close();
                this.BringToFront();
            }
        }

        /// <summary>
        /// データベース更新
        /// </summary>
        private int DatabaseKosin(string wpath, string[] fields)
        {
            // Imports one CSV row. ExcelQuestionExist decides whether the row matches a stored
            // question: unmatched rows get a new ID and folder, while matched rows keep their ID
            // and have their property values replaced. Any failed step shows a message and returns
            // -1.
            int iRetCode = 0;
            // strFileName holds column 12, which MakeCsv fills with the file name, and is used only
            // in the error messages.
            string strFileName = fields[12];

            //fields[0] = math,science等　に変更
            string strKyokaCode;
            // The letter codes cover more subjects than buttonCsvIn_Click passes in, since it
            // keeps only M and S rows; an unknown letter gives XXXX. Every branch assigns a
            // non-empty name, so the Length > 0 checks below always pass.
            switch (fields[0])
            {
                case "M":
                    strKyokaCode = "Math";
                    break;
                case "S":
                    strKyokaCode = "Science";
                    break;
                case "P":
                    strKyokaCode = "Physical";
                    break;
                case "C":
                    strKyokaCode = "Chemistry";
                    break;
                case "B":
                    strKyokaCode = "Biology";
                    break;
                case "E":
                    strKyokaCode = "Earth";
                    break;
                case "H":
                    strKyokaCode = "Human";
                    break;
               default:
               strKyokaCode = "XXXX";
               break;
           }

            string strInportId;
            string strMondaiId;
            // strInportId is column 24, the ID the files were exported under. CopyFiles uses it to
            // find those files in the import folder.
            strInportId = fields[24];
            // ExcelQuestionExist receives the whole row and returns the matching stored ID, or
            // null when there is none.
            strMondaiId = ClsDB.ExcelQuestionExist(strKyokaCode, fields); 
            if (strMondaiId == null)
            {
                //問題IDが該当なし
                int iCode;
                // 問題ＩＤを取得
                strMondaiId = ClsDB.GetMondaiID2(strKyokaCode, 1);

                // 出力フォルダ作成
                string strPath = ClsDB.GetPathName(strKyokaCode, "question", false);
                // The new ID's subfolder, such as B000 for 80B092000, is created here so that
                // CopyFiles has a place to copy into.
                string strIpath = strMondaiId.Substring(2, 1) + "000";
                strIpath = strPath + "\\" + strIpath;
                if (!System.IO.Directory.Exists(strIpath))
                {
                    System.IO.Directory.CreateDirectory(strIpath);
                }

                // questionにExcelの値を書き込む
                iCode = ExcelQuestionSave(strKyokaCode, strMondaiId, fields);
                if (iCode != 0)
                {
                    MessageBox.Show("問題　" + strFileName + "　でDB登録エラーが発生しました！");
                    return (-1);
                }
                // property_valuesにExcelの値を書き込む
                iRetCode = ClsDB.ExcelPropertySave(strKyokaCode, strMondaiId, fields);
                // 一覧表作成
                if (strKyokaCode.Length > 0)
                {
                    iCode = ClsDB.UppdateGridTbl(strKyokaCode, strMondaiId);
                    if (iCode != 0)
                    {
                        MessageBox.Show("DB再構築時にエラーが発生しました！");
                        return (-1);
                    }
                }
                // ファイルコピー
                iCode = CopyFiles(strKyokaCode, strMondaiId, strInportId, wpath);
                if (iCode != 0)
                {
                    MessageBox.Show("問題　" + strFileName + "　でファイルコピーエラーが発生しました！");
                    return (-1);
                }

            }
            else
            {
                // questionにExcelの値を書き込む
                int iCode = ExcelQuestionSave(strKyokaCode, strMondaiId, fields);
                if (iCode != 0)
                {
                    MessageBox.Show("問題　" + strFileName + "　で問題DB登録エラーが発生しました！");
                    return (-1);
                }
                // Propertyを削除
                iCode = Deleteproperty_values(strKyokaCode, strMondaiId);
                if (iCode != 0)
                {
                    MessageBox.Show("問題　" + strFileName + "　でプロパティ削除エラーが発生しました！");
                    return (-1);
                }
                // property_valuesにExcelの値を書き込む
                // property_propertiesは更新の必要なし
                iCode = ClsDB.ExcelPropertySave(strKyokaCode, strMondaiId, fields);
                if (iCode != 0)
                {
                    MessageBox.Show("問題　" + strFileName + "　でプロパティ登録エラーが発生しました！");
                    return (-1);
                }
                // 一覧表作成
                if (strKyokaCode.Length > 0)
                {
                    iCode = ClsDB.UppdateGridTbl(strKyokaCode, strMondaiId);
                    if (iCode != 0)
                    {
                        MessageBox.Show("DB再構築時にエラーが発生しました！");
                        return (-1);
                    }
                }
                // ファイルコピー
                iCode = CopyFiles(strKyokaCode, strMondaiId, strInportId, wpath);
                if (iCode != 0)
                {
                    MessageBox.Show("問題　" + strFileName + "　でファイルコピーエラーが発生しました！");
                    return (-1);
                }

            }
            return (iRetCode);
        }

        /// <summary>
        ///  ＤＢパスからファイル(Que,Col,Ans)を削除して取込み先からファイルをコピー
        /// </summary>
        private int CopyFiles(string kyokaID, string dbID , string inportID, string inportPath)
        {
            // インポートID 80B092000 DB登録済　80B092000
            // インポートID 80B092000 DB新規     80B092000
            // インポートID 80B091000 DB登録済　80B092000  古いIDは上位２桁を無視してDBのファイルを削除
            // インポートID 80B091000 DB新規     80B092000  古いIDは上位２桁を無視してDBのファイルを削除

            int iRetCode = 0;
            // Both folders use the third character of their ID plus 000, and the import folder
            // sits under inportPath, the CSV's folder. With inportID 80B091000 and dbID 80B092000,
            // both resolve to B000.
            string strIpath = inportID.Substring(2, 1) + "000";
            string strInportPath = inportPath + "\\" + strIpath;

            // When the IDs differ, files are renamed during the copy; when they match, the names
            // are kept. In both branches the existing dbID-* files are removed first, so no file
            // from the old set remains beside the new ones.
            if (dbID != inportID)
            {
                // ＤＢのある場所にファイルを取込み
                string strPath = ClsDB.GetPathName(kyokaID, "question", false);
                string strDbPath = dbID.Substring(2, 1) + "000";
                strDbPath = strPath + "\\" + strDbPath;

                // ログインユーザー名を取得する（ドメイン形式でユーザー名を取得する）
                string userName = System.Environment.UserDomainName + "\\" + System.Environment.UserName;
                // ログインユーザーにファイルのフルコントロール権限を与える
                // Word
                string[] strFiles = System.IO.Directory.GetFiles(strDbPath + "\\", dbID + "-*");
                foreach (string forFile in strFiles)
                {
                    try
                    {
                        // The current user is given full control before each delete. Any failure
                        // to grant access or delete is ignored, so a file that cannot be removed
                        // is left in place.
                        ClsWord.AddFileSecurity(forFile, userName,
                            System.Security.AccessControl.FileSystemRights.FullControl,
                            System.Security.AccessControl.AccessControlType.Allow);

                        System.IO.File.Delete(forFile);
                    }
                    catch
                    {
                    }
                }
                
                // ファイルコピー
                string[] strInportFiles = System.IO.Directory.GetFiles(strInportPath + "\\", inportID + "-*");
                // This copy loop is outside any try in this method, so an I/O error leaves the
                // method as an exception and reaches the catch in buttonCsvIn_Click.
                foreach (string forFile in strInportFiles)
                {
                    //　コピー先のファイル作成
                    string strFile = forFile.Replace(strInportPath, strDbPath);
                    // After the folder swap, the import ID inside the path is replaced by the DB
                    // ID. For example, …\B000\80B091000-Que.xml becomes <DB
                    // folder>\B000\80B092000-Que.xml.
                    strFile = strFile.Replace(inportID, dbID);
                    System.IO.File.Copy(forFile, strFile, true);
                }

            }
            else
            {
                // ＤＢのある場所にファイルを取込み
                try 
                {
                    string strPath = ClsDB.GetPathName(kyokaID, "question", false);
                    string strDbPath = dbID.Substring(2, 1) + "000";
                    strDbPath = strPath + "\\" + strDbPath;

                    // ログインユーザー名を取得する（ドメイン形式でユーザー名を取得する）
                    string userName = System.Environment.UserDomainName + "\\" + System.Environment.UserName;
                    // ログインユーザーにファイルのフルコントロール権限を与える
                    // Word
                    string[] strFiles = System.IO.Directory.GetFiles(strDbPath + "\\", dbID + "-*");
                    foreach (string forFile in strFiles)
                    {
                        try
                        {
                            ClsWord.AddFileSecurity(forFile, userName,
                                System.Security.AccessControl.FileSystemRights.FullControl,
                                System.Security.AccessControl.AccessControlType.Allow);

                            System.IO.File.Delete(forFile);
                        }
                        catch
                        {
                        }
                    }
                    
                    // ファイルコピー
                    string[] strInportFiles = System.IO.Directory.GetFiles(strInportPath + "\\", inportID + "-*");
                    foreach (string forFile in strInportFiles)
                    {
                        //　コピー先のファイル作成
                        string strFile = forFile.Replace(strInportPath, strDbPath);
                        System.IO.File.Copy(forFile, strFile, true);
                    }
                }
                catch
                {
                    // In this branch any error while finding, deleting or copying files is caught
                    // and turned into -1.
                    iRetCode = -1;
                }
            }
            return (iRetCode);
        }
        /// <summary>
        /// DBから指定問題のプロパティ情報を削除
        /// </summary>
        private int Deleteproperty_values(string kyokaID, string QuestionID)
        {
            // Removes every property_values row for the question from the subject's database;
            // finding no rows is not an error. A SqlCeException is shown to the user and returns
            // -1.
            int rtnCode = 0;

            //データベースへの接続の確立
            string strCon = ClsDB.GetConnectStringKyoka(kyokaID);
            using (System.Data.SqlServerCe.SqlCeConnection cn = new SqlCeConnection(strCon))
            {
                try
                {
                    cn.Open();

                    // 削除文
                    string sql =
                        "DELETE FROM property_values  " +
                        "WHERE question_id = @PID";

                    SqlCeCommand cmn = new SqlCeCommand(sql, cn);

                    // フィールド値をセット
                    List<SqlCeParameter> ps = new List<SqlCeParameter>();
                    ps.Add(new SqlCeParameter("@PID", QuestionID));

                    foreach (SqlCeParameter parameter in ps)
                    {
                        cmn.Parameters.Add(parameter);
                    }

                    // データベースへ反映
                    cmn.ExecuteNonQuery();

                }
                catch (SqlCeException err)
                {
                    MessageBox.Show(err.Message);
                    rtnCode = -1;
                }
                finally
                {
                    if (cn != null) cn.Close();
                }
            }
            return (rtnCode);
        }

        /// <summary>
        /// DBの問題情報更新
        /// </summary>
        private int ExcelQuestionSave(string kyokaID, string mondaiID, string[] fields)
        {
            // Writes the questions row for mondaiID from CSV columns 12 to 14, inserting when the
            // ID is absent and updating otherwise. A SqlCeException is shown and returns -1. Other
            // exceptions, such as a row with too few columns, pass out of the method.
            int iRetCode = 0;

            //データベースへの接続の確立
            string strCon = ClsDB.GetConnectStringKyoka(kyokaID);
            using (SqlCeConnection cn = new SqlCeConnection(strCon))
            {
 
                try
                {
                    cn.Open();

                    // 指定のＩＤが登録済かチェック
                    string sqlCount;
                    sqlCount = "SELECT Count(*) FROM questions Where id = @ID";
                    SqlCeCommand cmnCount = new SqlCeCommand(sqlCount, cn);
                    List<SqlCeParameter> psCount = new List<SqlCeParameter>();
                    psCount.Add(new SqlCeParameter("@ID", mondaiID));
                    foreach (SqlCeParameter parameter in psCount)
                    {
                        cmnCount.Parameters.Add(parameter);
                    }
                    // The count decides between INSERT and UPDATE; any count above zero takes the
                    // update path.
                    int iCount = (int)cmnCount.ExecuteScalar();

                    // category_tag取得
                    // カテゴリからタグを取得する
                    string strPath = ClsDB.GetSysavelRoot();
                    // The category tree is read from question_category.xml in the subject's folder
                    // under the sysavel root.
                    string strKyokaPath = strPath + @"\sysavel\" + kyokaID;
                    string strCategoryXml = strKyokaPath + @"\question_category.xml";
                    // g_strTag is cleared first because SearchNode assigns it only on a match. An
                    // unknown or empty category therefore stores an empty category_code instead of
                    // the previous row's tag.
                    g_strTag = "";
                    this.GetCategoryTag(strCategoryXml, fields[14]);

                    // まい問題か収録問題かのみかのみの判定はExcel読み込みの際に行う
                    string wMyFlg = "収録データ";

                    // Every imported question is stored as 収録データ, the same flag MakeCsv requires
                    // for export, so imported questions can be exported again.
                    if (iCount == 0)
                    {
                        // 登録文
                        string sql =
                            "INSERT INTO questions (id, title, category_code, my_flg, created, modified, filename, uppdate) " +
                            "VALUES (@ID, @TITLE, @CATEGORY, @MYFLG, @CREATED, @MODIFIED, @FILENAME, @UPDATE)";
                        SqlCeCommand cmn = new SqlCeCommand(sql, cn);

                        // フィールド値をセット
                        List<SqlCeParameter> ps = new List<SqlCeParameter>();
                        ps.Add(new SqlCeParameter("@ID", mondaiID));
                        ps.Add(new SqlCeParameter("@TITLE", fields[13]));
                        ps.Add(new SqlCeParameter("@CATEGORY", g_strTag));
                        ps.Add(new SqlCeParameter("@MYFLG", wMyFlg));
                        // A new row gets the import time as both created and modified, and the
                        // CSV's own date columns are ignored. uppdate is set to 1 on both paths.
                        ps.Add(new SqlCeParameter("@CREATED", DateTime.Now));
                        ps.Add(new SqlCeParameter("@MODIFIED", DateTime.Now));
                        ps.Add(new SqlCeParameter("@FILENAME", fields[12]));
                        ps.Add(new SqlCeParameter("@UPDATE", 1));

                        foreach (SqlCeParameter parameter in ps)
                        {
                            cmn.Parameters.Add(parameter);
                        }
                        
                        // データベースへ反映
                        cmn.ExecuteNonQuery();

                    }
                    else
                    {
                        // 更新文
                        string sql =
                            "UPDATE questions  " +
                            "SET title = @TITLE, category_code = @CATEGORY,\r\n" +
                                "my_flg = @MYFLG, modified = @MODIFIED, filename = @FILENAME, uppdate = @UPDATE\r\n" +
                            "Where id = @ID";

                        // The update leaves created unchanged and refreshes modified.
                        SqlCeCommand cmn = new SqlCeCommand(sql, cn);

                        // フィールド値をセット
                        List<SqlCeParameter> ps = new List<SqlCeParameter>();
                        ps.Add(new SqlCeParameter("@ID", mondaiID));
                        ps.Add(new SqlCeParameter("@TITLE", fields[13]));
                        ps.Add(new SqlCeParameter("@CATEGORY", g_strTag));
                        ps.Add(new SqlCeParameter("@MYFLG", wMyFlg));
                        ps.Add(new SqlCeParameter("@MODIFIED", DateTime.Now));
                        ps.Add(new SqlCeParameter("@FILENAME", fields[12]));
                        ps.Add(new SqlCeParameter("@UPDATE", 1));
                        foreach (SqlCeParameter parameter in ps)
                        {
                            cmn.Parameters.Add(parameter);
                        }
                        
                        // データベースへ反映
                        cmn.ExecuteNonQuery();
                    }
                }
                catch (SqlCeException err)
                {
                    MessageBox.Show(err.Message);
                    iRetCode = -1;
                }
                finally
                {
                    if (cn != null) cn.Close();
                }
                return (iRetCode);
            }
        }

        /// <summary>
        /// カテゴリからタグを取得する
        /// </summary>
        private void GetCategoryTag(string xmlFile, string category)
        {
            // Loads the XML tree and starts SearchNode at the root with an empty path. An ASCII >
            // in the category is turned into ＞ first, so a path written with either separator can
            // match. Any failure, such as a missing file or bad XML, is passed on to the caller, so
            // the row is not saved with an empty category code.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(xmlFile);

                string wCategory = category.Replace(">", "＞");

                SearchNode(xmlDoc.DocumentElement, "", wCategory);
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// XMLファイル内のノードを探してタグを取得する
        /// </summary>
        private void SearchNode(XmlNode inXmlNode, String inText, String inCategory)
        {
            // Walks the tree depth first, building each node's path from its Text attributes
            // joined with ＞; a child with Text B under a node with Text A has the path A＞B. When a
            // child's path equals the category, its Tag goes into g_strTag and that child's
            // subtree is not searched. Other children are still visited, so a later match
            // overwrites an earlier one.
            if (inXmlNode.HasChildNodes == true)
            {
                XmlNodeList myChildNds = inXmlNode.ChildNodes;
                for (int i = 0; i <= myChildNds.Count - 1; i++)
                {
                    XmlNode myXmlNd = inXmlNode.ChildNodes[i];
                    // The cast assumes every child is an element. Any other node type throws,
                    // which GetCategoryTag passes on, ending the import of the row.
                    XmlElement myElement = (XmlElement)myXmlNd;
                    string wText = myElement.GetAttribute("Text");
                    String strText;
                    if (inText == "")
                        strText = wText;
                    else
                        strText = inText + "＞" + wText;

                    if (inCategory == strText)
                        g_strTag = myElement.GetAttribute("Tag");
                    else
                        SearchNode(myXmlNd, strText, inCategory);
                }
            }
            else
            {
                // A node without children is compared as the parent path plus ＞ plus its own Text.
                // At the root, with an empty path, this gives a leading ＞.
                XmlElement myElement = (XmlElement)inXmlNode;
                string wText = myElement.GetAttribute("Text");
                String strText = inText + "＞" + wText;

                if (inCategory == strText)
                    g_strTag = myElement.GetAttribute("Tag");
            }
        }

        /// <summary>
        /// Word作成
        /// </summary>
        private void MakeWord(string wordfileID)
        {
            // Builds a new document from the subject template. Que XML goes at the end of the
            // template, Col into a second section for Science only, and Ans into the last section,
            // after the document is first saved to the temp folder under a new name.
            object missing = System.Type.Missing;
            object SaveFormat = Microsoft.Office.Interop.Word.WdSaveFormat.wdFormatDocumentDefault;

            // テンプレートファイル取得
            object fileName = GetTemplatePath(this.strKyokaID);

            // Wordを開く
            Word.Document oDocument;

            //入力用変数設定
            string wQue = null;
            string wCol = null;
            string wAns = null;

            // IsMyMondai picks which question folder is read. The part files are
            // wordfileID-Que.xml, -Col.xml and -Ans.xml in the same third-character subfolder that
            // CopyFiles uses.
            bool bMyMondai = ClsDB.IsMyMondai(this.strKyokaID, wordfileID);
            string strPath = ClsDB.GetPathName(this.strKyokaID, "question", bMyMondai);
            string strIpath = wordfileID.Substring(2, 1) + "000";
            strIpath = strPath + "\\" + strIpath;

            //問題文xmlファルダがあるかチェック
            string strPath3;
            StreamReader sr;
            strPath3 = strIpath + "\\" + wordfileID + "-Que.xml";
            // A missing part file leaves its variable null, and the insert for that part is
            // skipped below; the sections are still added.
            if (System.IO.File.Exists(strPath3))
            {
                sr = new StreamReader(@strPath3);
                wQue = sr.ReadToEnd();
                sr.Close();
            }
            else
            {
                wQue = null;
            }

            strPath3 = strIpath + "\\" + wordfileID + "-Col.xml";
            if (System.IO.File.Exists(strPath3))
            {
                sr = new StreamReader(@strPath3);
                wCol = sr.ReadToEnd();
                sr.Close();
            }
            else
            {
                wCol = null;
            }

            strPath3 = strIpath + "\\" + wordfileID + "-Ans.xml";
            if (System.IO.File.Exists(strPath3))
            {
                sr = new StreamReader(@strPath3);
                wAns = sr.ReadToEnd();
                sr.Close();
            }
            else
            {
                wAns = null;
            }

            // テンプレートのWord開く
            oDocument = Globals.ThisAddIn.Application.Documents.Open(
                ref fileName, ref missing, ref missing, ref missing,
                ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);

            // Wordをアクティブに
            oDocument.Activate();

            // テンプレートWordのコピーを作成し、そのコピーファイルに問題を入れていく
            string strNewFile = ClsWord.GetNewDocumentName("問題") + ".docx";

            // The new name is recorded on the add-in's CurrentDocName before the save.
            Globals.ThisAddIn.CurrentDocName = strNewFile;

            // 第一時フォルダ取得
            string strTEMPFolder = ClsDB.GetSettings("TempFolder");

            // 第一時フォルダに、コピーを作成
            // SaveAs to the temp folder makes the open document the new file, so later saves do
            // not touch the template.
            object fileSaveName = strTEMPFolder + "\\" + strNewFile;

            // 新規に作成したWordファイルに、保存(SaveAs)する
            oDocument.SaveAs(ref fileSaveName,
                ref SaveFormat, ref missing, ref missing,
                ref missing, ref missing, ref missing, ref missing, ref missing, ref missing,
                ref missing, ref missing, ref missing, ref missing, ref missing, ref missing);

            //右下
            object oWdUnits = Word.WdUnits.wdStory;           //将策略设为wdStory
            // wdStory moves the selection to the very end of the document, so the Que content
            // follows the template's content.
            Globals.ThisAddIn.Application.Selection.EndKey(ref oWdUnits, ref missing);

            if (wQue != null)
            {
                Globals.ThisAddIn.Application.Selection.InsertXML(wQue, ref missing);
            }

            // Science gets an extra section for Col, which shifts Ans to section 3; Math has no
            // Col section, so Ans goes into section 2. Sections.Add with missing arguments appends
            // the new section at the end.
            if (strKyokaID == "Science")
            {
                // セクションを追加
                object oBreakType = System.Reflection.Missing.Value;
                object oCollapse = System.Reflection.Missing.Value;
                // セクション設定
                oDocument.Sections.Add(ref oBreakType, ref oCollapse);

                // Sections are selected on the active document, which is oDocument after the
                // Activate call above.
                Globals.ThisAddIn.Application.ActiveDocument.Sections[2].Range.Select();
                if (wCol != null)
                {
                    Globals.ThisAddIn.Application.Selection.InsertXML(wCol, ref missing);
                }
            }

            // セクションを追加
            object oBreakType2 = System.Reflection.Missing.Value;
            object oCollapse2 = System.Reflection.Missing.Value;
            // セクション設定
            oDocument.Sections.Add(ref oBreakType2, ref oCollapse2);

            int iNo;
            if (strKyokaID ==  "Science")
                iNo = 3;
            else
                iNo = 2;
            Globals.ThisAddIn.Application.ActiveDocument.Sections[iNo].Range.Select();
            if (wAns != null)
                Globals.ThisAddIn.Application.Selection.InsertXML(wAns, ref missing);

            // ドキュメントの先頭にカーソル移動
            Globals.ThisAddIn.Application.Selection.HomeKey(ref oWdUnits, ref missing);

            // 画像を含む場合に表示倍率がおかしくなるため修正
            Globals.ThisAddIn.Application.ActiveWindow.ActivePane.View.Zoom.Percentage = 100;

            // 更新済みフラグ(Word2007では保存を促すメッセージが表示されてしまい、開く度に問題作成が実行されてしまう為)
            Globals.ThisAddIn.Application.ActiveDocument.Saved = false;
        }

        /// <summary>
        /// Sets the first cell of every grid row to true, marking all rows. The wait cursor covers
        /// the loop and is then set to the default cursor, not back to the cursor shown before.
        /// </summary>
        private void buttonAllSel_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                dataGridView1[0,i].Value = true;
            }
            Cursor.Current = Cursors.Default;
        }
       
    }
}
