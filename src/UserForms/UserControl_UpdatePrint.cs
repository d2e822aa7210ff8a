/*
 * Provides a Word task-pane control that shows a print's ID and title read-only and either stores
 * the active document as that print or closes it. Saving takes one of two paths, chosen by
 * Globals.ThisAddIn.formPrintMnt.GetMakeAgainF(). The first is a full registration through
 * SavePrint and SavePrintList: it backs up the subject's Repository.sdf, replaces the print's
 * rows, and writes the .docx and its previews. The second is a file-only save of the .docx and
 * previews. When registration returns nonzero, the click handler copies the backed-up database
 * back and, if old rows were already deleted, copies backed-up files into the print folder. The
 * paths share state through flags on Globals.ThisAddIn and through m_strKyokaID, which the Load
 * handler fills and every save path uses.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Security.AccessControl;
using System.Windows.Forms;
using CalriTix.MyClass;

namespace CalriTix.UserForms
{
    /// <summary>
    /// Callers fill the two read-only boxes through SetID and SetTitle. The ID text later becomes
    /// both the database key and the file name, so it must be set before Save is pressed.
    /// </summary>
    public class UserControl_UpdatePrint : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonEnd;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.TextBox textBoxID;
        private System.Windows.Forms.Label label1;

        public UserControl_UpdatePrint()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// The third character of this ID picks the storage subfolder, so an ID of fewer than three
        /// characters makes either save path fail.
        /// </summary>
        public void SetID(string strID)
        {
            textBoxID.Text = strID;
        }

        public void SetTitle(string title)
        {
            textBoxTitle.Text = title;
        }

        public void SetPanelName(string strTitle)
        {
            strPanelName = strTitle;
        }

        //ドキュメントを閉じる
        private void buttonEnd_Click(object sender, EventArgs e)
        {
            // Every exception while closing is swallowed, so a failure leaves the document and
            // pane as they were and shows no message.
            try
            {

                // The name is captured before Close because afterwards ActiveDocument no longer
                // refers to this document. DeleteCustomPanes then receives the closed document's
                // name.
                string docString = Globals.ThisAddIn.Application.ActiveDocument.Name;
                
                // Marking the document as saved, together with wdDoNotSaveChanges, closes it
                // without Word asking to save and discards unsaved edits.
                Globals.ThisAddIn.Application.ActiveDocument.Saved = true;
                object missing = Type.Missing;
                object doNotSaveChanges = WdSaveOptions.wdDoNotSaveChanges;
                 Globals.ThisAddIn.Application.ActiveDocument.Close(ref doNotSaveChanges
                    , ref missing, ref missing);
                ClsWord.DeleteCustomPanes(docString);

            }
            catch (Exception ex)
            {
               
            }
        }


        private string m_strKyokaID;
        /// <summary>
        /// Filled once when the control loads. If the lookup yields null, every path built from it
        /// below concatenates an empty subject part.
        /// </summary>
        private void UserControl_UpdatePrint_Load(object sender, EventArgs e)
        {
            //kyokaIDを取得
            m_strKyokaID = CalriTix.MyClass.ClsDB.GetKyokaID();
        }

        private string strPanelName;

        //データベース登録用
        private void buttonSave_Click(object sender, EventArgs e)
        {
            //確認メッセージ
            string messege = "データベースに保存しますか？";

            // Only a Yes answer continues; No returns with nothing changed.
            DialogResult result = MessageBox.Show(messege,
                                                    "確認",
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Question);
            if (result == DialogResult.No) return;
            else
            {
                // printID drives only the file-only branch; the registration branch reads
                // textBoxID again inside SavePrint.
                string printID = textBoxID.Text;

                // Captured before any SaveAs changes the active document's name. The file-only
                // branch uses it as the name of the copy in the temp folder.
                string strFileNameWK = Globals.ThisAddIn.Application.ActiveDocument.Name;


                // True selects full database registration; false only writes the .docx and
                // previews without touching the database.
                if (Globals.ThisAddIn.formPrintMnt.GetMakeAgainF() == true)
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    // NotAutosave_F stays true for the whole of SavePrint and is reset right after
                    // it returns, whatever the result.
                    Globals.ThisAddIn.NotAutosave_F = true;

                    // 0 means success and -9 means the database backup could not be made. -1 means
                    // deleting old rows, inserting, writing the list or saving the files failed.
                    int resultSave = SavePrint();

                    Globals.ThisAddIn.NotAutosave_F = false;

                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;


                    // On success Sushiki30_F chooses between a separate dialog and a plain
                    // message, and is reset after the dialog. Then DocumentSave_F is cleared.
                    if (resultSave == 0)
                    {
                        string strMessage = "";
                        if (Globals.ThisAddIn.Sushiki30_F)
                        {
                            Form_PrintSavedMess formSavedMess = new Form_PrintSavedMess();
                            formSavedMess.ShowDialog();
                            Globals.ThisAddIn.Sushiki30_F = false;
                            
                        }
                        else
                        {
                            strMessage = "プリントをデータベースに登録しました！";
                            MessageBox.Show(strMessage);
                        }

                        Globals.ThisAddIn.DocumentSave_F = false;
                        // Marked saved so Word does not treat the just-registered document as
                        // having pending changes.
                        Globals.ThisAddIn.Application.ActiveDocument.Saved = true;
                    }
                    else
                    {
                       

                        //退避したDBを戻す
                        try
                        {
                            // Runs for any nonzero result, including -9. It copies
                            // TempFolder\BACK\<kyokaID>\Repository.sdf over
                            // <root>\sysavel\<kyokaID>\Repository.sdf. If the copy throws, the
                            // error message is shown and the handler returns without the failure
                            // message below.
                            string root =ClsDB.GetSysavelRoot();
                            string orgDB = root + @"\sysavel\" + m_strKyokaID + @"\Repository.sdf";
                            string strBackFolder = ClsDB.GetSettings("TempFolder")
                                                    + @"\BACK" + @"\"
                                                        + m_strKyokaID;
                            

                            string strBackDB = strBackFolder + @"\Repository.sdf";

                            System.IO.File.Copy(strBackDB, orgDB, true);
                        }
                        catch
                        {
                            MessageBox.Show("DB退避エラーが発生しました！");
                            return;
                        }

                        //失敗したら復元する
                        if (Globals.ThisAddIn.OverWrite_F)
                        {
                            try
                            {
                                // OverWrite_F is true only when SavePrint got past deleting the
                                // old rows, so files are copied back only in that case.
                                // OverWrite_ID holds the print ID whose rows were deleted.
                                string strOverWriteID = Globals.ThisAddIn.OverWrite_ID;

                                string printFolder = ClsDB.GetPathName(m_strKyokaID, "print", false);
                                // Subfolder is the third character plus "000": an ID such as
                                // "AB5012" goes to print\5000.
                                string strSubFolder = strOverWriteID.Substring(2, 1) + "000";
                                string strBackFolder = printFolder + @"\" + strSubFolder;

                                string strSourceFolder = ClsDB.GetSettings("TempFolder")
                                                        + @"\BACK";


                                // Copies every file in TempFolder\BACK whose name starts with the
                                // overwritten ID into that subfolder, overwriting existing files.
                                // Each failed copy is skipped, and any other error abandons the
                                // whole file restore silently.
                                string[] strFiles = System.IO.Directory.GetFiles(
                                                        strSourceFolder + @"\",
                                                        strOverWriteID + "*");
                                foreach (string strCopyFrom in strFiles)
                                {
                                    try
                                    {
                                        string fileName = System.IO.Path.GetFileName(strCopyFrom);
                                        string strCopyTo = strBackFolder + @"\" + fileName;
                                        System.IO.File.Copy(strCopyFrom, strCopyTo,true);
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                        // Shown after the restore attempt whether or not any files were copied.
                        MessageBox.Show("プリントの登録に失敗しました！");
                    }
                }
                else
                {
                    try
                    {
                        //プリントの保存
                        string strDir = ClsDB.GetPathName(m_strKyokaID, "print", false);
                        // Same subfolder rule as registration. An ID shorter than three characters
                        // throws here and lands in the catch below, which shows the failure
                        // message.
                        string strSubFolder = printID.Substring(2, 1) + "000";
                        strDir = strDir + @"\" + strSubFolder;
                        
                        if (!System.IO.Directory.Exists(strDir))
                        {
                            System.IO.Directory.CreateDirectory(strDir);
                        }
                        // The file is always named <printID>.docx in that subfolder, replacing any
                        // existing file of that name.
                        string filePath = strDir + @"\" + printID + ".docx";
                        object saveDocPath = filePath;
                        object missing = Type.Missing;

                        Globals.ThisAddIn.DocumentSave_F = true;  //保存ダイアログ除外
                        // This first SaveAs writes to the print folder, and Word then treats that
                        // path as the document's location.
                        Globals.ThisAddIn.Application.ActiveDocument.SaveAs(
                            ref saveDocPath, missing, missing,
                            missing, missing, missing, missing, missing, missing,
                            missing, missing, missing, missing, missing,
                            missing, missing);


                        //退避先の取得
                        string strBackTo = ClsDB.GetSettings("TempFolder");
                        string strBackFile = strBackTo + "\\"
                                                + strFileNameWK;
                        object backDocPath = strBackFile;
                        Globals.ThisAddIn.DocumentSave_F = true;  //保存ダイアログ除外
                        // This second SaveAs writes a copy under TempFolder with the name the
                        // document had before saving. The open document therefore ends up tied to
                        // that temp copy rather than to the print-folder file.
                        Globals.ThisAddIn.Application.ActiveDocument.SaveAs(
                            ref backDocPath, missing, missing,
                            missing, missing, missing, missing, missing, missing,
                            missing, missing, missing, missing, missing,
                            missing, missing);

                        // Previews share the prefix <printID>-Prn; for example, ID "AB5012" gives
                        // files matching "AB5012-Prn-*.png".
                        string strPreviewID = printID + "-Prn";

                        //過去の同じプリントIDファイルに関わるプレビューは削除
                        try
                        {
                            // The current user's domain\name identity is granted full control on
                            // each old preview just before it is deleted.
                            string strUser = System.Environment.UserDomainName + @"\" + System.Environment.UserName;

                            // プレビューファイル
                            string strPrevFilter = strPreviewID + "-*.png";

                            string[] strPreviewFiles = System.IO.Directory.GetFiles(
                                                    strDir + @"\",
                                                    strPrevFilter);
                            foreach (string strPrevFileTo in strPreviewFiles)
                            {
                                try
                                {
                                    // Each old preview is unlocked and deleted in turn, and a file
                                    // that fails is left in place while the loop goes on. An error
                                    // while listing the folder skips the cleanup entirely.
                                    ClsWord.AddFileSecurity(
                                                                        strPrevFileTo,
                                                                        strUser,
                                                                        FileSystemRights.FullControl,
                                                                        AccessControlType.Allow
                                                                        );
                                    System.IO.File.Delete(strPrevFileTo);
                                }
                                catch
                                {
                                }
                            }
                        }
                        catch
                        {
                        }

                        // New previews are built from the .docx just written to the print folder,
                        // not from the temp copy.
                        ClsWord.CreatePreview(filePath, strDir, strPreviewID);
                    }
                    catch
                    {
                        // Any failure from the folder lookup through preview creation ends here,
                        // so the success message is not shown.
                        MessageBox.Show("プリントの保存に失敗しました！");
                        return;
                    }

                    MessageBox.Show("プリントを保存しました！");
                }
            }

            return;
        }


        /// <summary>
        /// Registers the print in a fixed order: gather metadata, back up the database, delete the
        /// old rows, insert the prints row, write the list rows, then save the files and previews.
        /// The backup must come first because the click handler copies it back on any nonzero
        /// result.
        /// </summary>
        private int SavePrint()
        {
            int result = 0;

            string strFlagMyPrint = "収録データ";                                       //収録＆マイ
            string strKyokaID = m_strKyokaID;   //教科コード

            // Metadata comes from formPrintMnt and the pane's text boxes. The ID box supplies the
            // row key and the title box the stored title.
            string fileName = Globals.ThisAddIn.formPrintMnt.GetFileName();

            string strPrintID = textBoxID.Text; ;  //キー
            string title = textBoxTitle.Text; 


            string strTemplateID = ClsDB.GetPTemplateID(strKyokaID
                                        , Globals.ThisAddIn.formPrintMnt.GetTemplate());

            string strCategoryCode = Globals.ThisAddIn.formPrintMnt.GetCategoryCode();      //収録データフォルダ
            string strDirectoryCode = "default";

            string strNameQ = Globals.ThisAddIn.formPrintMnt.GetName_Q();
            string strNameQID = ClsDB.GetPNamesID(m_strKyokaID, strNameQ);
            // A name with no ID in the name table falls back to "1000"; the answer name below is
            // treated the same way.
            if(strNameQID == null)
            {
                strNameQID = "1000";
            }

            string strNameA = Globals.ThisAddIn.formPrintMnt.GetName_A();
            string strNameAID = ClsDB.GetPNamesID(m_strKyokaID, strNameA);
            if (strNameAID == null)
            {
                strNameAID = "1000";
            }

            // 理科の場合のみC_Nameをセット、他の教科では1000
            string strColQID = null;
            // The comparison is exact and case-sensitive, so only a subject ID of exactly
            // "Science" looks up the C name; for example, "science" stores "1000".
            if( (m_strKyokaID == "Science") )
            {
                string strNameC = Globals.ThisAddIn.formPrintMnt.GetName_C();
                strColQID = ClsDB.GetPNamesID(m_strKyokaID, strNameC);
                if (strColQID == null)
                {
                    strColQID = "1000";
                }
            }
            else
            {
                strColQID = "1000";
            }

            //データグリッドの取得
            System.Windows.Forms.DataGridView dgv
                                    = Globals.ThisAddIn.formPrintMnt.GetDataGrid();

            // Cleared first so that a failure before the old rows are gone does not trigger the
            // file restore in the click handler.
            Globals.ThisAddIn.OverWrite_F = false;

            //データベースファイルを退避する
            try
            {
                string root = ClsDB.GetSysavelRoot();
                string orgDB = root + @"\sysavel\" + strKyokaID + @"\Repository.sdf";
                string strBackFolder = ClsDB.GetSettings("TempFolder")
                                        + @"\BACK" + @"\"
                                            + strKyokaID;


                string strBackDB = strBackFolder + @"\Repository.sdf";
                // The backup folder TempFolder\BACK\<kyokaID> is created if missing. The copy
                // overwrites any earlier backup, so only the state just before this save is kept.
                if (!System.IO.Directory.Exists(strBackFolder))
                {
                    System.IO.Directory.CreateDirectory(strBackFolder);
                }
                System.IO.File.Copy(orgDB, strBackDB, true);

            }
            catch
            {
                MessageBox.Show("DB退避エラーが発生しました！");
                return -9;
            }

            //prints登録-上書きして登録
            int deleteResult1 = ClsDB.DeletePrint(strKyokaID, strPrintID);
            // Both deletes run before the check. A nonzero result from either returns -1 while
            // OverWrite_F is still false.
            int deleteResult2 = ClsDB.DeletePrintList(strKyokaID, strPrintID);

            if (deleteResult1 != 0 || deleteResult2 != 0)
            {
                return -1;
            }

            // From here on a failure means the old rows are gone, so the click handler also
            // restores files for this ID.
            Globals.ThisAddIn.OverWrite_F = true;
            //上書きの場合の復元用データ
            Globals.ThisAddIn.OverWrite_ID = strPrintID;

            //prints登録
            string connectStr = ClsDB.GetConnectStringKyoka(strKyokaID);

            // The INSERT, the list rows and the file saves all run inside this try. Any exception
            // shows its message and yields -1, and the connection is closed in finally.
            using (SqlCeConnection connection = new SqlCeConnection(connectStr))
            {
                try
                {
                    // データベース接続
                    connection.Open();

                    // All values are passed as parameters; created and modified come from two
                    // separate DateTime.Now reads.
                    string insertQueryStr = @"INSERT INTO prints (id, title, directory_code, category_code, template_id, name_id, name_col_id, name_ans_id, my_flg, created, modified, filename) 
                        VALUES (@ID, @TITLE, @DIRECTORY, @CATEGORY, @TEMPLATEID, @NAMEID, @NAMEIDC, @NAMEIDA, @MYFLG, @CREATED, @MODIFIED, @FILENAME)";
                    SqlCeCommand command = new SqlCeCommand(insertQueryStr, connection);
                    List<SqlCeParameter> parameters = new List<SqlCeParameter>();
                    parameters.Add(new SqlCeParameter("@ID", strPrintID));
                    parameters.Add(new SqlCeParameter("@TITLE", title));
                    parameters.Add(new SqlCeParameter("@DIRECTORY", strDirectoryCode));
                    parameters.Add(new SqlCeParameter("@CATEGORY", strCategoryCode));
                    parameters.Add(new SqlCeParameter("@TEMPLATEID", strTemplateID));
                    parameters.Add(new SqlCeParameter("@NAMEID", strNameQID));
                    parameters.Add(new SqlCeParameter("@NAMEIDC", strColQID));
                    parameters.Add(new SqlCeParameter("@NAMEIDA", strNameAID));
                    parameters.Add(new SqlCeParameter("@MYFLG", strFlagMyPrint));
                    parameters.Add(new SqlCeParameter("@CREATED", System.DateTime.Now));
                    parameters.Add(new SqlCeParameter("@MODIFIED", System.DateTime.Now));
                    parameters.Add(new SqlCeParameter("@FILENAME", fileName));

                    foreach (SqlCeParameter parameter in parameters)
                    {
                        command.Parameters.Add(parameter);
                    }

                    command.ExecuteNonQuery();

                    // A nonzero list result returns -1 before the document is saved. The new
                    // prints row stays in the database until the click handler copies the backup
                    // back.
                    if (SavePrintList(dgv, strKyokaID, strPrintID) != 0)
                    {
                        result = -1;
                        return result;
                    }

                    // Read before the first SaveAs changes the name to <printID>.docx; the temp
                    // copy below keeps this earlier name.
                    string docName = Globals.ThisAddIn.Application.ActiveDocument.Name;

                    //保存先
                    string printFolder = ClsDB.GetPathName(strKyokaID, "print", false);
                    // For example, ID "AB5012" saves into print\5000, created if missing.
                    string strSubFolder = strPrintID.Substring(2, 1) + "000";
                    string strDir = printFolder + @"\" + strSubFolder;
                    if (!System.IO.Directory.Exists(strDir))
                    {
                        System.IO.Directory.CreateDirectory(strDir);
                    }
                    string strFilePath = strDir + @"\" + strPrintID + ".docx";
                    object saveDocPath = strFilePath;
                    object missing = Type.Missing;

                    Globals.ThisAddIn.DocumentSave_F = true;  //保存ダイアログ除外

                    //元ドキュメントの保存
                    Globals.ThisAddIn.Application.ActiveDocument.SaveAs(
                        ref saveDocPath, missing, missing,
                        missing, missing, missing, missing, missing, missing,
                        missing, missing, missing, missing, missing,
                        missing, missing);

                    //退避先の取得
                    string strBackTo = ClsDB.GetSettings("TempFolder");
                    string strBackFile = strBackTo + "\\"
                                            + docName;

                    // As in the click handler's file-only branch, this second save leaves the open
                    // document tied to the temp copy.
                    object backDocPath = strBackFile;
                    Globals.ThisAddIn.DocumentSave_F = true;  //保存ダイアログ除外
                    Globals.ThisAddIn.Application.ActiveDocument.SaveAs(
                        ref backDocPath, missing, missing,
                        missing, missing, missing, missing, missing, missing,
                        missing, missing, missing, missing, missing,
                        missing, missing);

                    string strPreviewID = strPrintID + "-Prn";

                    //過去の同じプリントIDファイルに関わるプレビューは削除
                    try
                    {
                        string strUser = System.Environment.UserDomainName + @"\" + System.Environment.UserName;

                        // プレビューファイル
                        string strPrevFilter = strPreviewID + "-*.png";

                        // Old previews of this ID are removed before new ones are made. Per-file
                        // and listing errors are ignored, so this cleanup never turns the result
                        // into -1.
                        string[] strPreviewFiles = System.IO.Directory.GetFiles(
                                                strDir + @"\",
                                                strPrevFilter);
                        foreach (string strPrevFileTo in strPreviewFiles)
                        {
                            try
                            {
                                ClsWord.AddFileSecurity(
                                                                    strPrevFileTo,
                                                                    strUser,
                                                                    FileSystemRights.FullControl,
                                                                    AccessControlType.Allow
                                                                    );
                                System.IO.File.Delete(strPrevFileTo);
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }

                    // An exception here still yields -1, even though the row, the list and the
                    // .docx are already written.
                    ClsWord.CreatePreview(strFilePath, strDir, strPreviewID);
                }
                catch (Exception ex)
                {
                    // The exception text is the only detail the user sees, and result stays -1
                    // after finally.
                    MessageBox.Show(ex.Message);
                    result = -1;
                }
                finally
                {
                    connection.Close();
                }
            }

            // 0 only when every step above finished without an exception or a nonzero status.
            return result;
        }

        /// <summary>
        /// Writes one list row per grid row through ClsDB.WritePrintList, numbering positions from
        /// 1. It stops at the first nonzero status and returns it.
        /// </summary>
        private int SavePrintList( System.Windows.Forms.DataGridView dgv
                                , string strKyokaID, string printID)
        {
            // count runs from 0 to RowCount-2, so the final grid row is never written. With 4
            // rows, rows 0 to 2 become positions 1 to 3; with 0 or 1 rows nothing is written and 0
            // is returned.
            for (int 
                dgCount = dgv.RowCount - 1, 
                count = 0; count < dgCount; count++)
            {
                // A cell whose Value is null throws here, and SavePrint's catch turns that into
                // -1.
                string type_id = dgv.Rows[count].Cells["Column_ID2"].Value.ToString();
                int resultRow = ClsDB.WritePrintList(
                        strKyokaID, printID, type_id, count + 1);
                if (resultRow != 0)
                {
                    return resultRow;
                }
            }
            return 0;
        }

        /// <summary>
        /// Releases the designer container when it exists, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the read-only ID and title boxes, their labels, and the Save and Close buttons.
        /// It also wires both click handlers and the Load handler that reads the subject ID.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonEnd = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.textBoxID = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonEnd
            // 
            this.buttonEnd.Location = new System.Drawing.Point(161, 156);
            this.buttonEnd.Name = "buttonEnd";
            this.buttonEnd.Size = new System.Drawing.Size(72, 32);
            this.buttonEnd.TabIndex = 11;
            this.buttonEnd.Text = "閉じる";
            this.buttonEnd.UseVisualStyleBackColor = true;
            this.buttonEnd.Click += new System.EventHandler(this.buttonEnd_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(22, 156);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(113, 32);
            this.buttonSave.TabIndex = 10;
            this.buttonSave.Text = "データベース保存";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(25, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 12);
            this.label2.TabIndex = 9;
            this.label2.Text = "プリントタイトル";
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.BackColor = System.Drawing.Color.Lavender;
            this.textBoxTitle.Location = new System.Drawing.Point(22, 73);
            this.textBoxTitle.Multiline = true;
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.ReadOnly = true;
            this.textBoxTitle.Size = new System.Drawing.Size(212, 44);
            this.textBoxTitle.TabIndex = 8;
            // 
            // textBoxID
            // 
            this.textBoxID.BackColor = System.Drawing.Color.Lavender;
            this.textBoxID.Location = new System.Drawing.Point(85, 22);
            this.textBoxID.Name = "textBoxID";
            this.textBoxID.ReadOnly = true;
            this.textBoxID.Size = new System.Drawing.Size(96, 19);
            this.textBoxID.TabIndex = 7;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(25, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 12);
            this.label1.TabIndex = 6;
            this.label1.Text = "プリントID";
            // 
            // UserControl_UpdatePrint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonEnd);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.textBoxID);
            this.Controls.Add(this.label1);
            this.Name = "UserControl_UpdatePrint";
            this.Size = new System.Drawing.Size(261, 402);
            this.Load += new System.EventHandler(this.UserControl_UpdatePrint_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
