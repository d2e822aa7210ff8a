/*
 * Edits, deletes and exports question records held in a SQL Server Compact database chosen by
 * strKyokaID. A bulk update first walks the form's input controls and collects every Violet-highlighted
 * field whose text differs from the loaded record (dbArry) into dbUpdateArry. DBUpdate then writes
 * that dictionary into GridTbl, questions and property_values inside one transaction. Deletion
 * removes the question's document files before its database rows, then refreshes the preview for
 * the next grid row. CSV export writes a fixed multi-line header plus one MakeCsv call per grid
 * row, and calls CopyData for rows flagged as recorded data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Drawing;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using CalriTix.MyClass;
using CalriTix.Properties;

namespace CalriTix.UserForms
{
    public partial class Form_QuestionMentenance : Form
    {
        /// <summary>
        /// Applies dbUpdateArry to one question (sw == 0, id taken from dbArry["ID"]) or to every
        /// question listed in dataGridView1 (sw == 1, ids from column 1). Returns 0 after commit,
        /// -1 when dbArry has no "ID" entry, and -2 after a SqlCeException has rolled back every
        /// statement and been shown to the user. Keys beginning with "1" are property-type ids:
        /// they update GridTbl column "K" + key and are upserted into property_values. Every other
        /// key updates the same-named column in both GridTbl and questions.
        /// </summary>
        private int DBUpdate(int sw)
        {
            int result;
            bool hasPropertyKey = false;
            string questionId = null;
            try
            {
                // The indexer throws when the key is absent, so a record that was never loaded
                // ends the method before any connection is opened.
                questionId = this.dbArry["ID"];
            }
            catch
            {
                return -1;
            }
            string idList = "";
            int index;
            // Bulk mode builds a comma-separated id list from column 1 of every grid row, for
            // example rows 12 and 15 give "12,15". The list is pasted into the WHERE clause as raw
            // text.
            if (sw == 1)
            {
                for (index = 0; index < this.dataGridView1.Rows.Count; index++)
                {
                    if (idList.Length > 0)
                    {
                        // Only the first three slots are filled; string.Concat treats the
                        // remaining null slots as empty.
                        idList = idList + "," + this.dataGridView1.Rows[index].Cells[1].Value.ToString();
                    }
                    else
                    {
                        idList = this.dataGridView1.Rows[index].Cells[1].Value.ToString();
                    }
                }
            }
            // The connection string depends on strKyokaID, so each subject has its own database.
            string connectionString = ClsDB.GetConnectStringKyoka(this.strKyokaID);
            using (SqlCeConnection connection = new SqlCeConnection(connectionString))
            {
                int passCount;
                connection.Open();
                // All UPDATE and INSERT statements below use this one connection inside this one
                // transaction, so either all three tables change or none of them does.
                SqlCeTransaction transaction = connection.BeginTransaction();
                try
                {
                    SqlCeCommand gridCommand;
                    List<SqlCeParameter> gridParameters;
                    SqlCeCommand questionCommand;
                    List<SqlCeParameter> questionParameters;
                    List<SqlCeParameter> gridValues = new List<SqlCeParameter>();
                    // Each entry adds "column = @Vn," to the statement. For example,
                    // {"1004":"2015","title":"A"} gives "UPDATE GridTbl SET K1004 = @V0,title =
                    // @V1, modified = @MODIFIED".
                    string sql = "UPDATE GridTbl SET ";
                    foreach (KeyValuePair<string, string> pair in this.dbUpdateArry)
                    {
                        string key = pair.Key;
                        // GridTbl stores property values in columns named "K" plus the type id.
                        // hasPropertyKey records that property_values must also be written further down.
                        if (key.Substring(0, 1) == "1")
                        {
                            key = "K" + key;
                            hasPropertyKey = true;
                        }
                        // Parameter names are numbered from the count already added, so they stay
                        // unique within this statement.
                        string valueName = "@V" + gridValues.Count;
                        gridValues.Add(new SqlCeParameter(valueName, pair.Value));
                        sql = sql + key + " = " + valueName + ",";
                    }
                    // Every SET item ends with a comma, so modified must always come last to close
                    // the list. With an empty dictionary only modified is set.
                    sql = sql + " modified = @MODIFIED";
                    if (sw == 0)
                    {
                        // Single mode targets the question whose id was read from dbArry at the
                        // top.
                        sql = sql + " WHERE id = @QID";
                        gridCommand = new SqlCeCommand(sql, connection, transaction);
                        gridParameters = new List<SqlCeParameter> {
                            new SqlCeParameter("@QID", questionId),
                            new SqlCeParameter("@MODIFIED", DateTime.Now)
                        };
                        gridParameters.AddRange(gridValues);
                        foreach (SqlCeParameter parameter in gridParameters)
                        {
                            gridCommand.Parameters.Add(parameter);
                        }
                        gridCommand.ExecuteNonQuery();
                    }
                    else
                    {
                        sql = sql + " WHERE id in (" + idList + ")";
                        gridCommand = new SqlCeCommand(sql, connection, transaction);
                        gridParameters = new List<SqlCeParameter> {
                            new SqlCeParameter("@MODIFIED", DateTime.Now)
                        };
                        gridParameters.AddRange(gridValues);
                        foreach (SqlCeParameter parameter in gridParameters)
                        {
                            gridCommand.Parameters.Add(parameter);
                        }
                        gridCommand.ExecuteNonQuery();
                    }
                    // A separate parameter list is used here, so numbering restarts at @V0 for the
                    // questions statement.
                    List<SqlCeParameter> questionValues = new List<SqlCeParameter>();
                    sql = "UPDATE questions SET ";
                    foreach (KeyValuePair<string, string> pair2 in this.dbUpdateArry)
                    {
                        string str8 = pair2.Key;
                        // Property-type keys are skipped because questions has no K columns; those
                        // values go only to GridTbl and property_values.
                        if (str8.Substring(0, 1) != "1")
                        {
                            string valueName = "@V" + questionValues.Count;
                            questionValues.Add(new SqlCeParameter(valueName, pair2.Value));
                            sql = sql + str8 + " = " + valueName + ",";
                        }
                    }
                    // Every question touched by this update gets uppdate set to 2, whichever
                    // fields changed.
                    sql = sql + " uppdate = 2,";
                    sql = sql + " modified = @MODIFIED";
                    if (sw == 0)
                    {
                        sql = sql + " WHERE id = @QID";
                        questionCommand = new SqlCeCommand(sql, connection, transaction);
                        questionParameters = new List<SqlCeParameter> {
                            new SqlCeParameter("@QID", questionId),
                            new SqlCeParameter("@MODIFIED", DateTime.Now)
                        };
                        questionParameters.AddRange(questionValues);
                        foreach (SqlCeParameter parameter in questionParameters)
                        {
                            questionCommand.Parameters.Add(parameter);
                        }
                        questionCommand.ExecuteNonQuery();
                    }
                    else
                    {
                        sql = sql + " WHERE id in (" + idList + ")";
                        questionCommand = new SqlCeCommand(sql, connection, transaction);
                        questionParameters = new List<SqlCeParameter> {
                            new SqlCeParameter("@MODIFIED", DateTime.Now)
                        };
                        questionParameters.AddRange(questionValues);
                        foreach (SqlCeParameter parameter in questionParameters)
                        {
                            questionCommand.Parameters.Add(parameter);
                        }
                        questionCommand.ExecuteNonQuery();
                    }
                    // Runs only when at least one key starts with "1". It loops over one question
                    // in single mode, or over every grid row in bulk mode.
                    if (hasPropertyKey)
                    {
                        passCount = this.dataGridView1.Rows.Count;
                        if (sw == 0)
                        {
                            // Single mode makes one pass and keeps questionId as the dbArry id.
                            passCount = 1;
                        }
                        for (index = 0; index < passCount; index++)
                        {
                            if (sw == 1)
                            {
                                // In bulk mode each pass re-reads the id from the grid, in the
                                // same row order used to build the IN list.
                                questionId = this.dataGridView1.Rows[index].Cells[1].Value.ToString();
                            }
                            foreach (KeyValuePair<string, string> pair3 in this.dbUpdateArry)
                            {
                                string type = pair3.Key;
                                if (type.Substring(0, 1) == "1")
                                {
                                    // Counts the existing rows for this question and type so the
                                    // code can choose between INSERT and UPDATE. type_id receives
                                    // the unprefixed key, for example "1004" and not "K1004".
                                    var countSql = "SELECT Count(*) FROM property_values Where question_id = @QID and type_id = @TID";
                                    var countCommand = new SqlCeCommand(countSql, connection, transaction);
                                    var list4 = new List<SqlCeParameter>
                                    {
                                        new SqlCeParameter("@QID", questionId),
                                        new SqlCeParameter("@TID", pair3.Key)
                                    };
                                    foreach (var parameter in list4)
                                    {
                                        countCommand.Parameters.Add(parameter);
                                    }
                                    var rowCount =  (int)countCommand.ExecuteScalar();
                                    // No row yet for this question and property type, so one is
                                    // created with both created and modified set to now.
                                    if (rowCount == 0)
                                    {
                                        var insertSql = "INSERT INTO property_values (question_id, type_id, value, created, modified) \r\n                                        VALUES (@QID, @TYPEID, @VALUE, @CREATED, @MODIFIED)";
                                        var insertCommand = new SqlCeCommand(insertSql, connection, transaction);
                                        var list5 = new List<SqlCeParameter>
                                        {
                                            new SqlCeParameter("@QID", questionId),
                                            new SqlCeParameter("@TYPEID", pair3.Key),
                                            new SqlCeParameter("@VALUE", pair3.Value),
                                            new SqlCeParameter("@CREATED", DateTime.Now),
                                            new SqlCeParameter("@MODIFIED", DateTime.Now)
                                        };
                                        foreach (var parameter in list5)
                                        {
                                            insertCommand.Parameters.Add(parameter);
                                        }
                                        insertCommand.ExecuteNonQuery();
                                    }
                                    else
                                    {
                                        // A row already exists, so only its value and modified
                                        // stamp are overwritten.
                                        string item = "UPDATE property_values SET ";
                                        item = item + "value = @VALUE,";
                                        item = item + " modified = @MODIFIED";
                                        item = item + " WHERE question_id = @QID";
                                        item = item + " AND type_id = @TID";
                                        var updateCommand = new SqlCeCommand(item, connection, transaction);
                                        var list6 = new List<SqlCeParameter>
                                        {
                                            new SqlCeParameter("@QID", questionId),
                                            new SqlCeParameter("@TID", pair3.Key),
                                            new SqlCeParameter("@MODIFIED", DateTime.Now),
                                            new SqlCeParameter("@VALUE", pair3.Value)
                                        };
                                        foreach (var parameter in list6)
                                        {
                                            updateCommand.Parameters.Add(parameter);
                                        }
                                        updateCommand.ExecuteNonQuery();
                                    }
                                }
                            }
                        }
                    }
                    // Commits only after every statement above has succeeded.
                    transaction.Commit();
                    result = 0;
                }
                catch (SqlCeException exception)
                {
                    // Only SqlCeException is caught here. The rollback undoes the GridTbl,
                    // questions and property_values changes made so far.
                    transaction.Rollback();
                    MessageBox.Show(exception.Message);
                    result = -2;
                }
            }
            return result;
        }

        /// <summary>
        /// Sets every OrangeRed input in panelDB and flowLayoutPanel2 back to White, including
        /// radio buttons nested one level down in inner FlowLayoutPanels. Each panel has its own
        /// try block, so a failure in one panel stops only that panel's walk, and the failure is
        /// silently ignored.
        /// </summary>
        private void ClearControl()
        {
            try
            {
                Control control;
                string text;
                TextBox box;
                ComboBox box2;
                IEnumerator enumerator = this.panelDB.Controls.GetEnumerator();
                {
                    while (enumerator.MoveNext())
                    {
                        control = (Control) enumerator.Current;
                        // GetType().ToString() returns the full type name such as
                        // "System.Windows.Forms.TextBox". Keeping the part after the last dot
                        // leaves "TextBox", so only those exact types match, not derived ones.
                        text = control.GetType().ToString();
                        text = text.Substring(text.LastIndexOf(".") + 1);
                        string str2 = text;
                        if (str2 == null)
                        {
                            continue;
                        }
                        if (str2 == "TextBox")
                        {
                            box = (TextBox) control;
                            // The result is discarded, but a control with a null Tag throws here.
                            // That ends the rest of the panelDB walk through the empty catch.
                            box.Tag.ToString();
                            if (box.BackColor == Color.OrangeRed)
                            {
                                box.BackColor = Color.White;
                            }
                            continue;
                        }
                        if (str2 != "ComboBox")
                        {
                            continue;
                        }
                        box2 = (ComboBox) control;
                        box2.Tag.ToString();
                        if (box2.BackColor == Color.OrangeRed)
                        {
                            box2.BackColor = Color.White;
                        }
                    }
                }
            }
            catch
            {
            }
            try
            {
                Control control;
                string str3;
                string text;
                IEnumerator enumerator = this.flowLayoutPanel2.Controls.GetEnumerator();
                {
                    while (enumerator.MoveNext())
                    {
                        control = (Control) enumerator.Current;
                        str3 = control.GetType().ToString();
                        str3 = str3.Substring(str3.LastIndexOf(".") + 1);
                        string str4 = str3;
                        if (str4 == null)
                        {
                            continue;
                        }
                        if (str4 == "TextBox")
                        {
                            TextBox box3 = (TextBox) control;
                            if (box3.BackColor == Color.OrangeRed)
                            {
                                box3.BackColor = Color.White;
                            }
                            continue;
                        }
                        if (str4 == "CheckBox")
                        {
                            CheckBox box4 = (CheckBox) control;
                            if (box4.BackColor == Color.OrangeRed)
                            {
                                box4.BackColor = Color.White;
                            }
                            continue;
                        }
                        if (str4 != "FlowLayoutPanel")
                        {
                            continue;
                        }
                        // Radio buttons sit inside nested FlowLayoutPanels, so they are reached by
                        // a second-level walk. Only RadioButton children are reset.
                        IEnumerator childEnumerator = control.Controls.GetEnumerator();
                        {
                            while (childEnumerator.MoveNext())
                            {
                                Control child = (Control) childEnumerator.Current;
                                text = child.GetType().ToString();
                                text = text.Substring(text.LastIndexOf(".") + 1);
                                str3 = text;
                                if ((str3 == null) || (str3 != "RadioButton"))
                                {
                                    continue;
                                }
                                RadioButton button = (RadioButton) child;
                                if (button.BackColor == Color.OrangeRed)
                                {
                                    button.BackColor = Color.White;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Bulk-update button. It gathers the changed fields, checks the year (tag 1004) and page
        /// (tag 1007) values, asks for confirmation, and then runs DBUpdate(1) over every listed
        /// question.
        /// </summary>
        private void buttonUpdateAll_Click(object sender, EventArgs e)
        {
            // These fields must be reset before MarkUpdatedAll, which sets them only when fields
            // 1004 or 1007 changed. Otherwise values from an earlier click would be checked again.
            this.strNendo = null;
            this.strPage = null;
            this.dbUpdateArry = new Dictionary<string, string>();
            this.MarkUpdatedAll();
            // Shows that there is no data to update when no highlighted field differs from the
            // loaded record, or when the list holds no question.
            if (this.dbUpdateArry.Count == 0 || this.dataGridView1.Rows.Count == 0)
            {
                MessageBox.Show("更新データが有りません！");
            }
            else
            {
                // The year must parse as a number from 2000 to 2100 inclusive. Parsing with double
                // means "2015.5" passes, while an empty or non-numeric value falls into the catch
                // and shows the same error.
                if (this.strNendo != null)
                {
                    try
                    {
                        double nendo = double.Parse(this.strNendo);
                        if ((nendo < 2000.0) || (nendo > 2100.0))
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
                // An empty page is allowed. Otherwise the value must parse and lie between 0 and
                // 999, and an out-of-range value shows the three-digit message.
                if ((this.strPage != null) && (this.strPage != ""))
                {
                    try
                    {
                        double page = double.Parse(this.strPage);
                        if ((page < 0.0) || (page > 999.0))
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
                // Asks whether every pink-highlighted item should be written to all questions in
                // the list. Choosing No leaves both the database and the highlighting unchanged.
                if (MessageBox.Show("問題リスト表の全てのピンク表示された項目が一括更新されます。更新しますか？", "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Any non-zero result, -1 or -2, gets the same write-failure message.
                    int result = this.DBUpdate(1);
                    if (result == 0)
                    {
                        MessageBox.Show("データベースを一括更新しました！");
                        // Runs only after a successful commit.
                        this.ClearControl();
                    }
                    else
                    {
                        MessageBox.Show("データベース書き込みに失敗しました！");
                    }
                }
            }
        }

        /// <summary>
        /// Fills dbUpdateArry with tag to value pairs for every Violet-highlighted control whose
        /// current value differs from dbArry under the same tag. A highlighted control whose value
        /// equals the stored one is set back to White. Covers text boxes and combo boxes in
        /// panelDB, and text boxes, check boxes and checked radio buttons in flowLayoutPanel2.
        /// </summary>
        private void MarkUpdatedAll()
        {
            // Holds the tag of the text box being read, so the error message at the end can name
            // the field that failed.
            string lastTag = "";
            try
            {
                Control control;
                string text;
                IEnumerator enumerator = this.panelDB.Controls.GetEnumerator();
                {
                    while (enumerator.MoveNext())
                    {
                        control = (Control) enumerator.Current;
                        text = control.GetType().ToString();
                        text = text.Substring(text.LastIndexOf(".") + 1);
                        string str4 = text;
                        if (str4 == null)
                        {
                            continue;
                        }
                        if (str4 == "TextBox")
                        {
                            TextBox box = (TextBox) control;
                            string str2 = box.Tag.ToString();
                            lastTag = str2;
                            try
                            {
                                // A tag missing from dbArry throws here, and the inner catch skips
                                // just that control.
                                string str6 = this.dbArry[str2];
                                // Violet marks a field the user has edited. Controls of any other
                                // colour are never collected.
                                if (box.BackColor == Color.Violet)
                                {
                                    if (str6 != box.Text)
                                    {
                                        // The year and page texts are kept aside so the click
                                        // handler can validate them before anything is written.
                                        if (str2 == "1004")
                                        {
                                            this.strNendo = box.Text;
                                        }
                                        if (str2 == "1007")
                                        {
                                            this.strPage = box.Text;
                                        }
                                        try
                                        {
                                            // Add throws on a repeated tag, and the catch keeps
                                            // the first value, so two controls with the same tag
                                            // produce one update.
                                            this.dbUpdateArry.Add(str2, box.Text);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else
                                    {
                                        // The value matches the database again, so the highlight
                                        // is removed and nothing is written for it.
                                        box.BackColor = Color.White;
                                    }
                                }
                            }
                            catch
                            {
                            }
                            continue;
                        }
                        if (str4 != "ComboBox")
                        {
                            continue;
                        }
                        ComboBox box2 = (ComboBox) control;
                        string str3 = box2.Tag.ToString();
                        try
                        {
                            string str7 = this.dbArry[str3];
                            if (box2.BackColor == Color.Violet)
                            {
                                if (str7 != box2.Text)
                                {
                                    try
                                    {
                                        this.dbUpdateArry.Add(str3, box2.Text);
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    box2.BackColor = Color.White;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Shows the last text-box tag read and the exception text. Entries collected
                // before the failure stay in dbUpdateArry.
                MessageBox.Show(lastTag + "--" + exception.Message);
            }
            try
            {
                Control control;
                string typeName;
                string childTypeName;
                string text2;
                string text3;
                string key;
                // This walk has no per-control try around the dbArry lookups. A tag missing from
                // dbArry therefore ends the rest of the flowLayoutPanel2 walk silently, and later
                // controls are not collected.
                IEnumerator enumerator = this.flowLayoutPanel2.Controls.GetEnumerator();
                {
                    while (enumerator.MoveNext())
                    {
                        control = (Control) enumerator.Current;
                        typeName = control.GetType().ToString();
                        typeName = typeName.Substring(typeName.LastIndexOf(".") + 1);
                        text2 = "";
                        text3 = "";
                        key = "";
                        if (typeName == null)
                        {
                            continue;
                        }
                        if (typeName != "TextBox")
                        {
                            if (typeName != "CheckBox")
                            {
                                if (typeName != "FlowLayoutPanel")
                                {
                                    continue;
                                }
                                // Only the checked button in each group is compared, and its Text
                                // is the value stored. For example, checking a button labelled "B"
                                // where dbArry holds "A" queues "B" under that button's Tag.
                                IEnumerator childEnumerator = control.Controls.GetEnumerator();
                                {
                                    while (childEnumerator.MoveNext())
                                    {
                                        Control child = (Control) childEnumerator.Current;
                                        childTypeName = child.GetType().ToString();
                                        childTypeName = childTypeName.Substring(childTypeName.LastIndexOf(".") + 1);
                                        if ((childTypeName == null) || (childTypeName != "RadioButton"))
                                        {
                                            continue;
                                        }
                                        RadioButton button = (RadioButton) child;
                                        text2 = button.Tag.ToString();
                                        text3 = this.dbArry[text2];
                                        // Unchecked buttons are ignored even when highlighted, so
                                        // their colour is left as it is.
                                        if (button.Checked)
                                        {
                                            key = button.Text;
                                            if (button.BackColor == Color.Violet)
                                            {
                                                if (text3 != key)
                                                {
                                                    try
                                                    {
                                                        this.dbUpdateArry.Add(text2, key);
                                                        continue;
                                                    }
                                                    catch
                                                    {
                                                        continue;
                                                    }
                                                }
                                                button.BackColor = Color.White;
                                            }
                                        }
                                    }
                                }
                                continue;
                            }
                        }
                        else
                        {
                            TextBox box3;
                            box3 = (TextBox) control;
                            text2 = box3.Tag.ToString();
                            // Same rule as in panelDB: a differing value is queued, and a matching
                            // value clears the highlight.
                            text3 = this.dbArry[text2];
                            if (box3.BackColor == Color.Violet)
                            {
                                if (text3 != box3.Text)
                                {
                                    try
                                    {
                                        this.dbUpdateArry.Add(text2, box3.Text);
                                    }
                                    catch
                                    {
                                    }
                                    continue;
                                }
                                box3.BackColor = Color.White;
                            }
                            continue;
                        }
                        CheckBox box5 = (CheckBox) control;
                        text2 = box5.Tag.ToString();
                        text3 = this.dbArry[text2];
                        // A check box is compared and stored as "1" when checked and "0"
                        // otherwise. dbArry must hold the same text form for an unchanged box to
                        // compare as equal.
                        if (box5.Checked)
                        {
                            key = "1";
                        }
                        else
                        {
                            key = "0";
                        }
                        if (box5.BackColor == Color.Violet)
                        {
                            if (text3 != key)
                            {
                                try
                                {
                                    this.dbUpdateArry.Add(text2, key);
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                box5.BackColor = Color.White;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes the selected question after two confirmations, unless
        /// ClsDB.IsQuestionUsedInPrints reports it as used. Any exception, such as no row being
        /// selected, is swallowed and nothing further happens.
        /// </summary>
        private void 問題削除ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.dataGridView1.RowCount != 0)
            {
                try
                {
                    // The question id is read from column 1 of the first selected row.
                    int index = this.dataGridView1.SelectedRows[0].Index;
                    string questionId = this.dataGridView1.Rows[index].Cells[1].Value.ToString();
                    if (ClsDB.IsQuestionUsedInPrints(this.strKyokaID, questionId))
                    {
                        MessageBox.Show("この問題は既にプリントに使用されているので削除できません！");
                    }
                    else
                    {
                        DialogResult result = MessageBox.Show("選択した問題を削除しますか？", "問題削除", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (result == DialogResult.Yes)
                        {
                            // A second, separate confirmation is required before anything is
                            // removed.
                            result = MessageBox.Show("本当に削除しますか？", "問題削除", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (result == DialogResult.Yes)
                            {
                                // The document files are removed first, because DeleteWord looks
                                // up the file folder through ClsDB using the question id before
                                // the database rows are deleted.
                                this.DeleteWord(this.strKyokaID, questionId);
                                ClsDB.DeleteQuestion(this.strKyokaID, questionId);
                                ClsDB.DeleteQuestionList(this.strKyokaID, questionId);
                                // The count is taken before the removal, so a value above 1 means
                                // at least one row is left to preview.
                                int rowCount = this.dataGridView1.RowCount;
                                this.dataGridView1.Rows.RemoveAt(index);
                                if (rowCount > 1)
                                {
                                    int currentRowIndex = this.dataGridView1.CurrentRow.Index;
                                    try
                                    {
                                        // Previews whichever row becomes current after the
                                        // removal. If the preview throws, the picture is blanked
                                        // instead.
                                        this.MondaiPreView(this.dataGridView1.Rows[currentRowIndex].Cells[1].Value.ToString());
                                    }
                                    catch
                                    {
                                        this.pictureBox1.Image = Resources.blank;
                                    }
                                }
                                else
                                {
                                    this.pictureBox1.Image = Resources.blank;
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Deletes every file named "&lt;mondaiID&gt;-*" from the question folder. The folder is
        /// the path ClsDB returns plus a subfolder made of the third character of the id followed
        /// by "000". Each file is first given FullControl for the current Windows account, then
        /// deleted. A file that fails is skipped, and a failure before the loop, such as a missing
        /// folder or an id shorter than three characters, ends the method silently.
        /// </summary>
        private void DeleteWord(string kyokaID, string mondaiID)
        {
            try
            {
                bool myMondai = ClsDB.IsMyMondai(kyokaID, mondaiID);
                string pathName = ClsDB.GetPathName(kyokaID, "question", myMondai);
                // For example, an id "AB7123" gives the subfolder "7000".
                string subFolder = mondaiID.Substring(2, 1) + "000";
                string folderPath = pathName + @"\" + subFolder;
                string account = Environment.UserDomainName + "\\" + Environment.UserName;
                string[] files = Directory.GetFiles(folderPath + @"\", mondaiID + "-*");
                foreach (string file in files)
                {
                    try
                    {
                        // The permission is added before File.Delete, so deletion does not fail on
                        // the file's access rules. If either call throws, that file is left in
                        // place.
                        ClsWord.AddFileSecurity(file, account, FileSystemRights.FullControl, AccessControlType.Allow);
                        File.Delete(file);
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

        /// <summary>
        /// Exports the listed questions to a Shift-JIS CSV file at a path the user chooses. It
        /// writes the header, then one MakeCsv call per grid row with a non-null first cell. For
        /// rows whose my_flg cell reads "収録データ", it also copies that question's data beside the
        /// CSV.
        /// </summary>
        private void buttonCsvOut_Click(object sender, EventArgs e)
        {
            // Quoted header cells contain '\n', so titles such as 収録冊子 and （年度） form one two-line
            // cell rather than separate columns. The header ends with "ID" and three empty
            // columns.
            string text = "教科・科目,領域,学校種,\"収録冊子" + '\n';
            text = text + "（年度）\",\"収録冊子" + '\n';
            text = text + "（分類）\",\"収録冊子" + '\n';
            text = text + "（名称）\",ページ,\"問題種リスト選択用" + '\n';
            text = text + "（変更不可）\",\"問題種" + '\n';
            text = text + "（変更可）\",問題番号,\"学年・教科・科目" + '\n';
            text = text + "（指導要領）\",\"著作権" + '\n';
            text = text + "（二次利用）\",ファイル名,問題タイトル,カテゴリー,型,\"備考" + '\n';
            text = text + "（キーワード検索）\",難易度,登録年月日,更新日,問題著作者,著作権備考,データ入力者,\"図版・写真" + '\n';
            text = text + "作成者\",ID,,,";

            string str2 = "";
            string str3 = "";
            string str4 = "";
            // The default file name depends on the subject. Any strKyokaID other than "Math" gets the
            // science name.
            if (this.strKyokaID == "Math")
            {
                str4 = "数学_問題DB.csv";
            }
            else
            {
                str4 = "理科_問題DB.csv";
            }
            this.saveFileDialog1.FileName = str4;
            this.saveFileDialog1.InitialDirectory = @"C:\";
            this.saveFileDialog1.Filter = "CSVファイル(*.CSV)|*.CSV|すべてのファイル(*.*)|*.*";
            this.saveFileDialog1.FilterIndex = 1;
            this.saveFileDialog1.Title = "CSVファイルの名前を指定してください";
            this.saveFileDialog1.RestoreDirectory = true;
            this.saveFileDialog1.OverwritePrompt = true;
            this.saveFileDialog1.CheckPathExists = true;
            // str2 stays empty when the dialog is cancelled, which skips the export entirely.
            if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                str2 = this.saveFileDialog1.FileName;
            }
            if (str2 != "")
            {
                // Repaints the form after the dialog closes, before the long-running work starts
                // under the wait cursor.
                this.Refresh();
                Cursor current = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                // The CSV's folder is passed to MakeCsv and CopyData as the place to put
                // accompanying files.
                str3 = Path.GetDirectoryName(str2);
                // The false argument truncates an existing file, since the dialog has already
                // asked about overwriting. Shift-JIS keeps the Japanese text readable in
                // spreadsheet tools that expect that encoding.
                StreamWriter writer = new StreamWriter(str2, false, Encoding.GetEncoding("shift_jis"));
                try
                {
                    writer.WriteLine(text);
                    for (int i = 0; i < this.dataGridView1.Rows.Count; i++)
                    {
                        // Rows whose 選択 box is not ticked (never ticked, or unticked) are skipped,
                        // so such rows produce no output line and no copy.
                        if (Convert.ToBoolean(this.dataGridView1[0, i].Value))
                        {
                            string mondaiID = this.dataGridView1.Rows[i].Cells[1].Value.ToString();
                            this.MakeCsv(writer, mondaiID, str3);
                            if (this.dataGridView1.Rows[i].Cells["my_flg"].Value.ToString() == "収録データ")
                            {
                                this.CopyData(mondaiID, str3);
                            }
                        }
                    }
                }
                finally
                {
                    // The writer is closed, also after a failed row, before the completion message
                    // so that buffered rows are flushed to disk.
                    writer.Close();
                    Cursor.Current = current;
                }
                MessageBox.Show("CSVファイル書き出し完了！");
            }
        }
    }
}
