/*
 * Defines the add-in's Word ribbon group. Its button clicks open the print, question, image,
 * settings, help and management windows, or insert an equation object at the selection. Settings
 * come from ClsDB lookups. The subject ID decides whether a modal Form_Sushiki30 appears before
 * the print and question menus, and which folder the image button looks for on a CD-ROM drive. The
 * handlers share a hidden help parent form, created on first use and released in Dispose, and
 * GetDrive, which picks the CD drive letter.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CalriTix.MyClass;
using CalriTix.UserForms;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools.Ribbon;
using Application = Microsoft.Office.Interop.Word.Application;
using Cursor = System.Windows.Forms.Cursor;


namespace CalriTix
{
    public partial class Ribbon1 : RibbonBase
    {
        /// <summary>
        /// Holds designer components; Dispose releases them only when the field is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        internal RibbonGroup group1;
        internal RibbonButton button_MakePrint;
        internal RibbonButton button_MakeQuestion;
        internal RibbonButton button_PictuerInsert;
        internal RibbonButton button_Settings;
        internal RibbonButton button_Math30Insert;
        internal RibbonButton button_Help;
        internal RibbonButton button_KanriMenu;

        public Ribbon1()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The help parent form is created only by button_Help_Click, so it can still be null
            // here.
            if (disposing && hlpForm != null) hlpForm.Dispose();
            base.Dispose(disposing);
        }

        #region イベント（リボン）

        private void Ribbon1_Load(object sender, RibbonUIEventArgs e)
        {
            //管理メニューは非表示にしておく！
            button_KanriMenu.Visible = false;
            // The button shows only when the KanriMenu setting is exactly "ON"; any other value,
            // including null, keeps it hidden.
            button_KanriMenu.Visible = ClsDB.GetSettings("KanriMenu") == "ON";
            button_KanriMenu.SuperTip = "管理者メニュー画面を表示します。";

            group1.DialogLauncher.ScreenTip = "サンプル教材DBシステム";
            group1.DialogLauncher.SuperTip = "プリント作成ウィンドウまたは問題作成ウィンドウを「×」ボタンで消去した場合ここをクリックすると再表示します。";
        }

        private void button_MakePrint_Click(object sender, RibbonControlEventArgs e)
        {
            // Only for the Math subject ID. A missing Sushiki30 setting (null) counts the same as
            // "ON", so the modal Form_Sushiki30 blocks until it is closed and disposed, and only
            // then does the print menu open.
            if (ClsDB.GetKyokaID() == "Math")
            {
                var math30Flg = ClsDB.GetSettings("Sushiki30");
                if (math30Flg == null || math30Flg == "ON")
                {
                    var frm = new Form_Sushiki30();
                    frm.ShowDialog();
                    frm.Dispose();
                }
            }

            // Opened modeless and not disposed here, so the handler returns at once and each click
            // creates a new menu instance.
            var f = new Form_PrintMenu();
            f.Show();
        }

        private void button_MakeQuestion_Click(object sender, RibbonControlEventArgs e)
        {
            // Same Sushiki30 check as in button_MakePrint_Click, run before the question menu
            // opens.
            if (ClsDB.GetKyokaID() == "Math")
            {
                var math30Flg = ClsDB.GetSettings("Sushiki30");
                if (math30Flg == null || math30Flg == "ON")
                {
                    var frm = new Form_Sushiki30();
                    frm.ShowDialog();
                    frm.Dispose();
                }
            }

            var f = new Form_QuestionMenu();
            f.Show();
        }

        private void button_PictuerInsert_Click(object sender, RibbonControlEventArgs e)
        {
            var kyokaName = ClsDB.GetKyoka();
            var kyokaId = ClsDB.GetKyokaID();
            var imageFolder = ClsDB.GetPathName(kyokaId, "image", false);
            var myCursor = Cursor.Current;
            // dr is a single CD-ROM drive letter such as "E", or null when there is no CD-ROM
            // drive.
            var dr = GetDrive();

            // The CD check runs only when no image folder is configured or the configured folder
            // starts with the CD drive letter; otherwise the image window opens straight away.
            if (string.IsNullOrEmpty(imageFolder) || imageFolder.Substring(0, 1) == dr)
            {
                // Without a CD-ROM drive the prompt loop is skipped and the image window opens.
                if (!string.IsNullOrEmpty(dr))
                {
                    var keepAsking = true;
                    var folderPath = "";
                    // For Math with drive "E", the path is "E:" + CD_DATA_PATH + "\Math_画像集";
                    // other subjects use a fixed folder at the disc root.
                    if (kyokaId == "Math")
                        folderPath = dr + ":" + Globals.ThisAddIn.CD_DATA_PATH + "\\" + kyokaId + "_画像集";
                    else
                        folderPath = dr + ":" + "\\教科書データ\\1_図・写真データ（本冊・マイノート）";

                    // Repeats until the folder exists or the user picks a folder. OK on the first
                    // prompt rechecks, while Cancel followed by No leaves the handler without
                    // opening the image window.
                    do
                    {
                        if (!Directory.Exists(folderPath))
                        {
                            var message = "ドライブ:[" + dr + "]にシステムCDをセットしてください！";
                            var result = MessageBox.Show(message, "確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                            if (result == DialogResult.Cancel)
                            {
                                message = "画像フォルダを選択して挿入しますか？";
                                var selectResult = MessageBox.Show(message, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                if (selectResult == DialogResult.Yes)
                                {
                                    var fbd = new FolderBrowserDialog();
                                    fbd.Description = "画像フォルダを選択してください。";
                                    fbd.ShowNewFolderButton = true;
                                    // Cancelling the folder dialog leaves keepAsking true, so the
                                    // CD prompt appears again.
                                    result = fbd.ShowDialog();
                                    if (result == DialogResult.OK)
                                    {
                                        // Ends the loop with the chosen folder stored on ThisAddIn
                                        // instead of the CD path.
                                        Globals.ThisAddIn.ImageFolderPath = fbd.SelectedPath;
                                        keepAsking = false;
                                    }
                                }
                                else
                                {
                                    return;
                                }
                            }
                            else
                            {
                                // Clearing ImageFolderPath after OK drops any previously picked
                                // folder before the CD path is checked again. The wait cursor
                                // stays until the saved cursor is restored below.
                                Globals.ThisAddIn.ImageFolderPath = null;
                                Cursor.Current = Cursors.WaitCursor;
                            }
                        }
                        else
                        {
                            keepAsking = false;
                        }
                    } while (keepAsking);
                }
            }

            // Restores the cursor captured before any prompt, undoing the wait cursor set in the
            // loop.
            Cursor.Current = myCursor;
            var f = new Form_ImageCollection();
            f.Show();
        }

        private void button_Math30Insert_Click(object sender, RibbonControlEventArgs e)
        {
            // With no open document the click does nothing.
            if (Globals.ThisAddIn.Application.Documents.Count > 0)
            {
                //成功or失敗に関わらず注意メッセージを出力しない
                Globals.ThisAddIn.Sushiki30_F = true;
                // Equation.3 is the OLE class inserted at the current selection. Every other
                // AddOLEObject argument is Missing.Value so Word applies its defaults, and all are
                // passed by ref as the interop signature requires.
                object classType = "Equation.3";
                object fileName = Missing.Value;
                object linkToFile = Missing.Value;
                object displayAsIcon = Missing.Value;
                object iconFileName = Missing.Value;
                object iconIndex = Missing.Value;
                object iconLabel = Missing.Value;
                object range = Missing.Value;
                Globals.ThisAddIn.Application.Selection.Range.InlineShapes.AddOLEObject(ref classType,
                                                                                         ref fileName, ref linkToFile,
                                                                                         ref displayAsIcon,
                                                                                         ref iconFileName,
                                                                                         ref iconIndex, ref iconLabel,
                                                                                         ref range);
            }
        }

        private Form hlpForm;   //ヘルプの親（ひとつを使い回す）

        private void button_Help_Click(object sender, RibbonControlEventArgs e)
        {
            var rootPath = ClsDB.GetSettings("RootFolder");
            // A null RootFolder setting yields the relative path "\help.chm".
            var filePath = rootPath + @"\help.chm";
            // The form is never shown; it only serves as the owner control passed to
            // Help.ShowHelp.
            if (hlpForm == null) hlpForm = new Form();
            Help.ShowHelp(hlpForm, filePath);
        }

        private void button_Settings_Click(object sender, RibbonControlEventArgs e)
        {
            // Opened modeless, so every click creates a new settings window, as the management
            // menu below does.
            var f = new Form_Settings();
            f.Show();
        }

        private void button_KanriMenu_Click_1(object sender, RibbonControlEventArgs e)
        {
            var f = new Form_KanriMenu();
            f.Show();
        }

        #endregion

        #region イベント

        private void group1_DialogLauncherClick(object sender, RibbonControlEventArgs e)
        {
            // Makes every custom task pane of the add-in visible, which brings back panes the user
            // closed; panes already showing stay as they are.
            for (var i = 0; i < Globals.ThisAddIn.CustomTaskPanes.Count; i++)
            {
                Globals.ThisAddIn.CustomTaskPanes[i].Visible = true;
            }
        }

        #endregion

        /// <summary>
        /// Scans every logical drive and overwrites the result on each CD-ROM match, so with CD-ROM
        /// drives D and E it returns "E"; null means none was found.
        /// </summary>
        private string GetDrive()
        {
            string drive = null;

            var allLogicalDrives = Environment.GetLogicalDrives();

            foreach (var d in allLogicalDrives)
            {
                // Roots such as "C:\" are cut to their first letter, both for DriveInfo and for
                // the returned value.
                var driveInfo = new DriveInfo(d.Substring(0, 1));
                if (driveInfo.DriveType == DriveType.CDRom) //CDの場合
                {
                    drive = d.Substring(0, 1);
                }
            }
            return drive;
        }
    }
}
