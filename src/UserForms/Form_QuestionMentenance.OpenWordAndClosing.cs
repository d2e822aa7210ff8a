/*
 * Handles two form events: the Word button passes cell 1 of the current grid row to MakeWord, and
 * closing the form saves the grid's column layout when the QuestionGridSave setting is ON.
 */
using System;
using System.Windows.Forms;
using CalriTix.MyClass;

namespace CalriTix.UserForms
{
    public partial class Form_QuestionMentenance : Form
    {
        /// <summary>
        /// Wordで開く：選択行の問題をWordに作成
        /// </summary>
        private void buttonOpenWord_Click(object sender, EventArgs e)
        {
            // Nothing happens when no row is current.
            if (dataGridView1.CurrentRow != null)
            {
                MakeWord(dataGridView1.CurrentRow.Cells[1].Value.ToString());
            }
        }

        /// <summary>
        /// 閉じる時にグリッドの外観を保存（設定 QuestionGridSave が ON の時）
        /// </summary>
        private void Form_QuestionMentenance_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ClsDB.GetSettings("QuestionGridSave") == "ON")
            {
                SaveGridDisp();
            }
        }
    }
}
