/*
 * Holds add-in-wide state that the forms read and write through Globals.ThisAddIn. Examples are
 * the image folder read by the image form, the title that the title dialog writes into NamesTitle,
 * and the print maintenance form, which registers itself in formPrintMnt. InternalStartup hooks
 * the Startup event. DocumentsList is created only when that event runs, so it is null before
 * startup.
 */
using System;
using System.Collections.Generic;
using CalriTix.UserForms;

namespace CalriTix
{
    public partial class ThisAddIn
    {
        // CDのデータパス
        public string CD_DATA_PATH;
        // 画像フォルダ
        public string ImageFolderPath;
        // 数式3.0挿入フラグ
        public bool Sushiki30_F;
        // プリントカテゴリ
        public string PrintCategry;
        // 上書き登録
        public bool OverWrite_F;
        public string OverWrite_ID;
        public string OverWrite_Word;
        // 保存ダイアログ除外
        public bool DocumentSave_F;
        public bool NotAutosave_F;
        // 書式・名前欄の編集
        public string OldWordName;
        public string OldTitleName;
        public string NamesTitle;
        public string NamesTitleShurui;
        // 画面
        internal Form_Settings formSettings;
        internal Form_PrintMentenance formPrintMnt;
        public int kyoukaSentaku;
        public string CurrentDocName;
        // 作成中のドキュメント名
        public List<string> DocumentsList;

        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            DocumentsList = new List<string>();
        }

        private void InternalStartup()
        {
            this.Startup += new EventHandler(ThisAddIn_Startup);
        }
    }
}
