/*
 * Exercises the question maintenance form as it is reached from the ribbon's admin menu. Open
 * builds the ribbon, clicks 管理メニュー, presses the question maintenance button on the newest
 * Form_KanriMenu, and returns the newest Form_QuestionMentenance. Tests set controls found by
 * field name and invoke private handlers by name. They queue dialog answers, including file-dialog
 * callbacks, then check TestEnv.Shown, the grid's id column and the Math database. Search controls
 * are found by their Tag, which holds a property type id such as 1007 or 1021. Every test starts
 * from TestEnv.Reset, so the ids and counts refer to the sample data.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CalriTix.UserForms;
using Xunit;

namespace CalriTix.Tests
{
    /// <summary>
    /// 問題メンテナンス（Form_QuestionMentenance）：管理メニューから開いたフォームのハンドラで試す。
    /// </summary>
    public class QuestionMentenanceTests
    {
        // リボンの「管理メニュー」→「問題メンテナンス」
        static Form_QuestionMentenance Open()
        {
            var ribbon = new Ribbon1();
            ribbon.PerformLoad();
            ribbon.button_KanriMenu.PerformClick();
            // Last() takes the most recently opened menu and form from OpenForms.
            var menu = Application.OpenForms.OfType<Form_KanriMenu>().Last();
            TestEnv.Call(menu, "buttonQuestionMnt_Click", null, EventArgs.Empty);
            var f = Application.OpenForms.OfType<Form_QuestionMentenance>().Last();
            // DoEvents runs messages queued during the load before the test reads the form.
            Application.DoEvents();
            return f;
        }

        static T Ctl<T>(Form f, string name) => TestEnv.Get<T>(f, name);
        static DataGridView Grid(Form f) => Ctl<DataGridView>(f, "dataGridView1");
        /// <summary>
        /// Column 1 holds the question id; column 0 is the selection checkbox that ExportCsv ticks,
        /// and column 2 is the title.
        /// </summary>
        static string[] Ids(Form f) => Grid(f).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value.ToString()).ToArray();
        static void Click(Form f, string handler) => TestEnv.Call(f, handler, null, EventArgs.Empty);
        /// <summary>
        /// Setting CurrentCell on the title column of a row is what makes the form show that row's
        /// details.
        /// </summary>
        static void SelectRow(Form f, int row) => Grid(f).CurrentCell = Grid(f)[2, row];
        /// <summary>
        /// Returns the first search control whose Tag equals the type id; First throws if no
        /// control carries that tag.
        /// </summary>
        static Control Search(Form f, string tag) => Ctl<FlowLayoutPanel>(f, "flowLayoutPanel1").Controls.Cast<Control>().First(c => (string)c.Tag == tag);
        /// <summary>
        /// Detail labels in panelDB also carry the type id in Tag, which is how the bulk-update
        /// toggle is reached.
        /// </summary>
        static Label LabelOf(Form f, string tag) => Ctl<Panel>(f, "panelDB").Controls.OfType<Label>().First(l => (string)l.Tag == tag);
        static string Sql(string sql) => TestEnv.Sql("Math", sql);
        static string MathFolder => Path.Combine(TestEnv.Sysavel, "Math", "question", "1000");

        // ファイルダイアログ：ファイル名欄に入れて保存／開くボタンを押す
        static Action<Form> FileAnswer(string path) => d =>
        {
            var all = new System.Collections.Generic.List<Control> { d };
            // Walks the whole control tree breadth-first by appending children to the list being
            // iterated, so nested controls are reached.
            for (int i = 0; i < all.Count; i++) all.AddRange(all[i].Controls.Cast<Control>());
            // The exact type check and the DropDown style single out the editable plain ComboBox,
            // which is the file name box.
            all.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            ((Button)d.AcceptButton).PerformClick();
        };

        [Fact]
        public void Load_FromRibbonKanriMenu_ShowsRecordedQuestionsTreeSearchPanelAndFirstQuestion()
        {
            TestEnv.Reset();
            var f = Open();
            // Only recorded questions are listed at load; the sample data also holds 201001, which
            // appears only through the title search.
            Assert.Equal(new[] { "101001", "101002", "101003" }, Ids(f));
            Assert.Equal("問題タイトル", Grid(f).Columns[2].HeaderText);
            Assert.Equal("数学", Ctl<ComboBox>(f, "comboBox_DataSelect").Text);
            var tree = Ctl<TreeView>(f, "treeView_Categories");
            Assert.Equal("カテゴリ", tree.Nodes[0].Text);
            Assert.True(tree.Nodes[0].Nodes[1].IsExpanded);
            Assert.Equal("正負の数の加法", Ctl<TextBox>(f, "textBoxTitle").Text);
            Assert.Equal("012", Ctl<TextBox>(f, "textBoxK1007").Text);
            Assert.Equal("加法", Ctl<ComboBox>(f, "comboBoxK1019").Text);
            Assert.Equal("01010201", Ctl<TextBox>(f, "textBoxCategoryCode").Text);
            Assert.False(Ctl<Panel>(f, "panelB").Visible);
            // The search panel builds a TextBox for page type 1007 and a checkbox group for
            // difficulty 1022, with its options in order.
            Assert.IsType<TextBox>(Search(f, "1007"));
            Assert.Equal(new[] { "基本", "標準", "発展" }, Search(f, "1022").Controls.Cast<Control>().Select(c => c.Text));
            Assert.Equal("確認済", Ctl<FlowLayoutPanel>(f, "flowLayoutPanel2").Controls.OfType<TextBox>().Single().Text);
            Assert.Empty(TestEnv.Shown);

            // The admin menu stays open and also opens the print maintenance form exactly once.
            Click(Application.OpenForms.OfType<Form_KanriMenu>().Last(), "buttonPrintMnt_Click");
            Assert.Single(Application.OpenForms.OfType<Form_PrintMentenance>());
        }

        [Fact]
        public void CategoryTree_FiltersListAndSetsCategoryPullDowns()
        {
            TestEnv.Reset();
            var f = Open();
            var node = Ctl<TreeView>(f, "treeView_Categories").Nodes[0].Nodes[1];
            // Clicking the second top-level category filters the list to its questions and fills
            // the grade and unit pull-downs from that node.
            TestEnv.Call(f, "treeView_Categories_NodeMouseClick", null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
            Assert.Equal(new[] { "101003" }, Ids(f));
            Assert.Equal("中2", Ctl<ComboBox>(f, "comboBoxK1030").Text);
            Assert.Equal("式の計算", Ctl<ComboBox>(f, "comboBoxK1017").Text);
        }

        [Fact]
        public void TitleSearch_AndOrAndErrors()
        {
            TestEnv.Reset();
            var f = Open();
            var text = Ctl<TextBox>(f, "textBox_TitleSearch");
            // A full-width space separates terms that must all match, so only 101001 is found.
            text.Text = "正負　加法";
            Click(f, "button_Search_Click_1");
            Assert.Equal(new[] { "101001" }, Ids(f));
            // A full-width comma separates alternatives, and the results include 201001 from
            // outside the recorded list.
            text.Text = "絶対値，マイ";
            Click(f, "button_Search_Click_1");
            Assert.Equal(new[] { "101002", "201001" }, Ids(f));

            // Two OK answers cover the two refusals below; each refusal leaves the previous result
            // list in place.
            TestEnv.Answer(DialogResult.OK, DialogResult.OK);
            text.Text = "";
            Click(f, "button_Search_Click_1");
            // Mixing a space and a comma is refused with the second message.
            text.Text = "正負 加法,絶対値";
            Click(f, "button_Search_Click_1");
            Assert.Equal(new[] { "検索文字列を入力してください！", "タイトル検索には「スペース」と「カンマ」の両方を使用することができません！\n「スペース」か「カンマ」のどちらか１つにしてください！" }, TestEnv.Shown);
            Assert.Equal(new[] { "101002", "201001" }, Ids(f));
        }

        [Fact]
        public void AttributeSearch_CombinesFiltersAndRefusesBadPage()
        {
            TestEnv.Reset();
            var f = Open();
            ((CheckBox)Search(f, "1022").Controls[0]).Checked = true;           // 難易度 基本
            // The difficulty filter alone also returns 201001.
            Click(f, "buttonKensaku_Click_1");
            Assert.Equal(new[] { "101001", "201001" }, Ids(f));
            // Adding 収録データ narrows the results to recorded rows, which drops 201001.
            Ctl<CheckBox>(f, "chekShuroku1").Checked = true;                    // 収録データ
            Click(f, "buttonKensaku_Click_1");
            Assert.Equal(new[] { "101001" }, Ids(f));

            Click(f, "button_Clear_Click");
            // myChekBoxSashi is an array field; the 教科書 box is picked by its text.
            Ctl<CheckBox[]>(f, "myChekBoxSashi").Single(c => c.Text == "教科書").Checked = true;
            Ctl<CheckBox>(f, "chekGakunen2").Checked = true;
            Click(f, "buttonKensaku_Click_1");
            Assert.Equal(new[] { "101003" }, Ids(f));

            Click(f, "button_Clear_Click");
            // Page "20" matches 101002, whose page the CSV export writes as "020".
            Search(f, "1007").Text = "20";
            Click(f, "buttonKensaku_Click_1");
            Assert.Equal(new[] { "101002" }, Ids(f));
            Search(f, "1007").Text = "";
            // Commas in the 1021 field match either term; the space-separated terms below must
            // both match.
            Search(f, "1021").Text = "多項式，絶対値";
            Click(f, "buttonKensaku_Click_1");
            Assert.Equal(new[] { "101002", "101003" }, Ids(f));
            Search(f, "1021").Text = "正負 加法";
            Click(f, "buttonKensaku_Click_1");
            Assert.Equal(new[] { "101001" }, Ids(f));

            TestEnv.Answer(DialogResult.OK);
            // Four digits exceed the three-digit limit, so the search is refused with one message
            // and the last result stays listed.
            Search(f, "1007").Text = "1000";
            Click(f, "buttonKensaku_Click_1");
            Assert.Equal(new[] { "ページ番号を３桁以内の半角数字で入力してください！" }, TestEnv.Shown);
            Assert.Equal(new[] { "101001" }, Ids(f));
        }

        [Fact]
        public void Clear_ResetsFiltersAndShowsRecordedList()
        {
            TestEnv.Reset();
            var f = Open();
            Ctl<CheckBox>(f, "chekGakunen2").Checked = true;
            Search(f, "1021").Text = "多項式";
            Click(f, "buttonKensaku_Click_1");
            Assert.Single(Ids(f));
            // Clear unticks the filters, empties the search text and lists the recorded questions
            // again.
            Click(f, "button_Clear_Click");
            Assert.False(Ctl<CheckBox>(f, "chekGakunen2").Checked);
            Assert.Equal("", Search(f, "1021").Text);
            Assert.Equal(new[] { "101001", "101002", "101003" }, Ids(f));
        }

        [Fact]
        public void RowSelect_ShowsDetailsAndCopiesPreviewPicture()
        {
            TestEnv.Reset();
            var f = Open();
            // Row 2 is 101003, which has no added-item value, so that text box shows empty.
            SelectRow(f, 2);
            Assert.Equal("単項式と多項式", Ctl<TextBox>(f, "textBoxTitle").Text);
            Assert.Equal("", Ctl<FlowLayoutPanel>(f, "flowLayoutPanel2").Controls.OfType<TextBox>().Single().Text);
            // A row header click on row 1 shows 101002's details.
            TestEnv.Call(f, "dataGridView1_RowHeaderMouseClick_1", null, new DataGridViewCellMouseEventArgs(-1, 1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
            Assert.Equal("絶対値の問題", Ctl<TextBox>(f, "textBoxTitle").Text);
            // 行の切替でプレビュー画像が一時フォルダにコピーされる（GDI+ は \ のパスを開けないので表示はされない）
            SelectRow(f, 0);
            // The switch back to row 0 leaves a Temp_*.png copy in the temp folder.
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(TestEnv.Root, "temp"), "Temp_*.png"));
        }

        [Fact]
        public void SubjectSwitch_ToScienceAndBack()
        {
            TestEnv.Reset();
            var f = Open();
            var subject = Ctl<ComboBox>(f, "comboBox_DataSelect");
            // Property type 1002 is removed from the Science database before the switch; the
            // asserts below still find Science loaded.
            TestEnv.Sql("Science", "DELETE FROM property_types WHERE id = '1002'");
            subject.SelectedIndex = subject.FindString("理科");
            // Switching the subject writes KyokaID to settings and sets kyoukaSentaku to 2;
            // switching back to 数学 sets it to 1.
            Assert.Equal("Science", TestEnv.Sql(null, "SELECT value FROM settings WHERE name = 'KyokaID'"));
            Assert.Equal(2, Globals.ThisAddIn.kyoukaSentaku);
            Assert.Equal("花のつくり", Ctl<TextBox>(f, "textBoxTitle").Text);
            // Labels take their text from the chosen subject's property types.
            Assert.Equal("単元名", Ctl<Label>(f, "labelK1017").Text);
            Assert.Equal("いろいろな生物とその共通点", Ctl<TreeView>(f, "treeView_Categories").Nodes[0].Nodes[0].Nodes[0].Text);
            Assert.Equal(3, Ids(f).Length);

            subject.SelectedIndex = subject.FindString("数学");
            Assert.Equal("数学", TestEnv.Sql(null, "SELECT value FROM settings WHERE name = 'Kyoka'"));
            Assert.Equal(1, Globals.ThisAddIn.kyoukaSentaku);
            Assert.Equal("正負の数の加法", Ctl<TextBox>(f, "textBoxTitle").Text);
            // 追加項目は今の教科の分だけ、表示中の問題の値で
            Assert.Equal("確認済", Ctl<FlowLayoutPanel>(f, "flowLayoutPanel2").Controls.OfType<TextBox>().Single().Text);
        }

        [Fact]
        public void UpdateOne_WritesChangedPage_RefusesBadYear()
        {
            TestEnv.Reset();
            var f = Open();
            var year = Ctl<TextBox>(f, "textBoxK1004");
            // A year of 1999 is refused with one message and an orange-red field, and the database
            // keeps 2021.
            year.Text = "1999";
            TestEnv.Answer(DialogResult.OK);
            Click(f, "buttonUpdate_Click");
            Assert.Equal(new[] { "年度が間違っています！" }, TestEnv.Shown);
            Assert.Equal(Color.OrangeRed, year.BackColor);
            Assert.Equal("2021", Sql("SELECT K1004 FROM GridTbl WHERE id = '101001'"));

            year.Text = "2021";
            Ctl<TextBox>(f, "textBoxK1007").Text = "25";
            // Yes confirms the update and OK closes the done message.
            TestEnv.Answer(DialogResult.Yes, DialogResult.OK);
            Click(f, "buttonUpdate_Click");
            Assert.Equal("データベースを更新しました！", TestEnv.Shown.Last());
            // One read joins the new page with the question's uppdate column, which reads 2 after
            // the update.
            Assert.Equal("25|2", Sql("SELECT K1007, (SELECT uppdate FROM questions WHERE id = '101001') FROM GridTbl WHERE id = '101001'"));
            Assert.Equal("25", Sql("SELECT value FROM property_values WHERE question_id = '101001' AND type_id = '1007'"));
            // Other questions keep their own page.
            Assert.Equal("015", Sql("SELECT K1007 FROM GridTbl WHERE id = '101003'"));
        }

        [Fact]
        public void BulkUpdate_WritesVioletFieldToEveryListedQuestion_RollsBackOnError()
        {
            TestEnv.Reset();
            var f = Open();
            var kind = Ctl<TextBox>(f, "textBoxK1008");
            // Clicking a label toggles its field violet, which marks the field for bulk update.
            Click(LabelOf(f, "1008"), f, "label3_Click");
            Assert.Equal(Color.Violet, kind.BackColor);
            kind.Text = "基本問題";
            Ctl<TextBox>(f, "textBoxK1010").Text = "9";                        // 紫でない項目は一括更新しない

            // A snapshot of all three tables is taken before a trigger makes every property_values
            // update abort.
            string before = Sql("SELECT * FROM GridTbl") + Sql("SELECT * FROM questions") + Sql("SELECT * FROM property_values");
            Sql("CREATE TRIGGER fail BEFORE UPDATE ON property_values BEGIN SELECT RAISE(ABORT, 'fail'); END");
            // Answers: Yes to the question, OK on the error text, OK on the failure notice.
            TestEnv.Answer(DialogResult.Yes, DialogResult.OK, DialogResult.OK);
            Click(f, "buttonUpdateAll_Click");
            Assert.Equal("データベース書き込みに失敗しました！", TestEnv.Shown.Last());
            // The tables equal the snapshot, so the whole failed bulk write was rolled back.
            Assert.Equal(before, Sql("SELECT * FROM GridTbl") + Sql("SELECT * FROM questions") + Sql("SELECT * FROM property_values"));

            Sql("DROP TRIGGER fail");
            TestEnv.Answer(DialogResult.Yes, DialogResult.OK);
            Click(f, "buttonUpdateAll_Click");
            Assert.Equal("データベースを一括更新しました！", TestEnv.Shown.Last());
            // All three recorded questions get the violet field's value.
            Assert.Equal("基本問題|基本問題|基本問題", Sql("SELECT group_concat(K1008, '|') FROM GridTbl WHERE my_flg = '収録データ'"));
            Assert.Equal("3", Sql("SELECT count(*) FROM property_values WHERE type_id = '1008' AND value = '基本問題'"));
            // 201001 is not in the list, so it keeps its value.
            Assert.Equal("練習問題", Sql("SELECT K1008 FROM GridTbl WHERE id = '201001'"));
            // The edited field was not violet, so its new text was not written.
            Assert.Equal("1", Sql("SELECT K1010 FROM GridTbl WHERE id = '101001'"));

            // ラベルのクリックで紫を切替（追加項目のラベルも）
            Click(LabelOf(f, "1008"), f, "label3_Click");
            Assert.Equal(Color.White, kind.BackColor);
            var added = Ctl<FlowLayoutPanel>(f, "flowLayoutPanel2");
            // Labels of added items go through myLabels2_Click and toggle the same way.
            TestEnv.Call(f, "myLabels2_Click", added.Controls.OfType<Label>().Single(), EventArgs.Empty);
            Assert.Equal(Color.Violet, added.Controls.OfType<TextBox>().Single().BackColor);
        }

        /// <summary>
        /// Passes the label as sender, which is how the handler knows which field to toggle.
        /// </summary>
        static void Click(Label label, Form f, string handler) => TestEnv.Call(f, handler, label, EventArgs.Empty);

        [Fact]
        public void CategoryPullDowns_CascadeAndSetCategoryCode()
        {
            TestEnv.Reset();
            var f = Open();
            var c30 = Ctl<ComboBox>(f, "comboBoxK1030");
            var c17 = Ctl<ComboBox>(f, "comboBoxK1017");
            var c18 = Ctl<ComboBox>(f, "comboBoxK1018");
            var c19 = Ctl<ComboBox>(f, "comboBoxK1019");
            var code = Ctl<TextBox>(f, "textBoxCategoryCode");
            // Choosing 中2 refills the unit list with its one unit, clears the lower levels and
            // sets the code to the grade's two digits.
            c30.SelectedIndex = c30.FindString("中2");
            Assert.Equal(new[] { "式の計算" }, c17.Items.Cast<string>());
            Assert.Equal("", c18.Text);
            Assert.Equal("02", code.Text);
            // Each level appends two digits: 02 becomes 0201, then 02010101 once the fourth level
            // is chosen.
            c17.SelectedIndex = 0;
            Assert.Equal("0201", code.Text);
            c18.SelectedIndex = 0;
            Assert.Equal(new[] { "単項式と多項式" }, c19.Items.Cast<string>());
            c19.SelectedIndex = 0;
            Assert.Equal("02010101", code.Text);

            TestEnv.Answer(DialogResult.Yes, DialogResult.OK);
            Click(f, "buttonUpdate_Click");
            // The update writes the code to both GridTbl and questions, together with the chosen
            // pull-down texts.
            Assert.Equal("02010101|中2|単項式と多項式", Sql("SELECT category_code, K1030, K1019 FROM GridTbl WHERE id = '101001'"));
            Assert.Equal("02010101", Sql("SELECT category_code FROM questions WHERE id = '101001'"));
        }

        [Fact]
        public void Delete_RefusedWhenUsedInPrint_ElseFilesAndRowsGone()
        {
            TestEnv.Reset();
            var f = Open();
            TestEnv.Answer(DialogResult.OK);
            // 101001, selected at load, is used in a print, so deletion is refused.
            Click(f, "問題削除ToolStripMenuItem_Click");
            Assert.Equal(new[] { "この問題は既にプリントに使用されているので削除できません！" }, TestEnv.Shown);

            // A question file for 101003 lets the test see that deletion removes files as well as
            // rows.
            File.WriteAllText(Path.Combine(MathFolder, "101003-Que.xml"), "<w:document/>");
            SelectRow(f, 2);
            // The second answer is No, so the second confirmation cancels and nothing is removed.
            TestEnv.Answer(DialogResult.Yes, DialogResult.No);
            Click(f, "問題削除ToolStripMenuItem_Click");
            Assert.Equal(3, Ids(f).Length);
            TestEnv.Answer(DialogResult.Yes, DialogResult.Yes);
            Click(f, "問題削除ToolStripMenuItem_Click");
            Assert.Equal(new[] { "101001", "101002" }, Ids(f));
            Assert.False(File.Exists(Path.Combine(MathFolder, "101003-Que.xml")));
            // Counts from questions, GridTbl and property_values are all zero for the deleted id.
            Assert.Equal("0|0|0", Sql("SELECT (SELECT count(*) FROM questions WHERE id = '101003'), (SELECT count(*) FROM GridTbl WHERE id = '101003'), count(*) FROM property_values WHERE question_id = '101003'"));
        }

        /// <summary>
        /// Selects every row, optionally unticks one by row index, answers the save dialog with the
        /// CSV path and closes the done message.
        /// </summary>
        static string ExportCsv(Form f, int untick = -1)
        {
            var csv = Path.Combine(TestEnv.Root, "out", "数学_問題DB.csv");
            Directory.CreateDirectory(Path.GetDirectoryName(csv));
            Click(f, "buttonAllSel_Click");
            if (untick >= 0) Grid(f)[0, untick].Value = false;
            TestEnv.Answer(FileAnswer(csv), DialogResult.OK);
            Click(f, "buttonCsvOut_Click");
            return csv;
        }

        [Fact]
        public void CsvExport_SelectedRecordedQuestionsInShiftJis_WithFiles()
        {
            TestEnv.Reset();
            Sql("UPDATE GridTbl SET K1008 = '' WHERE id = '101002'");
            var f = Open();
            var csv = ExportCsv(f, 2);
            Assert.Equal(new[] { true, true, false }, Grid(f).Rows.Cast<DataGridViewRow>().Select(r => (bool)r.Cells[0].Value));   // 全選択、1行外す
            Assert.Equal("CSVファイル書き出し完了！", TestEnv.Shown.Last());
            // The CSV is read as Shift_JIS, the encoding the export writes.
            var lines = File.ReadAllLines(csv, Encoding.GetEncoding("shift_jis"));
            Assert.StartsWith("教科・科目,領域,学校種,\"収録冊子", lines[0]);
            // Data rows start with "M,", the subject code; header lines do not.
            var rows = lines.Where(l => l.StartsWith("M,")).ToArray();
            Assert.Equal(2, rows.Length);
            // The unticked third row, 101003, is not exported.
            Assert.DoesNotContain(rows, r => r.EndsWith("\"101003\""));
            Assert.StartsWith("M,,J,2021,K,1,012,Re,Re,1,中1数学,1,正負の数の加法_20210401-090000.docx,\"正負の数の加法\",\"中1＞正の数と負の数＞加法と減法＞加法\",\"計算\",\"正負 加法\",1,", rows[0]);
            Assert.EndsWith(",\"山田太郎\",\"\",\"佐藤花子\",\"\",\"101001\"", rows[0]);
            Assert.Contains(",020,,,", rows[1]);
            // The question's file is copied into a 1000 folder beside the CSV.
            Assert.True(File.Exists(Path.Combine(TestEnv.Root, "out", "1000", "101001-Que.xml")));
        }

        [Fact]
        public void CsvImport_UpdatesExistingAndCreatesNewWithFiles()
        {
            TestEnv.Reset();
            // A title containing a comma tests that the quoted CSV field survives export and
            // import unchanged.
            Sql("UPDATE GridTbl SET title = '絶対値の問題,応用' WHERE id = '101002'");
            // Only the question path with my_flg 1 is pointed at my_question, and its folder is
            // created; the new question's file is then checked under question.
            TestEnv.Sql(null, "UPDATE paths SET path = replace(path, 'question', 'my_question') WHERE name = 'question' AND my_flg = 1");
            Directory.CreateDirectory(Path.Combine(TestEnv.Sysavel, "Math", "my_question", "1000"));
            var f = Open();
            var csv = ExportCsv(f);
            var sjis = Encoding.GetEncoding("shift_jis");
            var lines = File.ReadAllLines(csv, sjis).ToList();
            int i = lines.FindIndex(l => l.Contains("\"101001\""));
            // Changes 101001's title, then appends a copy of that row as a new question with a new
            // file, title and K1016 value.
            lines[i] = lines[i].Replace(",\"正負の数の加法\",", ",\"正負の数の加法（改）\",");
            lines.Add(lines[i].Replace("正負の数の加法_20210401-090000.docx,\"正負の数の加法（改）\"", "新しい問題.docx,新しい問題").Replace(",\"計算\",", ",\"文章題\","));
            File.WriteAllLines(csv, lines, sjis);

            TestEnv.Answer(FileAnswer(csv), DialogResult.OK);
            Click(f, "buttonCsvIn_Click");
            Assert.Equal("CSVインポート完了しました！", TestEnv.Shown.Last());
            Assert.Equal("正負の数の加法（改）|計算", Sql("SELECT title, K1016 FROM GridTbl WHERE id = '101001'"));
            Assert.Equal("絶対値の問題,応用|01010102", Sql("SELECT title, category_code FROM questions WHERE id = '101002'"));
            string id = Sql("SELECT id FROM questions WHERE title = '新しい問題'");
            // The new question takes its category, grade and difficulty from the copied row.
            Assert.Equal("新しい問題|01010201|文章題|中1|基本", Sql("SELECT title, category_code, K1016, K1030, K1022 FROM GridTbl WHERE id = '" + id + "'"));
            Assert.Equal("文章題", Sql("SELECT value FROM property_values WHERE question_id = '" + id + "' AND type_id = '1016'"));
            // The new file's folder comes from the third digit of the new id, as in Doc's 1000
            // folder.
            Assert.True(File.Exists(Path.Combine(TestEnv.Sysavel, "Math", "question", id.Substring(2, 1) + "000", id + "-Que.xml")));
        }

        [Fact]
        public void PreviewToggle_SwitchesBetweenDataAndPicture()
        {
            TestEnv.Reset();
            var f = Open();
            var button = Ctl<Button>(f, "buttonPreview");
            // Each click swaps the picture and the data panel and relabels the button.
            Click(f, "buttonPreview_Click");
            Assert.Equal("問題データ表示", button.Text);
            Assert.True(Ctl<PictureBox>(f, "pictureBox1").Visible);
            Assert.False(Ctl<Panel>(f, "panelDB").Visible);
            Click(f, "buttonPreview_Click");
            Assert.Equal("問題画像表示", button.Text);
            Assert.True(Ctl<Panel>(f, "panelDB").Visible);
        }

        [Fact]
        public void OpenWord_BuildsDocumentFromQuestionParts()
        {
            TestEnv.Reset();
            var f = Open();
            // The document is built in an unsaved Word document, and a copy is written to temp
            // under CurrentDocName.
            Click(f, "buttonOpenWord_Click");
            var doc = TestEnv.Word.ActiveDocument;
            Assert.Equal(Globals.ThisAddIn.CurrentDocName, doc.Name);
            Assert.Contains("次の計算をしなさい。", doc.Sections[1].Range.Text);
            Assert.Contains("-2", doc.Sections[2].Range.Text);
            Assert.False(doc.Saved);
            Assert.True(File.Exists(Path.Combine(TestEnv.Root, "temp", Globals.ThisAddIn.CurrentDocName)));
        }

        [Fact]
        public void GridLayout_SavedOnCloseAndRestoredOnOpenAndByClear()
        {
            TestEnv.Reset();
            var f = Open();
            Grid(f).Columns["K1016"].Visible = false;
            // A saved layout line reads header|column name|visibility|display index.
            string line = "型|K1016|False|" + Grid(f).Columns["K1016"].DisplayIndex;
            f.Close();
            Assert.Contains(line, File.ReadAllLines(Path.Combine(TestEnv.Sysavel, "Math", "GridDisp.txt")));

            f = Open();
            Assert.False(Grid(f).Columns["K1016"].Visible);
            // Clear keeps the saved layout, so the hidden column stays hidden.
            Click(f, "button_Clear_Click");
            Assert.False(Grid(f).Columns["K1016"].Visible);

            // With QuestionGridSave OFF, closing writes no layout file.
            TestEnv.Sql(null, "UPDATE settings SET value = 'OFF' WHERE name = 'QuestionGridSave'");
            File.Delete(Path.Combine(TestEnv.Sysavel, "Math", "GridDisp.txt"));
            f.Close();
            Assert.False(File.Exists(Path.Combine(TestEnv.Sysavel, "Math", "GridDisp.txt")));
        }
    }
}
