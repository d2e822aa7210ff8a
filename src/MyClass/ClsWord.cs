using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Office.Interop.Word;


using Application = Microsoft.Office.Interop.Word.Application;
using Word = Microsoft.Office.Interop.Word;
using MessageBox = System.Windows.Forms.MessageBox;
using CheckBox = System.Windows.Forms.CheckBox;
using System.Security.AccessControl;

using System.Drawing.Imaging;
using System.Windows;                   // Rect
using System.Windows.Documents;
using System.Windows.Media.Imaging;

using System.Xml.XPath;

using System.Windows.Xps.Packaging;


using CalriTix.UserForms;
using System.Data.SqlServerCe;
using System.Xml.Serialization;


namespace CalriTix.MyClass
{
    /// <summary>
    /// Wordのデータ（プリントと問題）を管理
    /// </summary>
    /// <remarks></remarks>
    public sealed class ClsWord
    {
        /// <summary>
        /// Boxed values for Word interop calls, whose optional parameters are ref object and so
        /// cannot take literals; MISSING (Type.Missing) leaves a parameter at Word's default, and
        /// FALSE is passed as the Visible argument of Documents.Open.
        /// </summary>
        private static Object TRUE = true;
        private static Object FALSE = false;
        private static Object MISSING = Type.Missing;
        private static Object openFormat = Microsoft.Office.Interop.Word.WdOpenFormat.wdOpenFormatDocument;

        /// <summary>
        /// プレビューファイルの作成
        /// </summary>
        /// <param name="fname"></param>
        /// <param name="path"></param>
        /// <param name="idname"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public static void CreateQuestionPreview(string fname, string path, string idname, string kyokaID, int secno)
        {
            // Both temporary names sit in the user's temp folder and carry the current time down
            // to ten-thousandths of a second, so calls made at different moments, such as one call
            // per section from SaveQuestion, work on different files.
            object filename = Path.GetTempPath() + "resta_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-ffff ") + ".docx";
            object saveFilename = Path.GetTempPath() + "resta_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-ffff ") + ".xps";

            // The method works on a copy, so the section deletions below never touch fname itself;
            // the third argument lets the copy replace a leftover file of the same name.
            File.Copy(fname, filename.ToString(), true);
                   
            // Uses the Word instance that hosts the add-in rather than starting a new one, so the
            // hidden document is opened alongside the user's own documents.
            Application app = Globals.ThisAddIn.Application;

            object FileFormat = Word.WdSaveFormat.wdFormatXPS;
            
            // Documents.Open gets the copy as FileName and FALSE in its twelfth position, Visible,
            // so the document loads without a window; every other argument stays at Word's
            // default.
            try
            {
                //ドキュメントにアクセスするときに警告が出て画像張り付けなどの編集ができなくなるため
                Microsoft.Office.Interop.Word.Document doc = app.Documents.Open(ref filename, ref MISSING, ref MISSING, ref MISSING,
                    ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref FALSE, ref MISSING,
                    ref MISSING, ref MISSING, ref MISSING);


                doc.Activate();
                doc.ActiveWindow.View.Type = Microsoft.Office.Interop.Word.WdViewType.wdPrintView;

                // Keeps only section secno, counted from 1 as in Word's Sections collection. The
                // loop runs from the last section down to 1 so that deleting a section never
                // shifts a section still to be visited. With 3 sections and secno 2: section 3 is
                // deleted, section 2 keeps its body but loses its primary header text, then
                // section 1 is deleted.
                try
                {
                    //不要なセクション削除
                    for (int i = doc.Sections.Count; 1 <= i; i--)
                    {
                        if (i != secno)
                        {
                            object missing = System.Reflection.Missing.Value;
                            object DirectionInPage = System.Reflection.Missing.Value;
                            // Range.Delete with both arguments left at Missing removes the whole
                            // range of the section.
                            doc.Sections[i].Range.Delete(ref missing, ref DirectionInPage);
                        }
                        else
                        {
                            //ヘッダー削除
                            doc.Sections[i].Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Text = null;
                        }
                    }
                }
                catch
                {}
                

                // Any exception while trimming sections is swallowed by the empty catch above, so
                // the export still runs on whatever remains. SaveAs2 with wdFormatXPS writes a
                // fixed-layout XPS file at saveFilename; the trimmed .docx copy itself is not
                // saved.
                doc.SaveAs2(ref saveFilename, ref FileFormat,
                            ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING,
                            ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING,
                            ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING);

                // Marks the document as unchanged so that Close, whose SaveChanges argument is
                // left at its default, neither prompts nor writes the trimmed content back into
                // the temp .docx.
                doc.Saved = true;

                doc.Close(ref MISSING, ref MISSING, ref MISSING);

                // The XPS package is opened read-only, and the using block disposes it before the
                // finally block below tries to delete the file.
                using (XpsDocument xpsDoc = new XpsDocument(saveFilename.ToString(), FileAccess.Read))
                {
                    FixedDocumentSequence seq = xpsDoc.GetFixedDocumentSequence();

                    DocumentReferenceCollection refs = seq.References;


                    // Loops over the sequence's document references and loads each one, but pages
                    // are taken from the paginator of the whole sequence, so every pass of this
                    // loop renders all pages of the sequence.
                    foreach (DocumentReference docRef in refs)
                    {
                        docRef.GetDocument(false);


                        // Page i is written as path\idname-i.png, counting from 0, so a section
                        // that prints on two pages gives idname-0.png and idname-1.png.
                        int imax = seq.DocumentPaginator.PageCount;

                        for (int i = 0; i < imax; ++i)
                        {
                            // FixedPageを取得
                            FixedPage page = (FixedPage)seq.DocumentPaginator.GetPage(i).Visual;

                            Bitmap bmp = TranslateBitmap(page);
                            bmp.Save(path + "\\" + idname + "-" + i.ToString() + ".png");
                            bmp.Dispose();
                        }
                    }
                }
            }
            catch 
            { 
                // Rethrows after the finally block has cleaned up, so errors reach the caller;
                // SaveQuestion catches them per section and reports them. CreatePreview swallows
                // its errors instead.
                throw;
            }
            finally
            {
                string curUser = Environment.UserDomainName + "\\" + Environment.UserName;

                try
                {
                    File.Delete(filename.ToString());
                    AddFileSecurity(saveFilename.ToString(), curUser, FileSystemRights.FullControl, AccessControlType.Allow);
                    File.Delete(saveFilename.ToString());
                }
                catch
                { }
            }
        }



        /// <summary>
        /// プレビューファイルの作成
        /// </summary>
        /// <param name="fullPath"></param>
        /// <param name="outPath"></param>
        /// <param name="infname"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public static void CreatePreview(string fullPath, string outPath, string infname)
        {
            // Runs the same pipeline as CreateQuestionPreview, but without trimming sections: the
            // whole document at fullPath is copied to temp, exported to XPS, and every page is
            // saved as outPath\infname-N.png with N counting from 0.
            object filename = Path.GetTempPath() + "resta_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-ffff ") + ".docx";
            object saveFilename = Path.GetTempPath() + "resta_" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss-ffff ") + ".xps";

            File.Copy(fullPath, filename.ToString(), true);
                     

            Application app = Globals.ThisAddIn.Application;

            object FileFormat = Word.WdSaveFormat.wdFormatXPS;

            // Every exception in the conversion ends in the empty catch below, so a failed preview
            // leaves no new PNGs and the method still returns normally; SavePrint, SaveTemplate
            // and SaveNameColumn continue as if it had succeeded.
            try
            {
                //ドキュメントにアクセスするときに警告が出て画像張り付けなどの編集ができなくなるため
                Microsoft.Office.Interop.Word.Document doc = app.Documents.Open(ref filename, ref MISSING, ref MISSING, ref MISSING,
                    ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref FALSE, ref MISSING,
                    ref MISSING, ref MISSING, ref MISSING);


                doc.Activate();
                doc.ActiveWindow.View.Type = Microsoft.Office.Interop.Word.WdViewType.wdPrintView;


                doc.SaveAs2(ref saveFilename, ref FileFormat,
                            ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING,
                            ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING,
                            ref MISSING, ref MISSING, ref MISSING, ref MISSING, ref MISSING);

                doc.Saved = true;

                doc.Close(ref MISSING, ref MISSING, ref MISSING);

                using (XpsDocument xpsDoc = new XpsDocument(saveFilename.ToString(), FileAccess.Read))
                {
                    FixedDocumentSequence seq = xpsDoc.GetFixedDocumentSequence();

                    DocumentReferenceCollection refs = seq.References;


                    foreach (DocumentReference docRef in refs)
                    {
                        docRef.GetDocument(false);


                        int imax = seq.DocumentPaginator.PageCount;

                        for (int i = 0; i < imax; ++i)
                        {
                            // FixedPageを取得
                            FixedPage page = (FixedPage)seq.DocumentPaginator.GetPage(i).Visual;

                            Bitmap bmp = TranslateBitmap(page);
                            // SavePrint passes '<printID>-Prn' as infname, so its pages become
                            // <printID>-Prn-0.png onward, the pattern that SavePrint and
                            // DeleteWord search for when old previews are removed.
                            bmp.Save(outPath + "\\" + infname + "-" + i.ToString() + ".png");
                            bmp.Dispose();
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Cleanup matches CreateQuestionPreview: the temp .docx is deleted, the XPS is
                // given an access rule and then deleted, and failures are ignored.
                string curUser = Environment.UserDomainName + "\\" + Environment.UserName;

                try
                {
                    File.Delete(filename.ToString());
                    AddFileSecurity(saveFilename.ToString(), curUser, FileSystemRights.FullControl, AccessControlType.Allow);
                    File.Delete(saveFilename.ToString());
                }
                catch
                {}
            }
        }

        /// <summary>
        /// FixedPageをBitmapへ変換
        /// </summary>
        /// <param name="fixedPage">FixedPage</param>
        /// <returns>Bitmap</returns>
        private static Bitmap TranslateBitmap(FixedPage fixedPage)
        {
            Bitmap retBmp = null;

            // ページサイズ取得
            var pageSize = new System.Windows.Size(fixedPage.Width, fixedPage.Height);

            // FixedPageレイアウト更新
            fixedPage.Measure(pageSize);
            // A FixedPage taken from a paginator is not hosted in any window, so it has no layout
            // of its own. Measure and Arrange at the page's own size, followed by UpdateLayout,
            // lay out its children before they are rendered.
            fixedPage.Arrange(new Rect(new System.Windows.Point(), pageSize));
            fixedPage.UpdateLayout();

            // DrawingVisualからBimapへ変換

            var bmp = new RenderTargetBitmap(
                (int)pageSize.Width,
                (int)pageSize.Height,
                96,
                96,
                System.Windows.Media.PixelFormats.Default);
            // The bitmap size is the page's width and height in device-independent units,
            // truncated to int, at 96 DPI, so one unit is one pixel: an A4 page of about 793.7 by
            // 1122.5 units becomes a 793 by 1122 pixel image.
            bmp.Render(fixedPage);

            BitmapEncoder encoder = new PngBitmapEncoder();

            // エンコーダに描画結果を格納
            // ※RenderTargetBitmap型から直接System.Drawing.Bitmapに変換できない
            BitmapFrame bmpFrame = BitmapFrame.Create(bmp);
            encoder.Frames.Add(bmpFrame);

            // 一時メモリストリーム
            using (var ms = new System.IO.MemoryStream())
            {
                // メモリストリームに保存
                encoder.Save(ms);
                // Rewinds the stream after encoding, so the GDI+ Bitmap reads the PNG from its
                // first byte rather than from the end where Save left the position.
                ms.Position = 0;

                // System.Drawing.Bitmapに格納する（ストリームを閉じた後も使えるよう複製する）
                using (var streamBmp = new System.Drawing.Bitmap(ms))
                {
                    retBmp = new System.Drawing.Bitmap(streamBmp);
                }
            }
            // The caller owns the returned Bitmap and has to dispose it; both preview methods
            // dispose it right after saving it to disk.
            return retBmp;
        }


        /// <summary>
        /// 新規Wordドキュメント名を作成
        /// </summary>
        /// <param name="strBunrui">問題ならば'Q' or 'P'</param>
        /// <returns></returns>
        /// <remarks></remarks>
        public static string GetNewDocumentName(string strBunrui)
        {
            // Builds the next unused name for a new document of kind strBunrui and records it in
            // DocumentsList, which IsMyDocument checks later.
            string strNewName = null;
            int intNo = 0;
            int intSaiNo = 0;

            // Finds the highest number after the last '_' among names that contain strBunrui
            // anywhere. With DocumentsList {'新規Q_1', '新規Q_3', '新規P_2'} and strBunrui 'Q', the
            // maximum is 3. A name such as 'abcQ' has no '_', so the whole name reaches int.Parse,
            // which throws, and the empty catch skips that name.
            foreach (string s in Globals.ThisAddIn.DocumentsList)
            {
                if (s.Contains(strBunrui))
                {
                    try
                    {
                        int i = s.LastIndexOf("_");
                        string strNo = s.Substring(i + 1);

                        intNo = int.Parse(strNo);

                        if (intSaiNo < intNo)
                        {
                            intSaiNo = intNo;
                        }
                    }
                    catch
                    { }
                }
            }

            // With no matching names the maximum stays 0, so the first name of each kind ends in
            // '_1'; in the example above the result is '新規Q_4'.
            intSaiNo += 1;
            strNewName = "新規" + strBunrui + "_" + intSaiNo.ToString();
            // Adding the name here means the next call counts it, so two calls in a row for the
            // same kind return '_1' and then '_2'.
            Globals.ThisAddIn.DocumentsList.Add(strNewName);

            return strNewName;
        }

        /// <summary>
        /// Removes the extension after the last '.' and looks up the rest in DocumentsList:
        /// '新規Q_4.docx' matches an entry '新規Q_4'. A name without '.' makes Substring throw, and a
        /// null name throws too; both are caught and give false.
        /// </summary>
        public static bool IsMyDocument(string strDocName)
        {
            bool ret = false;

            try
            {
                string s = strDocName.Substring(0, strDocName.LastIndexOf("."));

                if (Globals.ThisAddIn.DocumentsList.Contains(s))
                {
                    return true;
                }
            }
            catch
            { }
            return ret;
        }


        /// <summary>
        /// Maps a document name to its task-pane title, makes every pane with that title visible
        /// and returns the title, or returns null when no pane matches or the name cannot be
        /// parsed.
        /// </summary>
        public static string GetPanelName(string strDocName)
        {
            string retPanelName = null;
            string strPanelTitle = null;
            string strTitle = null;

            try
            {
                // For '新規プリント_2.docx' the name without extension is '新規プリント_2' and the part after
                // the last '_' is '2', so the pane title looked for is 'プリント作成_2'; a name
                // containing '問題' gives '問題作成_2' instead.
                string s = strDocName.Substring(0, strDocName.LastIndexOf("."));
                int i = s.LastIndexOf("_");
                string strNo = s.Substring(i + 1);

                // 'プリント' is tested first, so a name containing both words maps to a print pane; a
                // name with neither word leaves strPanelTitle null.
                if (s.Contains("プリント"))
                {
                    strPanelTitle = "プリント作成_" + strNo;
                }
                else if (s.Contains("問題"))
                {
                    strPanelTitle = "問題作成_" + strNo;
                }

                // The loop does not stop at the first match: every pane with the title is shown
                // and the title of the last match is returned.
                for (int j = 0; j < Globals.ThisAddIn.CustomTaskPanes.Count; j++)
                {
                    strTitle = Globals.ThisAddIn.CustomTaskPanes[j].Title;
                    if (strTitle == strPanelTitle)
                    {
                        Globals.ThisAddIn.CustomTaskPanes[j].Visible = true;
                        retPanelName = strTitle;
                    }
                }
            }
            catch
            { }

            return retPanelName;
        }

        //作成ペインを削除する
        public static void DeleteCustomPanes(string strDocName)
        {
            // Removes the first task pane whose title, with '作成' removed, equals the document name
            // without its extension and without '新規'. Pane '問題作成_3' and document '新規問題_3.docx'
            // both reduce to '問題_3', so that pane is removed.
            for (int i = 0; i < Globals.ThisAddIn.CustomTaskPanes.Count; i++)
            {

                // An exception for one pane, such as one thrown for a document name without '.',
                // is ignored, and the next pane is tried.
                try
                {
                    string strPaneNo = Globals.ThisAddIn.CustomTaskPanes[i].Title;
                    strPaneNo = strPaneNo.Replace("作成", "");

                    string strDocNo = strDocName.Substring(0, strDocName.LastIndexOf("."));
                    strDocNo = strDocNo.Replace("新規", "");
                    if (strPaneNo == strDocNo)
                    {
                        // The loop ends right after RemoveAt, because removing a pane shifts every
                        // later pane down one index and changes Count.
                        Globals.ThisAddIn.CustomTaskPanes.RemoveAt(i);

                        break;
                    }
                }
                catch 
                { }
            }
        }

        /// <summary>
        /// プリント登録
        /// </summary>
        /// <param name="strPanelTitle"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public static int SavePrint(string strPanelTitle)
        {
            // Returns -9 when the user declines a prompt or the database backup fails, -1 when a
            // database step fails, and 0 otherwise. It also returns 0 without doing anything when
            // no pane has the title strPanelTitle.
            int rtn = 0;

            DateTime dt = DateTime.Now;
            string sMes = "プリントタイトル、登録先を確認してください。" + '\n' + "よろしいですか？";

            // The user confirms before any lookup or write happens; answering No returns -9 at
            // once.
            DialogResult result = MessageBox.Show(sMes, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.No)
            {
                return -9;
            }

            UserForms.UserControl_MakePrint inputForm = null;

            // If several panes share the title, the last one wins; the cast requires that pane to
            // host a UserControl_MakePrint.
            for (int i = 0; i < Globals.ThisAddIn.CustomTaskPanes.Count; i++)
            {
                if (Globals.ThisAddIn.CustomTaskPanes[i].Title == strPanelTitle)
                {
                    inputForm = (UserControl_MakePrint)Globals.ThisAddIn.CustomTaskPanes[i].Control;
                }
            }


            if (inputForm != null)
            {
                string strMy = "マイデータ";
                string inkyokaID = inputForm.GetKyokaID();
                string printTitle = inputForm.GetTitle();
                // dt was read when the method started, so the stored file name is the title plus
                // that time, for example 'Unit1_<yyyyMMdd-HHmmss>.docx' for the title 'Unit1'.
                string inFileName = printTitle + "_" + dt.ToString("yyyyMMdd-HHmmss") + ".docx";
                // strPrintID starts as a new ID from ClsDB.GetPrintID2 and is replaced by the
                // existing print's ID when an existing print with the same title is overwritten
                // below.
                string strPrintID = ClsDB.GetPrintID2(inkyokaID, 2);
                string strPTemplate = ClsDB.GetPTemplateID(inkyokaID, inputForm.GetTemplate());

                string RootPath = ClsDB.GetSettings("RootFolder");
                string path = RootPath + "\\" + inkyokaID;
                string filename = path + "\\print_category.xml";
                ClsXml print_xml = new ClsXml(filename);

                string strCategory = "";
                // The category comes from add-in state rather than from the pane; a null
                // PrintCategry is stored as an empty string.
                if (Globals.ThisAddIn.PrintCategry != null)
                {
                    strCategory = Globals.ThisAddIn.PrintCategry;
                }


                filename = path + "\\print_directory.xml";
                print_xml = new ClsXml(filename);
                string directroy = inputForm.GetFolder();
                // The pane returns the folder path with '>' between levels; after the replacement
                // 'A>B' becomes 'A\B', which is both the lookup key for print_directory.xml here
                // and the relative folder under my_print used when saving.
                directroy = directroy.Replace(">", "\\");
                string strDirectory = print_xml.GetXmlTagID(directroy, "マイプリント");


                //名前欄xmlデータの作成
                string question = inputForm.GetName_Q();
                // Each of the three name selections is turned into an ID by ClsDB.GetPNamesID: the
                // question name goes into name_id, the answer name into name_ans_id and the column
                // name into name_col_id.
                string strNameQ = ClsDB.GetPNamesID(inkyokaID, question);

                string ans = inputForm.GetName_A();
                string strNameA = ClsDB.GetPNamesID(inkyokaID, ans);

                string column = inputForm.GetName_C();
                string strNameC = ClsDB.GetPNamesID(inkyokaID, column);


                //プリント内問題一覧
                DataGridView dgv = inputForm.GetDataGrid();


                // Cleared before the duplicate check, so OverWrite_F is true afterwards only when
                // this run replaces an existing print, with OverWrite_ID set at the same time.
                Globals.ThisAddIn.OverWrite_F = false;


                //DBを退避させる
                string sysavelRoot;
                string dbFile;

                string backFolder;
                string backFile;

                try
                {
                    // Copies Repository.sdf for this kyokaID into TempFolder\BACK\<kyokaID>,
                    // replacing an earlier copy, before any database row is deleted or inserted.
                    // Any failure ends the method with -9. The copy sits in a subfolder of BACK,
                    // and the clean-ups of BACK in DeleteWord and SaveQuestion list only top-level
                    // files, so they leave it in place.
                    sysavelRoot = ClsDB.GetSysavelRoot();
                    dbFile = sysavelRoot + "\\sysavel\\" + inkyokaID + "\\Repository.sdf";

                    backFolder = ClsDB.GetSettings("TempFolder") + "\\BACK\\" + inkyokaID;
                    backFile = backFolder + "\\Repository.sdf";
                    if (!Directory.Exists(backFolder))
                    {
                        Directory.CreateDirectory(backFolder);
                    }
                    File.Copy(dbFile, backFile, true);
                }
                catch
                {
                    MessageBox.Show("DB退避エラーが発生しました！");
                    return -9;
                }


                //------------------同タイトル場合は削除
                string fname = ClsDB.IsPrintTitleDuplicat(inkyokaID, printTitle);
                // A non-null result means a print with this title already exists; fname is its
                // stored file name, shown in the prompt and passed to DeleteWord.
                if (fname != null)
                {
                    DialogResult kakunin = MessageBox.Show(@"タイトル[" + printTitle + @"]は既にファイル名 [" + fname + @"]で登録されています。" + '\n' + "上書き登録しますか?", "確認", MessageBoxButtons.YesNo);
                    if (kakunin == DialogResult.No)
                    {
                        return -9;
                    }

                    string inPrintID = ClsDB.GetPrintIDFromTitle(inkyokaID, printTitle);
                    int rtnPrint;
                    int rtnList;
                    // The old rows are deleted through ClsDB before the new insert. If either
                    // delete reports a non-zero result, the method returns -1 before writing
                    // anything new or touching any file.
                    rtnPrint = ClsDB.DeletePrint(inkyokaID, inPrintID);
                    rtnList = ClsDB.DeletePrintList(inkyokaID, inPrintID);

                    if (rtnPrint != 0 || rtnList != 0)
                    {
                        return -1;
                    }



                    // ここにファイル削除
                    DeleteWord(inkyokaID, inPrintID, fname, strDirectory);


                    // DeleteWord receives strDirectory, the directory code taken from the current
                    // pane, and looks for the old file in that folder. The old print's ID is then
                    // reused, so the new print takes over the deleted print's ID, folder and file
                    // names.
                    strPrintID = inPrintID;

                    Globals.ThisAddIn.OverWrite_F = true;
                    Globals.ThisAddIn.OverWrite_ID = inPrintID;
                }

                //from DB Preffix -->雛型処理へ渡す情報
                string connectString = ClsDB.GetConnectStringKyoka(inkyokaID);

                // Inserts the prints row. The using block disposes the connection, and the finally
                // block closes it on both success and SqlCeException; only SqlCeException is
                // caught, so any other exception leaves the method.
                using (SqlCeConnection connection = new SqlCeConnection(connectString))
                {
                    try
                    {
                        // 指定した接続文字列で接続を開く
                        connection.Open();

                        // 更新用のSQLステートメント
                        string insert = "INSERT INTO prints (id, title, directory_code, category_code, template_id, name_id, name_col_id, name_ans_id, my_flg, created, modified, filename) VALUES (@ID, @TITLE, @DIRECTORY, @CATEGORY, @TEMPLATEID, @NAMEID, @NAMEIDC, @NAMEIDA, @MYFLG, @CREATED, @MODIFIED, @FILENAME)";

                        // 更新用コマンドを作成
                        SqlCeCommand command = new SqlCeCommand(insert, connection);

                        // パラメーター

                        List<SqlCeParameter> list = new List<SqlCeParameter>() {
                            new SqlCeParameter("@ID", strPrintID),
                            new SqlCeParameter("@TITLE", printTitle),
                            new SqlCeParameter("@DIRECTORY", strDirectory),
                            new SqlCeParameter("@CATEGORY", strCategory),
                            new SqlCeParameter("@TEMPLATEID", strPTemplate),        //要素追加
                            new SqlCeParameter("@NAMEID", strNameQ),
                            new SqlCeParameter("@NAMEIDC", strNameC),
                            new SqlCeParameter("@NAMEIDA", strNameA),
                            new SqlCeParameter("@MYFLG", strMy),
                            new SqlCeParameter("@CREATED", DateTime.Now),
                            new SqlCeParameter("@MODIFIED", DateTime.Now),
                            new SqlCeParameter("@FILENAME", inFileName)
                        };

                        foreach (SqlCeParameter param in list)
                        {
                            command.Parameters.Add(param);
                        }

                        // 更新用SQLを実行
                        command.ExecuteNonQuery();
                    }
                    catch (SqlCeException sx)
                    {
                        // After an insert error rtn is -1, and the check after the using block
                        // returns before the print list or any file is written.
                        MessageBox.Show(sx.Message);
                        rtn = -1;
                    }
                    finally
                    {
                        // 接続を閉じる
                        connection.Close();
                    }
                }

                if (rtn != 0)
                {
                    return rtn;
                }

                //DB処理でエラーが生じた場合は、DB戻しバックアップしたDBをそのまま戻す
                if (SavePrintList(dgv, inkyokaID, strPrintID) != 0)
                {
                    // If writing the question list fails, DeletePrintData removes the print_list
                    // rows written so far and the prints row just inserted, and -1 is returned
                    // before any file is saved.
                    DeletePrintData(inkyokaID, strPrintID);
                    rtn = -1;
                    return rtn;
                }

                //wordファイルの保存　→マイプリントフォルダ
                string orgWordName = Globals.ThisAddIn.Application.ActiveDocument.Name;

                // The target is <my_print folder>\<directory>\<title>_<timestamp>.docx; the folder
                // is not created here, so it has to exist already for SaveAs2 to succeed.
                string mypath = ClsDB.GetPathName(inkyokaID, "my_print", false);
                mypath = mypath + "\\" + directroy + "\\" + inFileName;


                //格納するセキュリティレベルによってはネットワークフォルダへの保存が格納する時間だけ上位セキュリティに引っかかってしまう。
                Globals.ThisAddIn.DocumentSave_F = true;

                //一旦、上位フォルダに保存
                Object FileName1 = mypath;

                // Each remaining SaveAs2 parameter is passed by ref, so each gets its own Missing
                // object.
                object Missing000 = System.Reflection.Missing.Value;
                object Missing001 = System.Reflection.Missing.Value;
                object Missing002 = System.Reflection.Missing.Value;
                object Missing003 = System.Reflection.Missing.Value;
                object Missing004 = System.Reflection.Missing.Value;
                object Missing005 = System.Reflection.Missing.Value;
                object Missing006 = System.Reflection.Missing.Value;
                object Missing007 = System.Reflection.Missing.Value;
                object Missing008 = System.Reflection.Missing.Value;
                object Missing009 = System.Reflection.Missing.Value;
                object Missing010 = System.Reflection.Missing.Value;
                object Missing011 = System.Reflection.Missing.Value;
                object Missing012 = System.Reflection.Missing.Value;
                object Missing013 = System.Reflection.Missing.Value;
                object Missing014 = System.Reflection.Missing.Value;
                object Missing015 = System.Reflection.Missing.Value;

                // Three saves follow in this order: to the my_print path, to the print folder as
                // <ID>.docx, then to TempFolder under the original name. After the last one the
                // open document refers to the TempFolder copy, so later edits and saves by the
                // user go to that copy rather than to the two registered files.
                Word._Document wordDoc = Globals.ThisAddIn.Application.ActiveDocument;

                wordDoc.SaveAs2(
                         ref FileName1, ref Missing000, ref Missing001,
                         ref Missing002, ref Missing003, ref Missing004,
                         ref Missing005, ref Missing006, ref Missing007,
                         ref Missing008, ref Missing009, ref Missing010,
                         ref Missing011, ref Missing012, ref Missing013,
                         ref Missing014, ref Missing015
                        );


                //保存ディレクトリの作成（プリント本体をプリント保存先に保存）
                string printsPath = ClsDB.GetPathName(inkyokaID, "print", true);
                // Print files are grouped by the third character of the ID: an ID whose third
                // character is '7' is stored in a subfolder named '7000', created if it does not
                // exist. An ID shorter than three characters makes Substring throw.
                string subFolder = strPrintID.Substring(2, 1) + "000";
                printsPath = printsPath + "\\" + subFolder;
                if (!Directory.Exists(printsPath))
                {
                    Directory.CreateDirectory(printsPath);
                }

                string FileName2 = printsPath + "\\" + strPrintID + ".docx";

                object FileName2a = FileName2;

                Globals.ThisAddIn.DocumentSave_F = true;
                object Missing100 = System.Reflection.Missing.Value;
                object Missing101 = System.Reflection.Missing.Value;
                object Missing102 = System.Reflection.Missing.Value;
                object Missing103 = System.Reflection.Missing.Value;
                object Missing104 = System.Reflection.Missing.Value;
                object Missing105 = System.Reflection.Missing.Value;
                object Missing106 = System.Reflection.Missing.Value;
                object Missing107 = System.Reflection.Missing.Value;
                object Missing108 = System.Reflection.Missing.Value;
                object Missing109 = System.Reflection.Missing.Value;
                object Missing110 = System.Reflection.Missing.Value;
                object Missing111 = System.Reflection.Missing.Value;
                object Missing112 = System.Reflection.Missing.Value;
                object Missing113 = System.Reflection.Missing.Value;
                object Missing114 = System.Reflection.Missing.Value;
                object Missing115 = System.Reflection.Missing.Value;

                Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(
                         ref FileName2a, ref Missing100, ref Missing101,
                         ref Missing102, ref Missing103, ref Missing104,
                         ref Missing105, ref Missing106, ref Missing107,
                         ref Missing108, ref Missing109, ref Missing110,
                         ref Missing111, ref Missing112, ref Missing113,
                         ref Missing114, ref Missing115
                        );


                //ローカル（TEMP）に再保存
                string tempFolder = ClsDB.GetSettings("TempFolder");
                string FileName3 = tempFolder + "\\" + orgWordName;

                object FileName3a = FileName3;

                Globals.ThisAddIn.DocumentSave_F = true;
                object Missing200 = System.Reflection.Missing.Value;
                object Missing201 = System.Reflection.Missing.Value;
                object Missing202 = System.Reflection.Missing.Value;
                object Missing203 = System.Reflection.Missing.Value;
                object Missing204 = System.Reflection.Missing.Value;
                object Missing205 = System.Reflection.Missing.Value;
                object Missing206 = System.Reflection.Missing.Value;
                object Missing207 = System.Reflection.Missing.Value;
                object Missing208 = System.Reflection.Missing.Value;
                object Missing209 = System.Reflection.Missing.Value;
                object Missing210 = System.Reflection.Missing.Value;
                object Missing211 = System.Reflection.Missing.Value;
                object Missing212 = System.Reflection.Missing.Value;
                object Missing213 = System.Reflection.Missing.Value;
                object Missing214 = System.Reflection.Missing.Value;
                object Missing215 = System.Reflection.Missing.Value;

                //プリント本体をローカル保存
                Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(
                         ref FileName3a, ref Missing200, ref Missing201,
                         ref Missing202, ref Missing203, ref Missing204,
                         ref Missing205, ref Missing206, ref Missing207,
                         ref Missing208, ref Missing209, ref Missing210,
                         ref Missing211, ref Missing212, ref Missing213,
                         ref Missing214, ref Missing215
                        );


                //ファイル内の画像プレビュー作成
                string pngfilename = strPrintID + "-Prn";

                // Old previews <ID>-Prn-*.png in the print folder are removed before new ones are
                // drawn, so a print that has gone from three pages to two keeps no old third
                // image. Each file gets an access rule before deletion, and a failure on one file
                // is skipped.
                try
                {
                    string curUser = Environment.UserDomainName + "\\" + Environment.UserName;

                    foreach (string fn in Directory.GetFiles(printsPath + @"\", pngfilename + "-*.png"))
                    {
                        try
                        {
                            AddFileSecurity(fn, curUser, FileSystemRights.FullControl, AccessControlType.Allow);
                            File.Delete(fn);

                        }
                        catch
                        { }
                    }
                }
                catch
                { }

                // The preview is made from the my_print copy, which the open document no longer
                // refers to after the later saves, and written next to <ID>.docx in the print
                // folder. CreatePreview swallows its own errors, so rtn stays 0 even if no PNG was
                // produced.
                ClsWord.CreatePreview(mypath, printsPath, pngfilename);
            }


            return rtn;
        }


        /// <summary>
        /// 問題登録
        /// </summary>
        /// <param name="strPanelTitle"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public static int SaveQuestion(string strPanelTitle)
        {
            // Returns -9 for rejected input or a declined overwrite, -1 for database or preview
            // errors, and 0 on success. Unlike SavePrint, it asks for no initial confirmation and
            // makes no database backup.
            int rtn = 0;

            DateTime dt = DateTime.Now;
            List<string> childList = new List<string>();

            string tag, controlText, tagValuePair, propertyValue;

            UserControl_MakeQuestion inputForm = null;

            //作成要請画面 Findpanel
            for (int i = 0; i < Globals.ThisAddIn.CustomTaskPanes.Count; i++)
            {
                if (Globals.ThisAddIn.CustomTaskPanes[i].Title == strPanelTitle)
                {
                    inputForm = (UserControl_MakeQuestion)Globals.ThisAddIn.CustomTaskPanes[i].Control;
                }
            }


            // Requires a pane titled strPanelTitle that hosts a UserControl_MakeQuestion; a
            // non-zero result from NyuryokuCheck stops the method with -9 before anything is
            // written.
            int rt = inputForm.NyuryokuCheck();
            if (rt != 0)
            {
                return -9;
            }

            string strMy = "マイデータ";

            // Every ID, path, table and file name below is keyed by this kyokaID from the pane.
            string inkyokaID = inputForm.GetKyokaID();

            //ファイル・タイトルはtitle＋yyyyMMdd-HHmmss.docxの形
            string inQuestionID = ClsDB.GetMondaiID2(inkyokaID, 2);

            // These checks run after the new ID has been requested: an empty title, an empty
            // category, or a GetCategory call that throws each show a message and return -9.
            string questionTitle = inputForm.GetTitle();
            if (questionTitle.Length == 0)
            {
                MessageBox.Show("タイトルを入力してください！", "確認");
                return -9;
            }

            string questionCategory;

            try
            {
                questionCategory = inputForm.GetCategory();
            }
            catch
            {
                MessageBox.Show("カテゴリを選択してください！", "確認");
                return -9;
            }
            
            if (questionCategory.Length == 0)
            {
                MessageBox.Show("カテゴリを選択してください！", "確認");
                return -9;
            }



            // dt was read when the method started, so the file name is the title plus
            // '_<yyyyMMdd-HHmmss>.docx' for that moment.
            string inFileName = questionTitle + "_" + dt.ToString("yyyyMMdd-HHmmss") + ".docx";

            FlowLayoutPanel fpanel = inputForm.GetFlowPanel();

            //************************************************************************
            //同タイトル場合は削除
            //************************************************************************
            string fname = ClsDB.IsQuestionTitleDuplicat(inkyokaID, questionTitle);
            // An existing question with the same title is replaced only after the user agrees; No
            // returns -9 before anything is deleted.
            if (fname != null)
            {

                DialogResult kakunin = MessageBox.Show(@"タイトル[" + questionTitle + @"]は既に、" + '\n' + @"ファイル名 [" + fname + @"]で登録されています。" + '\n' + "上書き登録しますか?", "確認", MessageBoxButtons.YesNo);
                if (kakunin == DialogResult.No)
                {
                    return -9;
                }

                string inQuestionID2 = ClsDB.GetQuestionIDFromTitle(inkyokaID, questionTitle);

                int rtnQuestion;
                int rtnList;
                // The old database rows are deleted first; a non-zero result from either delete
                // returns -1 before any file is moved.
                rtnQuestion = ClsDB.DeleteQuestion(inkyokaID, inQuestionID2);
                rtnList = ClsDB.DeleteQuestionList(inkyokaID, inQuestionID2);
                if (rtnQuestion != 0 || rtnList != 0)
                {
                    return -1;
                }



                //登録済みファイルをバックアップしておく
                #region 復旧情報をバックアップ-->

                try
                {
                    string questionPath = ClsDB.GetPathName(inkyokaID, "question", true);

                    // The old question's files are in <question folder>\<third ID character>000,
                    // for example '5000' when the third character is '5'.
                    string questionFolder = inQuestionID2.Substring(2, 1) + "000";
                    questionFolder = questionPath + "\\" + questionFolder;

                    string curUser = Environment.UserDomainName + "\\" + Environment.UserName;


                    //一旦 TEMPのにあるファイルをすべて削除する。-->
                    string backFolder = ClsDB.GetSettings("TempFolder") + @"\BACK";
                    // The top level of TempFolder\BACK is emptied first, giving each file an
                    // access rule before deletion; subfolders, such as the per-kyokaID database
                    // copy made by SavePrint, are not touched because GetFiles does not recurse.
                    // Every error in this backup step is ignored.
                    foreach (string fn in Directory.GetFiles(backFolder))
                    {
                        try
                        {
                            AddFileSecurity(fn, curUser, FileSystemRights.FullControl, AccessControlType.Allow);
                            File.Delete(fn);

                        }
                        catch
                        { }
                    }

                    //登録データのxml、プレビューファイルを、一旦、すべて一時ファイルに退避する-->
                    foreach (string fn in Directory.GetFiles(questionFolder + @"\", inQuestionID2 + "-*"))
                    {
                        try
                        {
                            string fileName = Path.GetFileName(fn);
                            string backFile = backFolder + @"\" + fileName;

                            // For each file named <oldID>-*, the copy into BACK is made before the
                            // delete, so a file is removed only after its backup exists; a failed
                            // copy skips the delete for that file.
                            File.Copy(fn, backFile, true);


                            AddFileSecurity(fn, curUser, FileSystemRights.FullControl, AccessControlType.Allow);
                            File.Delete(fn);

                        }
                        catch
                        { }
                    }

                }
                catch
                { }


                #endregion

                // The replaced question's ID is reused for every row and file below, and the
                // overwrite flags record it in add-in state.
                inQuestionID = inQuestionID2;
                Globals.ThisAddIn.OverWrite_F = true;
                Globals.ThisAddIn.OverWrite_ID = inQuestionID2;
            }

            foreach (Control ct in fpanel.Controls)
            {
                // The control kind is the last segment of its full type name:
                // 'System.Windows.Forms.TextBox' gives 'TextBox'. Controls of any other kind at
                // this level are ignored.
                string uType = ct.GetType().ToString();
                uType = uType.Substring(uType.LastIndexOf(".") + 1);


                switch (uType)
                {
                    case "TextBox":
                        {
                            TextBox tb = (TextBox)ct;
                            // Every handled control needs a non-null Tag, because Tag.ToString()
                            // is called on it. Text and combo boxes add 'tag|text' only when the
                            // text is not empty, so blank fields store no property.
                            tag = tb.Tag.ToString();
                            controlText = tb.Text;
                            //中身あるもの　childmode = 0
                            if (controlText.Length > 0)
                            {
                                tagValuePair = tag + "|" + controlText;
                                childList.Add(tagValuePair);
                            }
                        }
                        break;
                    case "ComboBox":
                        {
                            ComboBox cb = (ComboBox)ct;
                            tag = cb.Tag.ToString();
                            controlText = cb.Text;
                            //中身あるもの　childmode = 0
                            if (controlText.Length > 0)
                            {
                                tagValuePair = tag + "|" + controlText;
                                childList.Add(tagValuePair);
                            }
                        }
                        break;
                    // Top-level check boxes always add an entry, 'tag|1' when checked and 'tag|0'
                    // when not; their Text is read but not stored.
                    case "CheckBox":
                        {

                            CheckBox cb = (CheckBox)ct;
                            controlText = cb.Text;
                            tag = cb.Tag.ToString();
                            if (cb.Checked)
                            {
                                tagValuePair = tag + @"|1";
                                //中身あるもの　childmode = 0
                                childList.Add(tagValuePair);
                            }
                            else
                            {
                                tagValuePair = tag + @"|0";
                                //中身あるもの　childmode = 0
                                childList.Add(tagValuePair);
                            }
                        }
                        break;
                    case "FlowLayoutPanel":
                        {
                            // Inside a nested FlowLayoutPanel only checked check boxes and radio
                            // buttons add entries, and they store their Text rather than 1 or 0: a
                            // checked box with Tag 'level' and Text 'A' gives 'level|A'. Unchecked
                            // controls add nothing, and panels nested deeper than this are not
                            // read.
                            foreach (Control cc in ct.Controls)
                            {

                                string ccType = cc.GetType().ToString();
                                ccType = ccType.Substring(ccType.LastIndexOf(".") + 1);

                                switch (ccType)
                                {
                                    case "CheckBox":
                                        {
                                            CheckBox cb = (CheckBox)cc;
                                            controlText = cb.Text;
                                            tag = cb.Tag.ToString();
                                            if (cb.Checked)
                                            {
                                                tagValuePair = tag + "|" + controlText;
                                                //中身あるもの　childmode = 0
                                                childList.Add(tagValuePair);
                                            }
                                        }
                                        break;
                                    case "RadioButton":
                                        {
                                            RadioButton rb = (RadioButton)cc;
                                            controlText = rb.Text;
                                            tag = rb.Tag.ToString();
                                            if (rb.Checked)
                                            {
                                                tagValuePair = tag + "|" + controlText;
                                                //中身あるもの　childmode = 0
                                                childList.Add(tagValuePair);
                                            }

                                        }
                                        break;
                                }
                            }
                        }
                        break;
                }

            }




            //childlistの内容をDBに格納
            foreach (string s in childList)
            {
                // Splits at the first '|': 'note|a|b' gives the tag 'note' and the value 'a|b', so
                // values may contain '|' but tags cannot.
                tag = s.Substring(0, s.IndexOf("|"));
                propertyValue = s.Substring(s.IndexOf("|") + 1);

                // 'title' entries are skipped; the questions row takes its title from GetTitle
                // instead. 'my_flg' sets the my_flg column rather than a property: exactly 'マイデータ'
                // keeps that value, and any other value gives '収録データ'. A later my_flg entry
                // overrides an earlier one.
                if (tag == "title")
                {
                }
                else if (tag == "my_flg")
                {
                    if (propertyValue == "マイデータ")
                    {
                        strMy = "マイデータ";
                    }
                    else
                    {
                        strMy = "収録データ";
                    }
                }
                else
                {
                    // Every other pair is written by ClsDB.PropertySave under the question ID; the
                    // first failure calls DeleteQuestionData, which removes the property_values
                    // rows already written, and returns -1.
                    int rtnx = ClsDB.PropertySave(inkyokaID, inQuestionID, tag, propertyValue);
                    if (rtnx != 0)
                    {
                        DeleteQuestionData(inkyokaID, inQuestionID);
                        return -1;
                    }
                }
            }


            //from DB Preffix -->雛型処理へ渡す情報
            string connectString = ClsDB.GetConnectStringKyoka(inkyokaID);

            // The questions row is inserted after its properties. On SqlCeException the properties
            // are removed with DeleteQuestionData and -1 is returned; the return inside catch
            // still runs the finally that closes the connection.
            using (SqlCeConnection connection = new SqlCeConnection(connectString))
            {
                try
                {
                    // 指定した接続文字列での接続を開く
                    connection.Open();

                    // 更新用のSQLステートメント
                    string insert = "INSERT INTO questions (id, title, category_code, my_flg, created, modified, filename, uppdate) VALUES (@ID, @TITLE, @CATEGORY, @MYFLG, @CREATED, @MODIFIED, @FILENAME, @UPPDATE)";

                    // 更新用コマンドを作成
                    SqlCeCommand command = new SqlCeCommand(insert, connection);

                    // パラメーター
                    List<SqlCeParameter> list = new List<SqlCeParameter>() {
                        new SqlCeParameter("@ID", inQuestionID),
                        new SqlCeParameter("@TITLE", questionTitle),
                        new SqlCeParameter("@CATEGORY", questionCategory),
                        new SqlCeParameter("@MYFLG", strMy),
                        new SqlCeParameter("@CREATED", DateTime.Now),
                        new SqlCeParameter("@MODIFIED", DateTime.Now),
                        new SqlCeParameter("@FILENAME", inFileName),
                        new SqlCeParameter("@UPPDATE", 1)
                    };

                    foreach (SqlCeParameter param in list)
                    {
                        command.Parameters.Add(param);
                    }

                    // 更新用SQLを実行
                    command.ExecuteNonQuery();

                }
                catch (SqlCeException sx)
                {
                    DeleteQuestionData(inkyokaID, inQuestionID);
                    MessageBox.Show(sx.Message);
                    rtn = -1;
                    return rtn;
                }
                finally
                {
                    // 接続を閉じる
                    connection.Close();
                }
            }



            // UppdateGridTbl runs only for a non-empty kyokaID. A non-zero result shows a message
            // and returns -1, and the rows inserted above are not removed on this path.
            if (inkyokaID != "")
            {
                int rtnGrid = ClsDB.UppdateGridTbl(inkyokaID, inQuestionID);
                if (rtnGrid != 0)
                {
                    MessageBox.Show("DB再構築時にエラーが発生しました！");
                    return -1;
                }
            }


            //wordファイルの保存
            string orgWordName = Globals.ThisAddIn.Application.ActiveDocument.Name;
           


            //■ファイル保存処理
            //**************************************************************
            //base fileの保存（wordファイル出力）　　
            //   Tempへ一旦出力して、プレビューなどの情報を作る
            //**************************************************************

            string mypath = ClsDB.GetPathName(inkyokaID, "question", true);
            // Question files go into <question folder>\<third ID character>000, created if
            // missing; this folder receives the section XML files and the PNG previews.
            string subFolder = inQuestionID.Substring(2, 1) + "000";
            mypath = mypath + "\\" + subFolder;
            if (!Directory.Exists(mypath))
            {
                Directory.CreateDirectory(mypath);
            }

            //一旦、上位フォルダに保存
            string tempFolder = ClsDB.GetSettings("TempFolder");


            // The first save writes TempFolder\<ID>.docx, the file every section preview below
            // reads. The second save writes TempFolder\<original name>, after which the open
            // document refers to that second file rather than to the copy the previews read.
            string FileName1 = tempFolder + "\\" + inQuestionID + ".docx";

            object FileName1a = FileName1;
            Globals.ThisAddIn.DocumentSave_F = true;
            object Missing000 = System.Reflection.Missing.Value;
            object Missing001 = System.Reflection.Missing.Value;
            object Missing002 = System.Reflection.Missing.Value;
            object Missing003 = System.Reflection.Missing.Value;
            object Missing004 = System.Reflection.Missing.Value;
            object Missing005 = System.Reflection.Missing.Value;
            object Missing006 = System.Reflection.Missing.Value;
            object Missing007 = System.Reflection.Missing.Value;
            object Missing008 = System.Reflection.Missing.Value;
            object Missing009 = System.Reflection.Missing.Value;
            object Missing010 = System.Reflection.Missing.Value;
            object Missing011 = System.Reflection.Missing.Value;
            object Missing012 = System.Reflection.Missing.Value;
            object Missing013 = System.Reflection.Missing.Value;
            object Missing014 = System.Reflection.Missing.Value;
            object Missing015 = System.Reflection.Missing.Value;

            Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(
                         ref FileName1a, ref Missing000, ref Missing001,
                         ref Missing002, ref Missing003, ref Missing004,
                         ref Missing005, ref Missing006, ref Missing007,
                         ref Missing008, ref Missing009, ref Missing010,
                         ref Missing011, ref Missing012, ref Missing013,
                         ref Missing014, ref Missing015
                        );



            string FileName2 = tempFolder + "\\" + orgWordName;

            object FileName2a = FileName2;


            Globals.ThisAddIn.DocumentSave_F = true;
            object Missing100 = System.Reflection.Missing.Value;
            object Missing101 = System.Reflection.Missing.Value;
            object Missing102 = System.Reflection.Missing.Value;
            object Missing103 = System.Reflection.Missing.Value;
            object Missing104 = System.Reflection.Missing.Value;
            object Missing105 = System.Reflection.Missing.Value;
            object Missing106 = System.Reflection.Missing.Value;
            object Missing107 = System.Reflection.Missing.Value;
            object Missing108 = System.Reflection.Missing.Value;
            object Missing109 = System.Reflection.Missing.Value;
            object Missing110 = System.Reflection.Missing.Value;
            object Missing111 = System.Reflection.Missing.Value;
            object Missing112 = System.Reflection.Missing.Value;
            object Missing113 = System.Reflection.Missing.Value;
            object Missing114 = System.Reflection.Missing.Value;
            object Missing115 = System.Reflection.Missing.Value;


            Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(
                     ref FileName2a, ref Missing100, ref Missing101,
                     ref Missing102, ref Missing103, ref Missing104,
                     ref Missing105, ref Missing106, ref Missing107,
                     ref Missing108, ref Missing109, ref Missing110,
                     ref Missing111, ref Missing112, ref Missing113,
                     ref Missing114, ref Missing115
                    );

            //**************************************************************
            //プレビューファイルの作成
            Microsoft.Office.Interop.Word.Document doc = Globals.ThisAddIn.Application.ActiveDocument;

            // Each section is exported on its own, counting from 1 as Word does. An error in one
            // section is shown and sets rtn to -1, and the loop goes on with the next section.
            for (int i = 1; i <= doc.Sections.Count; i++)
            {
                try
                {
                    string outstr = doc.Sections[i].Range.WordOpenXML; //ワードエリア


                    string fext;
                    // Suffixes by position: section 1 'Que', section 3 'Ans', section 2 'Ans' when
                    // kyokaID is 'Math' and 'Col' otherwise, and 'XXX' for any later section. For
                    // 'Math', sections 2 and 3 share 'Ans', so section 3's XML and previews
                    // replace those written for section 2.
                    switch (i)
                    {
                        case 1:
                            fext = "Que"; //問題 
                            break;
                        case 2:
                            if (inkyokaID == "Math")
                            {
                                fext = "Ans"; //解答
                            }
                            else
                            {
                                fext = "Col";
                            }
                            break;
                        case 3:
                            fext = "Ans"; //解答
                            break;
                        default:
                            fext = "XXX";
                            break;
                    }


                    string outfname = mypath + @"\" + inQuestionID + @"-" + fext + @".xml";    //ディレクトリ名\\QA001-0001-001-Que.xml

                    //セクションに内容がある時にXMLを出力する
                    if (doc.Sections[i].Range.Text.Length > 5)
                    {
                        // Reached only when the section's text is longer than 5 characters, so a
                        // section holding just a few marks gets no XML file. StreamWriter with
                        // append false replaces any existing file of that name.
                        System.IO.StreamWriter sw = new System.IO.StreamWriter(outfname, false);
                        sw.Write(outstr);
                        sw.Close();
                    }



                    string pngfilename = inQuestionID + "-" + fext;

                    try
                    {

                        //ユーザー名
                        string curUser = Environment.UserDomainName + "\\" + Environment.UserName;

                        // Previews for the section are named <ID>-<suffix>-N.png, and old ones
                        // matching that pattern are deleted first so a section that lost pages
                        // keeps no stale images. Unlike the XML, previews are made for every
                        // section, including near-empty ones.
                        foreach (string fn in Directory.GetFiles(mypath + @"\", pngfilename + "-*.png"))
                        {
                            try
                            {
                                AddFileSecurity(fn, curUser, FileSystemRights.FullControl, AccessControlType.Allow);
                                File.Delete(fn);
                            }
                            catch
                            { }
                        }

                    }
                    catch
                    { }


                    // CreateQuestionPreview copies TempFolder\<ID>.docx, keeps only section i in
                    // the copy and rethrows its errors, which the catch below turns into a message
                    // and rtn = -1.
                    ClsWord.CreateQuestionPreview(FileName1, mypath, pngfilename, inkyokaID, i);
                }
                catch (Exception sx)
                {
                    MessageBox.Show(sx.Message);
                    rtn = -1;
                }

            }

            return rtn;

        }


        /// <summary>
        /// 書式登録
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public static int SaveTemplate()
        {
            // Behavior depends on OldWordName. When it is set, the user may overwrite that file
            // (returns -9 after saving), save under a new name (returns 0), or decline both
            // (returns -9). When it is null, the user names the template, the document is saved
            // under templates and closed, and 0 is returned unless the name dialog is cancelled,
            // which gives -9.
            int retVal = 0;
            string displayMessage;
            DialogResult confirmationResult;

            //上書きするか否か
            if (Globals.ThisAddIn.OldWordName != null)
            {
                displayMessage = "書式[" + Globals.ThisAddIn.OldTitleName + "]に上書きしますか？";

                confirmationResult = MessageBox.Show(displayMessage, "", MessageBoxButtons.YesNo);
                if (confirmationResult == DialogResult.Yes)
                {
                    // Overwriting saves the active document to OldWordName with the format left at
                    // Word's default; this path regenerates no preview and does not refresh the
                    // template list.
                    object FileName = Globals.ThisAddIn.OldWordName;
                    object FileFormat = System.Reflection.Missing.Value;
                    object LockComments = System.Reflection.Missing.Value;
                    object Password = System.Reflection.Missing.Value;
                    object AddToRecentFiles = System.Reflection.Missing.Value;
                    object WritePassword = System.Reflection.Missing.Value;
                    object ReadOnlyRecommended = System.Reflection.Missing.Value;
                    object EmbedTrueTypeFonts = System.Reflection.Missing.Value;
                    object SaveNativePictureFormat = System.Reflection.Missing.Value;
                    object SaveFormsData = System.Reflection.Missing.Value;
                    object SaveAsAOCELetter = System.Reflection.Missing.Value;
                    object Encoding = System.Reflection.Missing.Value;
                    object InsertLineBreaks = System.Reflection.Missing.Value;
                    object AllowSubstitutions = System.Reflection.Missing.Value;
                    object LineEnding = System.Reflection.Missing.Value;
                    object AddBiDiMarks = System.Reflection.Missing.Value;

                    Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(ref FileName, ref FileFormat, ref LockComments,
                         ref Password, ref AddToRecentFiles, ref WritePassword,
                         ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat,
                         ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding,
                         ref InsertLineBreaks, ref AllowSubstitutions, ref LineEnding,
                         ref AddBiDiMarks);


                    if (Globals.ThisAddIn.Application.Documents.Count == 1)
                    {
                        object template = System.Reflection.Missing.Value;
                        object newTemplate = System.Reflection.Missing.Value;
                        object documentType = System.Reflection.Missing.Value;
                        object visible = System.Reflection.Missing.Value;
                        Globals.ThisAddIn.Application.Documents.Add(ref template, ref newTemplate, ref documentType, ref visible);
                    }

                    Globals.ThisAddIn.formSettings.WindowState = FormWindowState.Normal;
                    Globals.ThisAddIn.formSettings.BringToFront();

                    // The overwrite path ends with -9 after the save, the same code returned when
                    // the user cancels.
                    return -9;
                }


                displayMessage = "別名で保存しますか？";
                confirmationResult = MessageBox.Show(displayMessage, "", MessageBoxButtons.YesNo);
                if (confirmationResult == DialogResult.Yes)
                {
                    //プロパティペイン
                    Globals.ThisAddIn.NamesTitleShurui = "書式";

                    // NamesTitleShurui is set to '書式' before the dialog opens; after the dialog
                    // closes, the name used for the file is read from
                    // Globals.ThisAddIn.NamesTitle.
                    Form_InputTitleName inputForm = new Form_InputTitleName();
                    DialogResult dr = inputForm.ShowDialog();
                    if (dr == DialogResult.Cancel)
                    {
                        Globals.ThisAddIn.formSettings.WindowState = FormWindowState.Normal; //FormSettings.WindowState
                        Globals.ThisAddIn.formSettings.BringToFront();


                        return -9;
                    }

                    //書式の保存　--> 「書式」の名前で別名で保存　→dataGridViewに表示する
                    string sconf = ClsDB.GetSettings("RootFolder");
                    string kyokaID = ClsDB.GetKyokaID();
                    string filename1 = Globals.ThisAddIn.NamesTitle + ".docx";

                    string outfname = sconf + @"\" + kyokaID + @"\templates\" + filename1;

                    object filename = outfname;

                    //形式
                    object FileFormat = System.Reflection.Missing.Value;
                    object LockComments = System.Reflection.Missing.Value;
                    object Password = System.Reflection.Missing.Value;
                    object AddToRecentFiles = System.Reflection.Missing.Value;
                    object WritePassword = System.Reflection.Missing.Value;
                    object ReadOnlyRecommended = System.Reflection.Missing.Value;
                    object EmbedTrueTypeFonts = System.Reflection.Missing.Value;
                    object SaveNativePictureFormat = System.Reflection.Missing.Value;
                    object SaveFormsData = System.Reflection.Missing.Value;
                    object SaveAsAOCELetter = System.Reflection.Missing.Value;
                    object Encoding = System.Reflection.Missing.Value;
                    object InsertLineBreaks = System.Reflection.Missing.Value;
                    object AllowSubstitutions = System.Reflection.Missing.Value;
                    object LineEnding = System.Reflection.Missing.Value;
                    object AddBiDiMarks = System.Reflection.Missing.Value;

                    Globals.ThisAddIn.DocumentSave_F = true;
                    Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(ref filename, ref FileFormat, ref LockComments,
                         ref Password, ref AddToRecentFiles, ref WritePassword,
                         ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat,
                         ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding,
                         ref InsertLineBreaks, ref AllowSubstitutions, ref LineEnding,
                         ref AddBiDiMarks);



                    //プレビューファイルの作成 -->保存する場所　sconf + "\\" + kyokaID + "\\templates\\" + str + ".png"
                    string path = sconf + "\\" + kyokaID + "\\templates";

                    ClsWord.CreatePreview(outfname, path, Globals.ThisAddIn.NamesTitle);



                    // SetGridView1 gets the name and the full path of the saved template; the
                    // settings form is then restored and brought to the front.
                    Globals.ThisAddIn.formSettings.SetGridView1(Globals.ThisAddIn.NamesTitle, outfname);//テンプレート一覧へ表示しなおし
                    Globals.ThisAddIn.formSettings.WindowState = FormWindowState.Normal;
                    Globals.ThisAddIn.formSettings.BringToFront();


                    if (Globals.ThisAddIn.Application.Documents.Count == 1)
                    {
                        object template = System.Reflection.Missing.Value;
                        object newTemplate = System.Reflection.Missing.Value;
                        object documentType = System.Reflection.Missing.Value;
                        object visible = System.Reflection.Missing.Value;
                        Globals.ThisAddIn.Application.Documents.Add(ref template, ref newTemplate, ref documentType, ref visible);
                    }
                }
                else
                {
                    Globals.ThisAddIn.formSettings.WindowState = FormWindowState.Normal;
                    Globals.ThisAddIn.formSettings.BringToFront();

                    return -9;
                }
            }
            else
            {
                //プロパティペイン
                Globals.ThisAddIn.NamesTitleShurui = "書式";

                Form_InputTitleName inputForm = new Form_InputTitleName();
                DialogResult dr = inputForm.ShowDialog();
                if (dr == DialogResult.Cancel)
                {
                    Globals.ThisAddIn.formSettings.WindowState = FormWindowState.Normal; //FormSettings.WindowState
                    Globals.ThisAddIn.formSettings.BringToFront();


                    return -9;
                }

                //書式の保存　--> 「書式」の名前で別名で保存　→dataGridViewに表示する
                string sconf = ClsDB.GetSettings("RootFolder");
                string kyokaID = ClsDB.GetKyokaID();
                string filename1 = Globals.ThisAddIn.NamesTitle + ".docx";

                string outfname = sconf + @"\" + kyokaID + @"\templates\" + filename1;

                object filename = outfname;
                        
                //形式
                object FileFormat = System.Reflection.Missing.Value;
                object LockComments = System.Reflection.Missing.Value;
                object Password = System.Reflection.Missing.Value;
                object AddToRecentFiles = System.Reflection.Missing.Value;
                object WritePassword = System.Reflection.Missing.Value;
                object ReadOnlyRecommended = System.Reflection.Missing.Value;
                object EmbedTrueTypeFonts = System.Reflection.Missing.Value;
                object SaveNativePictureFormat = System.Reflection.Missing.Value;
                object SaveFormsData = System.Reflection.Missing.Value;
                object SaveAsAOCELetter = System.Reflection.Missing.Value;
                object Encoding = System.Reflection.Missing.Value;
                object InsertLineBreaks = System.Reflection.Missing.Value;
                object AllowSubstitutions = System.Reflection.Missing.Value;
                object LineEnding = System.Reflection.Missing.Value;
                object AddBiDiMarks = System.Reflection.Missing.Value;

                Globals.ThisAddIn.DocumentSave_F = true;
                Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(ref filename, ref FileFormat, ref LockComments,
                     ref Password, ref AddToRecentFiles, ref WritePassword,
                     ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat,
                     ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding,
                     ref InsertLineBreaks, ref AllowSubstitutions, ref LineEnding,
                     ref AddBiDiMarks);

                ((Word._Document)Globals.ThisAddIn.Application.ActiveDocument).Close(ref MISSING, ref MISSING, ref MISSING);


                // In this branch the saved document is closed before the list is refreshed, so the
                // check below adds a blank document when none is open, rather than when one is;
                // the preview is made last, from the closed file.
                Globals.ThisAddIn.formSettings.SetGridView1(Globals.ThisAddIn.NamesTitle, outfname);//テンプレート一覧へ表示しなおし
                Globals.ThisAddIn.formSettings.WindowState = FormWindowState.Normal;
                Globals.ThisAddIn.formSettings.BringToFront();


                if (Globals.ThisAddIn.Application.Documents.Count == 0)
                {
                    object template = System.Reflection.Missing.Value;
                    object newTemplate = System.Reflection.Missing.Value;
                    object documentType = System.Reflection.Missing.Value;
                    object visible = System.Reflection.Missing.Value;
                    Globals.ThisAddIn.Application.Documents.Add(ref template, ref newTemplate, ref documentType, ref visible);
                }

                //プレビューファイルの作成
                ClsWord.CreatePreview(outfname, sconf + "\\" + kyokaID + "\\templates", Globals.ThisAddIn.NamesTitle);
            }

            return retVal;
        }

        /// <summary>
        /// 名前欄登録
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public static int SaveNameColumn()
        {
            // Follows SaveTemplate with '名前欄' as the dialog kind, the names folder as target and
            // SetGridView2 for the list. Here the overwrite path also regenerates previews, and
            // cancelling the dialog in the branch without OldWordName returns -9 without restoring
            // the settings form.
            int rtn = 0;
            string displayMessage;
            DialogResult confirmationResult;
            string shurui;

            //上書きするか否か
            if (Globals.ThisAddIn.OldWordName != null)
            {
                displayMessage = "タイトル・名前欄 [" + Globals.ThisAddIn.OldTitleName + "]に上書きしますか？";

                confirmationResult = MessageBox.Show(displayMessage, "", MessageBoxButtons.YesNo);
                if (confirmationResult == DialogResult.Yes)
                {
                    object FileName = Globals.ThisAddIn.OldWordName;
                    object FileFormat = System.Reflection.Missing.Value;
                    object LockComments = System.Reflection.Missing.Value; ;
                    object Password = System.Reflection.Missing.Value; ;
                    object AddToRecentFiles = System.Reflection.Missing.Value; ;
                    object WritePassword = System.Reflection.Missing.Value; ;
                    object ReadOnlyRecommended = System.Reflection.Missing.Value; ;
                    object EmbedTrueTypeFonts = System.Reflection.Missing.Value; ;
                    object SaveNativePictureFormat = System.Reflection.Missing.Value; ;
                    object SaveFormsData = System.Reflection.Missing.Value; ;
                    object SaveAsAOCELetter = System.Reflection.Missing.Value; ;
                    object Encoding = System.Reflection.Missing.Value; ;
                    object InsertLineBreaks = System.Reflection.Missing.Value; ;
                    object AllowSubstitutions = System.Reflection.Missing.Value; ;
                    object LineEnding = System.Reflection.Missing.Value; ;
                    object AddBiDiMarks = System.Reflection.Missing.Value; ;

                    Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(ref FileName, ref FileFormat, ref LockComments,
                         ref Password, ref AddToRecentFiles, ref WritePassword,
                         ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat,
                         ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding,
                         ref InsertLineBreaks, ref AllowSubstitutions, ref LineEnding,
                         ref AddBiDiMarks);

                    //プレビューファイルの作成 
                    //④プレビュー画像の作成
                    string kyokaID = ClsDB.GetKyokaID();

                    string RootPath = ClsDB.GetSettings("RootFolder");

                    string path = RootPath + "\\" + kyokaID + "\\names";

                    // PNG names come from the overwritten file's name without extension, so
                    // 'Name1.docx' gives Name1-0.png onward in the names folder; images with
                    // higher page numbers left by an earlier, longer version are not removed here.
                    string pngfilename = System.IO.Path.GetFileNameWithoutExtension(Globals.ThisAddIn.OldWordName);

                    ClsWord.CreatePreview(Globals.ThisAddIn.OldWordName, path, pngfilename);


                    if (Globals.ThisAddIn.Application.Documents.Count == 1)
                    {
                        object template = System.Reflection.Missing.Value;
                        object newTemplate = System.Reflection.Missing.Value;
                        object documentType = System.Reflection.Missing.Value;
                        object visible = System.Reflection.Missing.Value;
                        Globals.ThisAddIn.Application.Documents.Add(ref template, ref newTemplate, ref documentType, ref visible);
                    }

                    Globals.ThisAddIn.formSettings.WindowState = FormWindowState.Normal;
                    Globals.ThisAddIn.formSettings.BringToFront();

                    return -9;
                }


                displayMessage = "別名で保存しますか？";
                confirmationResult = MessageBox.Show(displayMessage, "", MessageBoxButtons.YesNo);
                if (confirmationResult == DialogResult.Yes)
                {
                    shurui = "名前欄";
                    Globals.ThisAddIn.NamesTitleShurui = shurui;

                    Form_InputTitleName inputForm = new Form_InputTitleName();

                    DialogResult dr = inputForm.ShowDialog();
                    if (dr == DialogResult.Cancel)
                    {
                        Globals.ThisAddIn.formSettings.WindowState = FormWindowState.Normal; //FormSettings.WindowState
                        Globals.ThisAddIn.formSettings.BringToFront();

                        return -9;
                    }


                    //名前欄の保存　→「名前欄」の名前で別名で保存
                    string sconf = ClsDB.GetSettings("RootFolder");
                    string kyokaID = ClsDB.GetKyokaID();
                    string filename1 = Globals.ThisAddIn.NamesTitle + ".docx";

                    string outfname = sconf + @"\" + kyokaID + @"\names\" + filename1;


                    object filename = outfname;

                    //フォーマット
                    object FileFormat = System.Reflection.Missing.Value;
                    object LockComments = System.Reflection.Missing.Value; ;
                    object Password = System.Reflection.Missing.Value; ;
                    object AddToRecentFiles = System.Reflection.Missing.Value; ;
                    object WritePassword = System.Reflection.Missing.Value; ;
                    object ReadOnlyRecommended = System.Reflection.Missing.Value; ;
                    object EmbedTrueTypeFonts = System.Reflection.Missing.Value; ;
                    object SaveNativePictureFormat = System.Reflection.Missing.Value; ;
                    object SaveFormsData = System.Reflection.Missing.Value; ;
                    object SaveAsAOCELetter = System.Reflection.Missing.Value; ;
                    object Encoding = System.Reflection.Missing.Value; ;
                    object InsertLineBreaks = System.Reflection.Missing.Value; ;
                    object AllowSubstitutions = System.Reflection.Missing.Value; ;
                    object LineEnding = System.Reflection.Missing.Value; ;
                    object AddBiDiMarks = System.Reflection.Missing.Value; ;

                    Globals.ThisAddIn.DocumentSave_F = true;
                    Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(ref filename, ref FileFormat, ref LockComments,
                         ref Password, ref AddToRecentFiles, ref WritePassword,
                         ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat,
                         ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding,
                         ref InsertLineBreaks, ref AllowSubstitutions, ref LineEnding,
                         ref AddBiDiMarks);

                    //プレビューファイルの作成 -->保存する場所　sconf + "\\" + kyokaID + "\\names\\" + str + ".png"
                    //④プレビュー画像の作成
                    string path = sconf + "\\" + kyokaID + "\\names";

                    ClsWord.CreatePreview(outfname, path, Globals.ThisAddIn.NamesTitle);


                    Globals.ThisAddIn.formSettings.SetGridView2(Globals.ThisAddIn.NamesTitle, outfname);//ネームの一覧へ表示しなおし
                    Globals.ThisAddIn.formSettings.WindowState = FormWindowState.Normal;
                    Globals.ThisAddIn.formSettings.BringToFront();


                    if (Globals.ThisAddIn.Application.Documents.Count == 1)
                    {
                        object template = System.Reflection.Missing.Value;
                        object newTemplate = System.Reflection.Missing.Value;
                        object documentType = System.Reflection.Missing.Value;
                        object visible = System.Reflection.Missing.Value;
                        Globals.ThisAddIn.Application.Documents.Add(ref template, ref newTemplate, ref documentType, ref visible);
                    }
                }
                else
                {
                    Globals.ThisAddIn.formSettings.WindowState = FormWindowState.Normal; 
                    Globals.ThisAddIn.formSettings.BringToFront();

                    return -9;
                }

            }
            else
            {
                //プロパティペイン
                shurui = "名前欄";
                Globals.ThisAddIn.NamesTitleShurui = shurui;

                Form_InputTitleName inputForm = new Form_InputTitleName();

                DialogResult dr = inputForm.ShowDialog();
                if (dr == DialogResult.Cancel)
                {
                    return -9; 
                }

                //名前欄の保存　--> 「名前欄」の名前で別名で保存
                string RootPath = ClsDB.GetSettings("RootFolder");
                string kyokaID = ClsDB.GetKyokaID();
                string filename1 = Globals.ThisAddIn.NamesTitle + ".docx";

                string outfname = RootPath + @"\" + kyokaID + @"\names\" + filename1;


                object filename = outfname;


                //形式
                object FileFormat = System.Reflection.Missing.Value;
                object LockComments = System.Reflection.Missing.Value; ;
                object Password = System.Reflection.Missing.Value; ;
                object AddToRecentFiles = System.Reflection.Missing.Value; ;
                object WritePassword = System.Reflection.Missing.Value; ;
                object ReadOnlyRecommended = System.Reflection.Missing.Value; ;
                object EmbedTrueTypeFonts = System.Reflection.Missing.Value; ;
                object SaveNativePictureFormat = System.Reflection.Missing.Value; ;
                object SaveFormsData = System.Reflection.Missing.Value; ;
                object SaveAsAOCELetter = System.Reflection.Missing.Value; ;
                object Encoding = System.Reflection.Missing.Value; ;
                object InsertLineBreaks = System.Reflection.Missing.Value; ;
                object AllowSubstitutions = System.Reflection.Missing.Value; ;
                object LineEnding = System.Reflection.Missing.Value; ;
                object AddBiDiMarks = System.Reflection.Missing.Value; ;

                Globals.ThisAddIn.DocumentSave_F = true;
                Globals.ThisAddIn.Application.ActiveDocument.SaveAs2(ref filename, ref FileFormat, ref LockComments,
                     ref Password, ref AddToRecentFiles, ref WritePassword,
                     ref ReadOnlyRecommended, ref EmbedTrueTypeFonts, ref SaveNativePictureFormat,
                     ref SaveFormsData, ref SaveAsAOCELetter, ref Encoding,
                     ref InsertLineBreaks, ref AllowSubstitutions, ref LineEnding,
                     ref AddBiDiMarks);


                //プレビュー保存場所
                string path = RootPath + "\\" + kyokaID + "\\names";


                //プレビューファイルの作成 -->保存する場所　RootPath + "\\" + kyokaID + "\\names\\" + str + ".png"
                //④プレビュー画像の作成
                ClsWord.CreatePreview(outfname, path, Globals.ThisAddIn.NamesTitle);


                Globals.ThisAddIn.formSettings.SetGridView2(Globals.ThisAddIn.NamesTitle, outfname);//ネームの一覧へ表示しなおし

                Globals.ThisAddIn.formSettings.WindowState = FormWindowState.Normal;
                Globals.ThisAddIn.formSettings.BringToFront();
            }


            // Reached only by the save-as branch and the branch without OldWordName; if no
            // document is open at this point, a blank one is added.
            if (Globals.ThisAddIn.Application.Documents.Count == 0)
            {
                object template = System.Reflection.Missing.Value;
                object newTemplate = System.Reflection.Missing.Value;
                object documentType = System.Reflection.Missing.Value;
                object visible = System.Reflection.Missing.Value;
                Globals.ThisAddIn.Application.Documents.Add(ref template, ref newTemplate, ref documentType, ref visible);
            }

            return rtn;
        }


        //********************************************************************************
        /// <summary>
        /// プリント登録　→プリント選択リスト
        /// </summary>
        /// <param name="dgv"></param>
        /// <param name="strKyokaID"></param>
        /// <param name="printID"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private static int SavePrintList(DataGridView dgv, string strKyokaID, string printID)
        {
            // Writes one print_list entry per grid row with a 1-based order number, returning the
            // first non-zero result from ClsDB.WritePrintList. The loop stops before the last grid
            // row: with 4 rows, rows 0 to 2 are written with orders 1 to 3. Column_ID must hold a
            // non-null value in every row written.
            for (int i = 0, loopTo = dgv.RowCount - 1; i < loopTo; i++)
            {
                string inQID = dgv.Rows[i].Cells["Column_ID"].Value.ToString();
                int rtn = ClsDB.WritePrintList(strKyokaID, printID, inQID, i + 1);
                if (rtn != 0)
                {
                    return rtn;
                }
            }
            return 0;
        }

        private static void DeletePrintData(string strKyokaID, string printID)
        {
            // Removes the print_list rows first and the prints row second, over one connection
            // without a transaction; if the first delete throws, the second is not run, and the
            // SqlCeException message is shown. SavePrint calls it to undo a partly written
            // registration.
            string connectString = ClsDB.GetConnectStringKyoka(strKyokaID);

            using (SqlCeConnection connection = new SqlCeConnection(connectString))
            {
                try
                {
                    // 指定した接続文字列での接続を開く
                    connection.Open();

                    // 更新用のSQLステートメント
                    string delete = "DELETE FROM print_list WHERE print_id = @ID";

                    // 更新用コマンドを作成
                    SqlCeCommand command = new SqlCeCommand(delete, connection);

                    // パラメーター
                    List<SqlCeParameter> list = new List<SqlCeParameter>() {
                    new SqlCeParameter("@ID", printID)
                    };

                    foreach (SqlCeParameter param in list)
                    {
                        command.Parameters.Add(param);
                    }

                    // 更新用SQLを実行
                    command.ExecuteNonQuery();


                    // 更新用のSQLステートメント
                    delete = "DELETE FROM prints WHERE id = @ID";

                    // 更新用コマンドを作成
                    command = new SqlCeCommand(delete, connection);

                    // パラメーター
                    list = new List<SqlCeParameter>() {
                            new SqlCeParameter("@ID", printID)
                        };

                    foreach (SqlCeParameter param in list)
                    {
                        command.Parameters.Add(param);
                    }

                    // 更新用SQLを実行
                    command.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    // 接続を閉じる
                    connection.Close();
                }
            }
        }

        private static void DeleteQuestionData(string strKyokaID, string questionID)
        {
            // Deletes the property_values rows and then the questions row for questionID, with
            // errors swallowed silently. SaveQuestion also calls it before the questions row
            // exists, and in that case the second delete affects no rows.
            string connectString = ClsDB.GetConnectStringKyoka(strKyokaID);
            

            using (SqlCeConnection connection = new SqlCeConnection(connectString))
            {
                try
                {
                    // 指定した接続文字列での接続を開く
                    connection.Open();

                    // 更新用のSQLステートメント
                    string delete = "DELETE FROM property_values WHERE question_id = @ID";

                    // 更新用コマンドを作成
                    SqlCeCommand command = new SqlCeCommand(delete, connection);

                    // パラメーター
                    List<SqlCeParameter> list = new List<SqlCeParameter>() {
                    new SqlCeParameter("@ID", questionID)
                    };

                    foreach (SqlCeParameter param in list)
                    {
                        command.Parameters.Add(param);
                    }

                    // 更新用SQLを実行
                    command.ExecuteNonQuery();


                    // 更新用のSQLステートメント
                    delete = "DELETE FROM questions WHERE id = @ID";

                    // 更新用コマンドを作成
                    command = new SqlCeCommand(delete, connection);

                    // パラメーター
                    list = new List<SqlCeParameter>() {
                            new SqlCeParameter("@ID", questionID)
                        };

                    foreach (SqlCeParameter param in list)
                    {
                        command.Parameters.Add(param);
                    }

                    // 更新用SQLを実行
                    command.ExecuteNonQuery();
                }
                catch (SqlCeException)
                {
                }
                finally
                {
                    // 接続を閉じる
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// ディスク上のプリントファイルを削除（一時フォルダへ退避してから削除）
        /// </summary>
        /// <param name="inkyokaID"></param>
        /// <param name="printID"></param>
        /// <param name="fileName"></param>
        /// <param name="directoryCode"></param>
        /// <remarks></remarks>
        public static void DeleteWord(string inkyokaID, string printID, string fileName, string directoryCode)
        {

            // Moves each stored file of a print into TempFolder\BACK: the my_print file,
            // <printID>.docx in the print folder, and its '-Prn-' previews. Each move is a copy
            // followed by a delete, so a file is deleted only after its copy exists.
            try
            {
                //xmlからRoot情報を取り出し
                string RootPath = ClsDB.GetSettings("RootFolder");

                string path = RootPath + "\\" + inkyokaID;

                string filename = path + "\\print_directory.xml";
                ClsXml printdirectory_xml = new ClsXml(filename);


                //ディレクトリの確定
                string Directory1 = printdirectory_xml.GetXmlFullPath(directoryCode, "マイプリント");
                // The directory code is turned back into a folder path by replacing '>' with '\',
                // giving <my_print folder>\<directory>\<fileName>.
                Directory1 = Directory1.Replace(">", "\\");


                //マイプリントパス確定
                string filepath = ClsDB.GetPathName(inkyokaID, "my_print", false);
                filepath = filepath + "\\" + Directory1 + "\\" + fileName;


                //退避フォルダのファイルを削除
                string curUser = Environment.UserDomainName + "\\" + Environment.UserName;
                string backFolder = ClsDB.GetSettings("TempFolder") + @"\BACK";
                // The previous backup is cleared first by deleting the top-level files of BACK;
                // subfolders are left alone.
                foreach (string fn in Directory.GetFiles(backFolder))
                {
                    try
                    {
                        AddFileSecurity(fn, curUser, FileSystemRights.FullControl, AccessControlType.Allow);
                        File.Delete(fn);
                    }
                    catch
                    { }
                }



                //＝＝＝＝＝ 保存時の削除　＝＝＝＝＝＝＝＝＝＝＝＝

                //- My_Print
                //プリントファイルをTempフォルダへ退避
                try
                {
                    // OverWrite_Word records the my_print path before the copy, so it is set even
                    // if the copy or the delete then fails.
                    Globals.ThisAddIn.OverWrite_Word = filepath;

                    FileInfo file = new FileInfo(filepath);
                    string fn = file.Name;
                    string backFile = backFolder + "\\" + fn;
                    File.Copy(filepath, backFile, true);

                    AddFileSecurity(filepath, curUser, FileSystemRights.FullControl, AccessControlType.Allow);
                    File.Delete(filepath);
                }
                catch
                { }


                //- printファイルの削除
                //■プリント保存先
                string printpath = ClsDB.GetPathName(inkyokaID, "print", true);

                string subFolder = printID.Substring(2, 1) + "000";
                printpath = printpath + "\\" + subFolder;


                string fullpath2sub = printpath + "\\" + printID + ".docx";
                // Only the print-folder file is checked with File.Exists; a missing my_print file
                // throws inside its own try and is ignored.
                if (File.Exists(fullpath2sub))
                {
                    try
                    {
                        FileInfo file = new FileInfo(fullpath2sub);
                        string fn = file.Name;
                        string backFile = backFolder + "\\" + fn;
                        File.Copy(fullpath2sub, backFile, true);

                        AddFileSecurity(fullpath2sub, curUser, FileSystemRights.FullControl, AccessControlType.Allow);
                        File.Delete(fullpath2sub);
                    }
                    catch
                    { }
                }


                //プレビューファイルを退避して削除
                foreach (string fn in Directory.GetFiles(printpath + @"\", printID + "-Prn-*"))
                {
                    try
                    {
                        // Previews matching <printID>-Prn-* are moved one at a time; a failure on
                        // one file leaves it in place and the rest are still handled.
                        FileInfo file = new FileInfo(fn);
                        string name = file.Name;
                        string backFile = backFolder + "\\" + name;
                        File.Copy(fn, backFile, true);

                        AddFileSecurity(fn, curUser, FileSystemRights.FullControl, AccessControlType.Allow);
                        File.Delete(fn);
                    }
                    catch
                    { }
                }

            }
            catch (Exception sx)
            {
                // Errors outside the per-file blocks, such as a missing BACK folder or a printID
                // shorter than three characters, end the method with a message, and files not yet
                // reached stay where they were.
                MessageBox.Show(sx.Message);
            }

        }



        /// <summary>
        /// CD状態チェック
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public static int IsCdRead()
        {
            // Returns -1 when the user cancels the CD prompt and 0 otherwise, including when no
            // drive is configured or the question folder is set elsewhere.
            int rtn = 0;
            string driveName = ClsDB.GetDrive();

            string kyokaID = ClsDB.GetKyokaID();
            string questionFolder = ClsDB.GetPathName(kyokaID, "question", false);

            // driveName is compared with the first character of the question folder, so it is
            // expected to be a bare letter. A question folder on that drive is treated as unset:
            // with drive 'D' and folder 'D:\data' the folder is cleared and the CD check runs.
            if (questionFolder.Substring(0, 1) == driveName)
            {
                questionFolder = null;
            }

            if (string.IsNullOrEmpty(questionFolder) && !string.IsNullOrEmpty(driveName))
            {
                bool waitForCd = true;

                // The expected folder is the drive letter, a colon, CD_DATA_PATH and
                // '\<kyokaID>_問題'.
                string pathName = driveName + @":" + Globals.ThisAddIn.CD_DATA_PATH + @"\" + kyokaID + @"_問題";

                do
                {

                    // The prompt repeats until the folder exists: OK checks again, Cancel returns
                    // -1, and there is no limit on the number of attempts.
                    if (!Directory.Exists(pathName))
                    {
                        string kakunin = @"問題データがインストールされていません。" + Environment.NewLine + @"ドライブ [" + driveName + @"] にCDをセットしてください。";
                        DialogResult  result = MessageBox.Show(kakunin, "確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                        if (result == DialogResult.Cancel)
                        {
                            return -1;
                        }
                    }
                    else {
                         waitForCd = false;
                    }
                }
                while (waitForCd);

            }

            return rtn;
        }


        /// <summary>
        /// アクセス権付与
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="account"></param>
        /// <param name="rights"></param>
        /// <param name="controlType"></param>
        /// <remarks>CommonApplicationDataがProgramDataの環境でのみ適用する</remarks>
        public static void AddFileSecurity(string fileName, string account, FileSystemRights rights, AccessControlType controlType)
        {

            #region 修正対応-->
            // Does anything only when the path of the common application data folder contains
            // 'ProgramData'. The method then reads the file's ACL, adds a rule of the given type
            // and rights for account, and writes the ACL back; any error is ignored, so callers go
            // on to File.Delete whether or not the rule was added.
            string commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            if (commonAppData.Contains("ProgramData"))
            {
                try
                {
                    FileSecurity fileAcl = File.GetAccessControl(fileName);
                    FileSystemAccessRule accessRule = new FileSystemAccessRule(account, rights, controlType);
                    fileAcl.AddAccessRule(accessRule);
                    File.SetAccessControl(fileName, fileAcl);
                }
                catch (Exception)
                {
                }


            }
            #endregion
        }
    }
}
