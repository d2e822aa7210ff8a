/*
 * Reads and writes SQL Server Compact databases: a shared Common.sdf holds settings, the subject
 * list, folder paths and value conversions, and a Repository.sdf per subject ID holds questions,
 * prints, attribute types and values and the GridTbl list. Each public member builds a connection
 * string and passes its SQL to one of three private helpers: GetValue for a single value, GetTable
 * for a result set, and Execute for a statement. Every helper call opens and closes its own
 * connection, so calls share no connection or transaction. Only UppdateGridTbl runs several
 * statements in one transaction. A SqlCeException is shown in a message box and turned into null
 * or -1, so for reads a failure and an empty result look the same to callers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Windows.Forms;

namespace CalriTix.MyClass
{
    /// <summary>
    /// データベースアクセス（共通設定 Common.sdf、教科別 Repository.sdf）
    /// </summary>
    /// <remarks>int を返すメンバーは正常時 0、SqlCeException 時はメッセージを表示して -1</remarks>
    public static class ClsDB
    {
        #region 接続文字列・フォルダ

        /// <summary>
        /// データのルート（環境変数 SYSAVEL_ROOT があればそのフォルダ、なければ CommonApplicationData）
        /// </summary>
        public static string GetSysavelRoot()
        {
            // The environment variable takes precedence; an unset or empty value falls back to the
            // machine-wide application data folder.
            string root = Environment.GetEnvironmentVariable("SYSAVEL_ROOT");
            if (string.IsNullOrEmpty(root))
            {
                root = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            }
            return root;
        }

        public static string GetConnectString()
        {
            // Both database paths sit under a sysavel folder in the same root, so changing
            // SYSAVEL_ROOT moves them together.
            return "Data Source=" + GetSysavelRoot() + @"\sysavel\Common.sdf";
        }

        public static string GetConnectStringKyoka(string kyokaID)
        {
            // The subject ID becomes a folder name; for ID "K1" this yields Data
            // Source=<root>\sysavel\K1\Repository.sdf.
            return "Data Source=" + GetSysavelRoot() + @"\sysavel\" + kyokaID + @"\Repository.sdf";
        }

        /// <summary>
        /// CDドライブのドライブレター（なければ null）
        /// </summary>
        public static string GetDrive()
        {
            string drive = null;

            var allLogicalDrives = Environment.GetLogicalDrives();

            foreach (var d in allLogicalDrives)
            {
                // Logical drive names come back with a trailing colon and backslash, so only the
                // first character, the letter, is kept.
                var driveInfo = new DriveInfo(d.Substring(0, 1));
                if (driveInfo.DriveType == DriveType.CDRom) //CDの場合
                {
                    // The loop does not stop at the first match, so when several optical drives
                    // exist the last one listed is returned.
                    drive = d.Substring(0, 1);
                }
            }
            return drive;
        }

        #endregion

        #region 共通設定（Common.sdf）

        /// <summary>
        /// 設定値（なければ null）
        /// </summary>
        public static string GetSettings(string name)
        {
            // GetValue returns null both when no row matches and when the query fails, so callers
            // cannot tell a missing setting from a database error.
            return GetValue(GetConnectString(), "SELECT value FROM settings WHERE name = @NAME",
                new SqlCeParameter("@NAME", name));
        }

        public static string GetKyoka()
        {
            return GetSettings("Kyoka");
        }

        public static string GetKyokaID()
        {
            return GetSettings("KyokaID");
        }

        /// <summary>
        /// 選択教科の保存
        /// </summary>
        public static int KyokaSave(string title, string code)
        {
            string update = "UPDATE settings SET value = @VALUE WHERE name = @NAME";
            // Execute reports 0 even when no settings row has that name, because it does not check
            // the affected row count.
            int rtn = Execute(GetConnectString(), update, new SqlCeParameter("@VALUE", title), new SqlCeParameter("@NAME", "Kyoka"));
            // The code is saved only if the title update returned 0; the two updates use separate
            // connections, so a failure on the second leaves the new title with the old code.
            if (rtn == 0)
            {
                rtn = Execute(GetConnectString(), update, new SqlCeParameter("@VALUE", code), new SqlCeParameter("@NAME", "KyokaID"));
            }
            return rtn;
        }

        /// <summary>
        /// 教科一覧（code, title）
        /// </summary>
        public static DataTable GetDataSetTextBooks()
        {
            // Returns null on failure, otherwise a table that may be empty.
            return GetTable(GetConnectString(), "SELECT code, title FROM textbooks ORDER BY code");
        }

        /// <summary>
        /// 教科のフォルダ（name: question, print, my_print, image　my: マイデータ側）
        /// </summary>
        public static string GetPathName(string kyokaID, string name, bool my)
        {
            // The bool is stored as 1 or 0 in my_flg, and the path is read from Common.sdf, not
            // from the subject database.
            return GetValue(GetConnectString(), "SELECT path FROM paths WHERE kyoka_id = @KYOKA AND name = @NAME AND my_flg = @MY",
                new SqlCeParameter("@KYOKA", kyokaID), new SqlCeParameter("@NAME", name), new SqlCeParameter("@MY", my ? 1 : 0));
        }

        #endregion

        #region 属性

        public static DataTable GetDataSetPropatys(string kyokaID)
        {
            return GetTable(GetConnectStringKyoka(kyokaID), "SELECT * FROM property_types ORDER BY id");
        }

        /// <summary>
        /// 収録冊子（分類）の選択肢（|区切り）
        /// </summary>
        public static string GetSashiBunrui(string kyokaID)
        {
            // The option list is one string on the property_types row with id "1005";
            // UpdateSashibunrui writes that same row.
            return GetValue(GetConnectStringKyoka(kyokaID), "SELECT input_option FROM property_types WHERE id = @ID",
                new SqlCeParameter("@ID", "1005"));
        }

        public static int UpdateSashibunrui(string kyokaID, string value)
        {
            return Execute(GetConnectStringKyoka(kyokaID), "UPDATE property_types SET input_option = @OPTION WHERE id = @ID",
                new SqlCeParameter("@OPTION", value), new SqlCeParameter("@ID", "1005"));
        }

        public static int PropertySave(string kyokaID, string questionID, string typeID, string value)
        {
            // Each call inserts a new row, so saving the same type twice for a question leaves two
            // values, which UppdateGridTbl later joins with |. Both created and modified take the
            // current local time.
            return Execute(GetConnectStringKyoka(kyokaID),
                "INSERT INTO property_values (question_id, type_id, value, created, modified) VALUES (@QID, @TYPEID, @VALUE, @CREATED, @MODIFIED)",
                new SqlCeParameter("@QID", questionID), new SqlCeParameter("@TYPEID", typeID), new SqlCeParameter("@VALUE", value),
                new SqlCeParameter("@CREATED", DateTime.Now), new SqlCeParameter("@MODIFIED", DateTime.Now));
        }

        #endregion

        #region 問題

        /// <summary>
        /// 一覧表（GridTbl）の問題の行（なければ null）
        /// </summary>
        public static DataTable GetDataSetGrid(string kyokaID, string questionID)
        {
            DataTable tbl = GetTable(GetConnectStringKyoka(kyokaID), "SELECT * FROM GridTbl WHERE id = @ID",
                new SqlCeParameter("@ID", questionID));
            // A failed query already yields null from GetTable; an empty result is folded into
            // null too, so callers test only for null.
            if (tbl != null && tbl.Rows.Count == 0)
            {
                tbl = null;
            }
            return tbl;
        }

        public static bool IsMyMondai(string kyokaID, string questionID)
        {
            // Only the exact stored text マイデータ counts; any other value, a missing row or a query
            // error gives false.
            return GetValue(GetConnectStringKyoka(kyokaID), "SELECT my_flg FROM questions WHERE id = @ID",
                new SqlCeParameter("@ID", questionID)) == "マイデータ";
        }

        /// <summary>
        /// 次の問題ID（先頭の桁 head）
        /// </summary>
        public static string GetMondaiID2(string kyokaID, int head)
        {
            return GetNextID(kyokaID, "questions", head);
        }

        /// <summary>
        /// 一覧表（GridTbl）の問題の行を questions と property_values から作り直す
        /// （属性 type_id の値は列 K + type_id へ、同じ属性の複数の値は | 区切り）
        /// </summary>
        public static int UppdateGridTbl(string kyokaID, string questionID)
        {
            // Stays 0 unless a SqlCeException reaches the outer catch.
            int rtn = 0;

            using (SqlCeConnection connection = new SqlCeConnection(GetConnectStringKyoka(kyokaID)))
            {
                try
                {
                    connection.Open();
                    // The delete, insert and column update below share this transaction, so a
                    // failure part way leaves GridTbl as it was.
                    SqlCeTransaction transaction = connection.BeginTransaction();
                    try
                    {
                        // Removing the old row first keeps the following INSERT … SELECT from
                        // producing a second row with the same id.
                        SqlCeCommand command = new SqlCeCommand("DELETE FROM GridTbl WHERE id = @ID", connection);
                        command.Parameters.Add(new SqlCeParameter("@ID", questionID));
                        command.ExecuteNonQuery();

                        // Copies the base columns from questions; if the question does not exist,
                        // no row is inserted and the later UPDATE changes nothing.
                        command = new SqlCeCommand("INSERT INTO GridTbl (id, title, category_code, my_flg, filename, created, modified) " +
                            "SELECT id, title, category_code, my_flg, filename, created, modified FROM questions WHERE id = @ID", connection);
                        command.Parameters.Add(new SqlCeParameter("@ID", questionID));
                        command.ExecuteNonQuery();

                        DataSet ds = new DataSet("Grid");
                        SqlCeDataAdapter da = new SqlCeDataAdapter("SELECT * FROM GridTbl WHERE id = @ID", connection);
                        da.SelectCommand.Parameters.Add(new SqlCeParameter("@ID", questionID));
                        // The freshly inserted row is read back mainly for its column list, which
                        // decides below which K columns exist.
                        da.Fill(ds, "Grid");
                        da = new SqlCeDataAdapter("SELECT type_id, value FROM property_values WHERE question_id = @ID", connection);
                        da.SelectCommand.Parameters.Add(new SqlCeParameter("@ID", questionID));
                        da.Fill(ds, "Values");

                        Dictionary<string, string> values = new Dictionary<string, string>();
                        foreach (DataRow row in ds.Tables["Values"].Rows)
                        {
                            string type = row["type_id"].ToString();
                            string value = row["value"].ToString();
                            // Values of one type are joined in read order; rows (1005, "A") and
                            // (1005, "B") give values["1005"] = "A|B".
                            values[type] = values.ContainsKey(type) ? values[type] + "|" + value : value;
                        }

                        string update = "UPDATE GridTbl SET ";
                        command = new SqlCeCommand(null, connection);
                        foreach (DataColumn col in ds.Tables["Grid"].Columns)
                        {
                            // The column name minus its first letter is the candidate type ID, so
                            // column K1005 takes values["1005"]; columns not starting with K, or
                            // without a value, are left unchanged.
                            string type = col.ColumnName.Substring(1);
                            if (col.ColumnName.StartsWith("K") && values.ContainsKey(type))
                            {
                                // Parameter names come from the count before adding, giving @V0,
                                // @V1 and so on, and the comma is written only from the second
                                // assignment on.
                                string name = "@V" + command.Parameters.Count;
                                update += (command.Parameters.Count > 0 ? ", " : "") + col.ColumnName + " = " + name;
                                command.Parameters.Add(new SqlCeParameter(name, values[type]));
                            }
                        }
                        // With no matching attribute values there is nothing to set, so the UPDATE
                        // is skipped.
                        if (command.Parameters.Count > 0)
                        {
                            command.CommandText = update + " WHERE id = @ID";
                            command.Parameters.Add(new SqlCeParameter("@ID", questionID));
                            command.ExecuteNonQuery();
                        }
                        transaction.Commit();
                    }
                    catch (SqlCeException)
                    {
                        // Rolls back, then rethrows so the outer catch shows the message and sets
                        // -1.
                        transaction.Rollback();
                        throw;
                    }
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    rtn = -1;
                }
                finally
                {
                    connection.Close();
                }
            }
            return rtn;
        }

        /// <summary>
        /// 問題（questions と GridTbl の行）の削除
        /// </summary>
        public static int DeleteQuestion(string kyokaID, string questionID)
        {
            // The questions row is deleted first, and GridTbl is cleared only if that succeeded;
            // the two deletes are not in one transaction, and property_values are removed
            // separately by DeleteQuestionList.
            int rtn = Execute(GetConnectStringKyoka(kyokaID), "DELETE FROM questions WHERE id = @ID", new SqlCeParameter("@ID", questionID));
            if (rtn == 0)
            {
                rtn = Execute(GetConnectStringKyoka(kyokaID), "DELETE FROM GridTbl WHERE id = @ID", new SqlCeParameter("@ID", questionID));
            }
            return rtn;
        }

        /// <summary>
        /// 問題の属性値（property_values）の削除
        /// </summary>
        public static int DeleteQuestionList(string kyokaID, string questionID)
        {
            return Execute(GetConnectStringKyoka(kyokaID), "DELETE FROM property_values WHERE question_id = @ID",
                new SqlCeParameter("@ID", questionID));
        }

        public static bool IsQuestionUsedInPrints(string kyokaID, string questionID)
        {
            string count = GetValue(GetConnectStringKyoka(kyokaID), "SELECT Count(*) FROM print_list WHERE question_id = @ID",
                new SqlCeParameter("@ID", questionID));
            // COUNT(*) returns "0" when the question is unused; a null from a failed query is also
            // treated as unused.
            return count != null && count != "0";
        }

        /// <summary>
        /// 同じタイトルの問題のファイル名（なければ null）
        /// </summary>
        public static string IsQuestionTitleDuplicat(string kyokaID, string title)
        {
            // Returns the filename rather than a bool; with several matching titles ExecuteScalar
            // gives the first row's value.
            return GetValue(GetConnectStringKyoka(kyokaID), "SELECT filename FROM questions WHERE title = @TITLE",
                new SqlCeParameter("@TITLE", title));
        }

        public static string GetQuestionIDFromTitle(string kyokaID, string title)
        {
            return GetValue(GetConnectStringKyoka(kyokaID), "SELECT id FROM questions WHERE title = @TITLE",
                new SqlCeParameter("@TITLE", title));
        }

        #endregion

        #region プリント

        /// <summary>
        /// 次のプリントID（先頭の桁 head）
        /// </summary>
        public static string GetPrintID2(string kyokaID, int head)
        {
            return GetNextID(kyokaID, "prints", head);
        }

        /// <summary>
        /// 同じタイトルのプリントのファイル名（なければ null）
        /// </summary>
        public static string IsPrintTitleDuplicat(string kyokaID, string title)
        {
            return GetValue(GetConnectStringKyoka(kyokaID), "SELECT filename FROM prints WHERE title = @TITLE",
                new SqlCeParameter("@TITLE", title));
        }

        public static string GetPrintIDFromTitle(string kyokaID, string title)
        {
            return GetValue(GetConnectStringKyoka(kyokaID), "SELECT id FROM prints WHERE title = @TITLE",
                new SqlCeParameter("@TITLE", title));
        }

        public static int DeletePrint(string kyokaID, string printID)
        {
            // Deletes only the prints row; its print_list entries are removed by DeletePrintList.
            return Execute(GetConnectStringKyoka(kyokaID), "DELETE FROM prints WHERE id = @ID", new SqlCeParameter("@ID", printID));
        }

        public static int DeletePrintList(string kyokaID, string printID)
        {
            return Execute(GetConnectStringKyoka(kyokaID), "DELETE FROM print_list WHERE print_id = @ID", new SqlCeParameter("@ID", printID));
        }

        public static int WritePrintList(string kyokaID, string printID, string questionID, int sortNo)
        {
            // sort_no stores the caller's position as given; existing entries for the same pair
            // are not checked.
            return Execute(GetConnectStringKyoka(kyokaID), "INSERT INTO print_list (print_id, question_id, sort_no) VALUES (@PID, @QID, @NO)",
                new SqlCeParameter("@PID", printID), new SqlCeParameter("@QID", questionID), new SqlCeParameter("@NO", sortNo));
        }

        /// <summary>
        /// 書式のID（行がなければ登録　空のタイトルは null）
        /// </summary>
        public static string GetPTemplateID(string kyokaID, string title)
        {
            return GetTitleID(kyokaID, "p_templates", title);
        }

        /// <summary>
        /// 名前欄のID（行がなければ登録　空のタイトルは null）
        /// </summary>
        public static string GetPNamesID(string kyokaID, string title)
        {
            return GetTitleID(kyokaID, "p_names", title);
        }

        /// <summary>
        /// タイトルの行のID（なければ 次のID・タイトル・タイトル.docx の行を登録してそのID）
        /// </summary>
        private static string GetTitleID(string kyokaID, string table, string title)
        {
            // The table name is spliced into the SQL text because it cannot be a parameter; only
            // the fixed names passed by GetPTemplateID and GetPNamesID reach here.
            string id = GetValue(GetConnectStringKyoka(kyokaID), "SELECT id FROM " + table + " WHERE title = @TITLE",
                new SqlCeParameter("@TITLE", title));
            // An existing row wins; a null or empty title with no row returns null without
            // inserting.
            if (id == null && !string.IsNullOrEmpty(title))
            {
                string max = GetValue(GetConnectStringKyoka(kyokaID), "SELECT MAX(id) FROM " + table);
                // IDs are numeric: an empty table gives "1001", and a maximum of 1005 gives
                // "1006".
                id = ((max == null) ? 1001 : int.Parse(max) + 1).ToString();
                if (Execute(GetConnectStringKyoka(kyokaID), "INSERT INTO " + table + " (id, title, filename) VALUES (@ID, @TITLE, @FILENAME)",
                    new SqlCeParameter("@ID", id), new SqlCeParameter("@TITLE", title), new SqlCeParameter("@FILENAME", title + ".docx")) != 0)
                {
                    // A failed insert returns null rather than the unsaved ID.
                    return null;
                }
            }
            return id;
        }

        #endregion

        #region CSV取込み

        /// <summary>
        /// CSVの行（列12 ファイル名）と同じファイル名の登録済み問題のID（なければ null）
        /// </summary>
        public static string ExcelQuestionExist(string kyokaID, string[] fields)
        {
            // Needs at least 13 fields, because column 12 is the filename; returns null when no
            // question has that filename.
            return GetValue(GetConnectStringKyoka(kyokaID), "SELECT id FROM questions WHERE filename = @FILENAME",
                new SqlCeParameter("@FILENAME", fields[12]));
        }

        /// <summary>
        /// CSVの行（MakeCsv の列）の値を属性値として登録（空の列は登録しない）
        /// </summary>
        public static int ExcelPropertySave(string kyokaID, string questionID, string[] fields)
        {
            // Each entry pairs an attribute type ID with its value; entries are saved in list
            // order.
            List<string[]> list = new List<string[]>();
            // The subject title comes from the textbooks table in Common.sdf by code, not from the
            // CSV.
            list.Add(new string[] { "1001", GetValue(GetConnectString(), "SELECT title FROM textbooks WHERE code = @CODE", new SqlCeParameter("@CODE", kyokaID)) });
            list.Add(new string[] { "1002", fields[1] });
            list.Add(new string[] { "1003", ConvertBack("学校種", fields[2]) });
            list.Add(new string[] { "1004", fields[3] });
            list.Add(new string[] { "1005", ConvertBack("収録冊子（分類）", fields[4]) });
            list.Add(new string[] { "1006", ConvertBack("収録冊子（名称）", fields[5]) });
            list.Add(new string[] { "1007", fields[6] });
            // fields[8] holds a short code, which GetMondaishu turns back into the full name.
            list.Add(new string[] { "1008", GetMondaishu(fields[8]) });
            list.Add(new string[] { "1010", fields[9] });
            list.Add(new string[] { "1011", fields[10] });
            list.Add(new string[] { "1012", ConvertBack("著作権", fields[11]) });

            //カテゴリ（学年＞章＞節＞項）
            string[] category = fields[14].Replace(">", "＞").Split('＞');
            // Both full-width and ASCII > separate the levels in fields[14], and levels map to
            // these type IDs in order: "中1>1章" gives 1030 = 中1 and 1017 = 1章. Levels beyond four
            // are dropped.
            string[] categoryTypes = { "1030", "1017", "1018", "1019" };
            for (int i = 0; i < categoryTypes.Length && i < category.Length; i++)
            {
                list.Add(new string[] { categoryTypes[i], category[i] });
            }

            list.Add(new string[] { "1016", fields[15] });
            list.Add(new string[] { "1021", fields[16] });
            list.Add(new string[] { "1022", ConvertBack("難易度", fields[17]) });
            list.Add(new string[] { "1025", fields[20] });
            list.Add(new string[] { "1026", fields[21] });
            list.Add(new string[] { "1027", fields[22] });
            // The highest index read is 23, so each row needs at least 24 fields.
            list.Add(new string[] { "1028", fields[23] });

            foreach (string[] item in list)
            {
                // Null or empty values, including a subject title that was not found, are not
                // stored.
                if (!string.IsNullOrEmpty(item[1]))
                {
                    if (PropertySave(kyokaID, questionID, item[0], item[1]) != 0)
                    {
                        // Stops at the first failed insert; rows saved before it stay, since each
                        // insert runs on its own connection.
                        return -1;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// CSVの値を PropertyConv で属性値に戻す（変換がなければそのまま）
        /// </summary>
        private static string ConvertBack(string bunrui, string csv)
        {
            // Empty input is returned without a database lookup.
            if (csv.Length == 0)
            {
                return csv;
            }
            string value = GetValue(GetConnectString(), "SELECT value FROM PropertyConv WHERE bunrui = @BUNRUI AND csv = @CSV",
                new SqlCeParameter("@BUNRUI", bunrui), new SqlCeParameter("@CSV", csv));
            // With no matching PropertyConv row, or on a lookup error, the CSV text passes through
            // unchanged.
            return value ?? csv;
        }

        /// <summary>
        /// 問題種の記号（MakeCsv の GetKigou / GetKigou2）を問題種に戻す
        /// </summary>
        private static string GetMondaishu(string code)
        {
            // Even indexes hold codes, and the next odd index holds the name that code maps to.
            string[] kigou = { "To", "問", "Re", "練習問題", "Ki", "基本の確かめ", "Sm", "章末問題", "Ku", "くり返し練習",
                "Sa", "算数から数学へ", "Ct", "力をつけよう", "Cd", "力だめし", "Ga", "学年末テスト",
                "Yo", "基本のチェック<用語のチェック>", "Ri", "基本のチェック<理解度チェック>" };
            // Exact matches are tried before the prefix forms below.
            for (int i = 0; i < kigou.Length; i += 2)
            {
                if (code == kigou[i])
                {
                    return kigou[i + 1];
                }
            }
            // Guards the two-character Substring calls below.
            if (code.Length < 2)
            {
                return code;
            }

            string[] ryoiki = { "", "生命", "地球", "粒子<物質>", "エネルギー", "環境", "複合" };
            // rest is whatever follows the two-letter prefix: "St3" gives 小テスト3, and "Ty2" gives
            // 2学期中間テスト.
            string rest = code.Substring(2);
            switch (code.Substring(0, 2))
            {
                case "St":
                    return "小テスト" + rest;
                case "Ty":
                    return rest + "学期中間テスト";
                case "Kt":
                    return rest + "学期期末テスト";
                case "Ch":
                    return "単元末問題<力だめし>" + rest;
                // For Sy, the first character after the prefix indexes ryoiki and one separator
                // character is skipped: "Sy2-5" gives 章末評価問題 + 地球 + "5". That character must be a
                // digit from 0 to 6.
                case "Sy":
                    //Sy領域-番号
                    return "章末評価問題" + ryoiki[int.Parse(rest.Substring(0, 1))] + rest.Substring(2);
                case "Ta":
                    // The whole rest must be a number from 0 to 6; "Ta1" gives 生命末評価問題.
                    return ryoiki[int.Parse(rest)] + "末評価問題";
            }
            // Codes with an unknown prefix are returned unchanged.
            return code;
        }

        #endregion

        #region 共通処理

        /// <summary>
        /// 次のID（先頭の桁 head で始まる最大のID + 1、なければ head00001）
        /// </summary>
        private static string GetNextID(string kyokaID, string table, int head)
        {
            // head + "%" matches IDs whose text begins with those digits.
            string max = GetValue(GetConnectStringKyoka(kyokaID), "SELECT MAX(id) FROM " + table + " WHERE id LIKE @HEAD",
                new SqlCeParameter("@HEAD", head + "%"));
            // With head 3, no matching row gives 300000 + 1 = "300001", and a maximum of "300042"
            // gives "300043".
            int no = (max == null) ? head * 100000 : int.Parse(max);
            return (no + 1).ToString();
        }

        private static DataTable GetTable(string connectString, string sql, params SqlCeParameter[] parameters)
        {
            DataSet ds = new DataSet("Data");
            DataTable tbl = null;

            using (SqlCeConnection connection = new SqlCeConnection(connectString))
            {
                try
                {
                    connection.Open();
                    SqlCeDataAdapter da = new SqlCeDataAdapter(sql, connection);
                    da.SelectCommand.Parameters.AddRange(parameters);
                    da.Fill(ds, "Table");
                    // On failure tbl stays null; a query with no rows still returns an empty
                    // table.
                    tbl = ds.Tables["Table"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    connection.Close();
                }
            }
            return tbl;
        }

        /// <summary>
        /// 先頭行の先頭列の値（なければ null）
        /// </summary>
        private static string GetValue(string connectString, string sql, params SqlCeParameter[] parameters)
        {
            object result = null;

            using (SqlCeConnection connection = new SqlCeConnection(connectString))
            {
                try
                {
                    connection.Open();
                    SqlCeCommand command = new SqlCeCommand(sql, connection);
                    command.Parameters.AddRange(parameters);
                    // ExecuteScalar yields the first column of the first row, or null when there
                    // are no rows.
                    result = command.ExecuteScalar();
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    connection.Close();
                }
            }
            // Null from no rows, DBNull from a NULL column (such as MAX over no rows) and a failed
            // query all become null.
            if (result == null || result == DBNull.Value)
            {
                return null;
            }
            return result.ToString();
        }

        private static int Execute(string connectString, string sql, params SqlCeParameter[] parameters)
        {
            int rtn = 0;

            using (SqlCeConnection connection = new SqlCeConnection(connectString))
            {
                try
                {
                    connection.Open();
                    SqlCeCommand command = new SqlCeCommand(sql, connection);
                    command.Parameters.AddRange(parameters);
                    // The affected row count is discarded, so 0 means no exception was raised, not
                    // that a row changed.
                    command.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    // Only SqlCeException is caught; other exceptions reach the caller.
                    rtn = -1;
                }
                finally
                {
                    connection.Close();
                }
            }
            return rtn;
        }

        #endregion
    }
}
