/*
 * Supplies a fixed confirmation title and a three-sentence message to the Form_Sushiki30 base
 * constructor.
 */
using System;

namespace CalriTix.UserForms
{
    /// <summary>
    /// プリント登録完了（数式3.0を挿入したプリントの保存後に表示）
    /// </summary>
    public class Form_PrintSavedMess : Form_Sushiki30
    {
        /// <summary>
        /// The doubled Environment.NewLine leaves one blank line after the first sentence.
        /// </summary>
        public Form_PrintSavedMess()
            : base("確認",
                   "プリントをデータベースに登録しました！" + Environment.NewLine + Environment.NewLine
                   + "数式3.0の数式を含むプリントです。" + Environment.NewLine
                   + "数式が正しく表示されているか、プリントを開いて確認してください。")
        {
        }
    }
}
