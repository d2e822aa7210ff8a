/*
 * Runs question and print creation from the ribbon's click handlers. Each handler opens a new
 * document from a template and adds a custom task pane, whose control the helpers return. Saving
 * is checked through the messages shown, the database rows and the files written. The ribbon,
 * menus and panes share Globals.ThisAddIn and the open documents, so each test starts with
 * TestEnv.Reset, and names such as 新規問題_1 assume that fresh state.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalriTix.MyClass;
using CalriTix.UserForms;
using Xunit;

namespace CalriTix.Tests
{
    /// <summary>問題作成・プリント作成</summary>
    public class MakeTests
    {
        static string Temp => Path.Combine(TestEnv.Root, "temp");

        // 問題作成: Form_QuestionMenu opens 問題テンプレート as 新規問題_N and adds pane 問題作成_N.
        static UserControl_MakeQuestion NewQuestion()
        {
            // The handler has just added its pane at the end of the collection, so the last pane's
            // control belongs to the new question.
            TestEnv.Call(new Ribbon1(), "button_MakeQuestion_Click", null, null);
            return (UserControl_MakeQuestion)Globals.ThisAddIn.CustomTaskPanes[Globals.ThisAddIn.CustomTaskPanes.Count - 1].Control;
        }

        static UserControl_MakePrint NewPrint(string template = null)
        {
            TestEnv.Call(new Ribbon1(), "button_MakePrint_Click", null, null);
            var menu = Application.OpenForms.OfType<Form_PrintMenu>().Last();
            // With no template given, the list's selection is left as the menu set it.
            if (template != null) TestEnv.Get<ListBox>(menu, "listBoxTemplate").SelectedItem = template;
            TestEnv.Call(menu, "buttonMake_Click", null, EventArgs.Empty);
            return (UserControl_MakePrint)Globals.ThisAddIn.CustomTaskPanes[Globals.ThisAddIn.CustomTaskPanes.Count - 1].Control;
        }

        /// <summary>
        /// With this setting OFF no message comes before the menu, as the print test checks with an
        /// empty Shown.
        /// </summary>
        static void SushikiOff() => TestEnv.Sql(null, "UPDATE settings SET value = 'OFF' WHERE name = 'Sushiki30'");

        [Fact]
        public void MakeQuestion_MathShowsSushiki30ThenOpensTemplateWithPane()
        {
            TestEnv.Reset();
            // OK answers the one message shown before the question opens.
            TestEnv.Answer(DialogResult.OK);
            NewQuestion();
            Assert.Equal(new[] { "数式3.0について" }, TestEnv.Shown);
            var pane = Globals.ThisAddIn.CustomTaskPanes[0];
            Assert.Equal("問題作成_1", pane.Title);
            Assert.True(pane.Visible);
            Assert.Equal("新規問題_1.docx", TestEnv.Word.ActiveDocument.Name);
            Assert.True(File.Exists(Path.Combine(Temp, "新規問題_1.docx")));
        }

        [Fact]
        public void MakePrint_Sushiki30OffGoesStraightToMenu()
        {
            TestEnv.Reset();
            SushikiOff();
            var pane = NewPrint();
            Assert.Empty(TestEnv.Shown);
            Assert.Equal("プリント作成_1", Globals.ThisAddIn.CustomTaskPanes[0].Title);
            Assert.Equal("新規プリント_1.docx", TestEnv.Word.ActiveDocument.Name);
            // The print menu's default template is not 問題テンプレート, and its file lies under
            // Sysavel\Math\templates.
            Assert.NotEqual("問題テンプレート", pane.GetTemplate());
            Assert.True(File.Exists(Path.Combine(TestEnv.Sysavel, "Math", "templates", pane.GetTemplate() + ".docx")));
        }

        [Fact]
        public void IsCdRead_ZeroWithQuestionFolderSet()
        {
            TestEnv.Reset();
            Assert.Equal(0, ClsWord.IsCdRead());
        }

        [Fact]
        public void DocumentNamesPanesAndClose()
        {
            TestEnv.Reset();
            SushikiOff();
            NewQuestion();
            var second = NewQuestion();
            NewPrint();
            // Questions and prints are numbered apart: the second question is 新規問題_2 while the
            // print is 新規プリント_1.
            Assert.Equal(new[] { "新規問題_1", "新規問題_2", "新規プリント_1" }, Globals.ThisAddIn.DocumentsList);
            Assert.True(ClsWord.IsMyDocument("新規問題_2.docx"));
            Assert.False(ClsWord.IsMyDocument("新規問題_3.docx"));
            Assert.Equal("問題作成_2", ClsWord.GetPanelName("新規問題_2.docx"));
            Assert.Null(ClsWord.GetPanelName("他の文書.docx"));

            // 閉じる on 新規問題_2 (made active) closes it and removes only its pane
            TestEnv.Word.Documents.Cast<Microsoft.Office.Interop.Word.Document>().First(d => d.Name == "新規問題_2.docx").Activate();
            // 新規問題_2 is activated first because the close button works on the active document;
            // only its pane goes, and the others keep their order.
            TestEnv.Call(second, "buttonEnd_Click", null, EventArgs.Empty);
            Assert.Equal(new[] { "問題作成_1", "プリント作成_1" }, Globals.ThisAddIn.CustomTaskPanes.Select(p => p.Title));
            Assert.Equal(2, TestEnv.Word.Documents.Count);
        }

        [Fact]
        public void SaveQuestion_RefusesThenRegistersThenOverwrites()
        {
            TestEnv.Reset();
            SushikiOff();
            var pane = NewQuestion();
            var title = TestEnv.Get<TextBox>(pane, "textBoxTitle");
            var tree = TestEnv.Get<TreeView>(pane, "treeView_Categories");
            // The year box is the TextBox tagged "1004", the type whose value ends up in
            // property_values and in GridTbl column K1004.
            var year = pane.GetFlowPanel().Controls.OfType<TextBox>().First(c => (string)c.Tag == "1004");
            TestEnv.Word.ActiveDocument.Sections[1].Range.Text = "問題文：次の計算をしなさい。";

            Action save = () => TestEnv.Call(pane, "buttonSave_Click", null, EventArgs.Empty);
            // The three saves are each stopped by one check in turn: first the year 1999, then the
            // empty title, then the missing category. None of them adds a row.
            year.Text = "1999";
            save();
            year.Text = "2024";
            save();
            title.Text = "新しい問題";
            save();
            Assert.Equal(new[] { "年度が間違っています！", "タイトルを入力してください！", "カテゴリを選択してください！" }, TestEnv.Shown);
            Assert.Equal("0", TestEnv.Sql("Math", "SELECT count(*) FROM questions WHERE title = '新しい問題'"));

            // 中1>正の数と負の数>加法と減法>加法 (Tag 01010201); the pull-downs follow the tree
            tree.SelectedNode = tree.Nodes[0].Nodes[0].Nodes[0].Nodes[1].Nodes[0];
            // Selecting a category sets the ComboBox tagged "1030" to the category's top level,
            // 中1.
            Assert.Equal("中1", pane.GetFlowPanel().Controls.OfType<ComboBox>().First(c => (string)c.Tag == "1030").Text);
            TestEnv.Shown.Clear();
            save();
            // the preview (WPF) fails under Mono: its error is shown for each section and no success message
            Assert.NotEmpty(TestEnv.Shown);
            Assert.All(TestEnv.Shown, m => Assert.Contains("ReachFramework", m));
            var id = TestEnv.Sql("Math", "SELECT id FROM questions WHERE title = '新しい問題' AND category_code = '01010201' AND my_flg = 'マイデータ'");
            Assert.Equal(6, id.Length);
            Assert.Equal("2024", TestEnv.Sql("Math", "SELECT value FROM property_values WHERE question_id = '" + id + "' AND type_id = '1004'"));
            Assert.Equal("2024|中1", TestEnv.Sql("Math", "SELECT K1004 || '|' || K1030 FROM GridTbl WHERE id = '" + id + "'"));
            // The folder is the ID's third character plus "000": an ID 101004 gives folder 1000
            // and file 101004-Que.xml.
            var que = Path.Combine(TestEnv.Sysavel, "Math", "question", id.Substring(2, 1) + "000", id + "-Que.xml");
            Assert.Contains("次の計算をしなさい", File.ReadAllText(que));
            Assert.Equal("新規問題_1.docx", TestEnv.Word.ActiveDocument.Name);

            // same title again: confirmed overwrite keeps the ID and one row
            TestEnv.Shown.Clear();
            year.Text = "2025";
            // Yes confirms the overwrite question that the same title brings up.
            TestEnv.Answer(DialogResult.Yes);
            save();
            Assert.Contains("上書き登録しますか?", TestEnv.Shown[0]);
            // A single row with the first ID remains, and its GridTbl row shows the new year.
            Assert.Equal(id, TestEnv.Sql("Math", "SELECT group_concat(id) FROM questions WHERE title = '新しい問題'"));
            Assert.Equal("2025", TestEnv.Sql("Math", "SELECT K1004 FROM GridTbl WHERE id = '" + id + "'"));
        }

        [Fact]
        public void SavePrint_RegistersThenReplacesSameTitle()
        {
            TestEnv.Reset();
            SushikiOff();
            // 設定で登録したばかりの書式・名前欄（ファイルだけで、p_templates / p_names の行はまだない）
            var math = Path.Combine(TestEnv.Sysavel, "Math");
            // Files copied under new names have no p_templates or p_names row yet, so the save has
            // to add them; the query below checks them by title and file name.
            File.Copy(Path.Combine(math, "templates", "プリント書式1.docx"), Path.Combine(math, "templates", "書式B.docx"));
            File.Copy(Path.Combine(math, "names", "名前欄1.docx"), Path.Combine(math, "names", "名前欄B.docx"));
            var pane = NewPrint("書式B");
            TestEnv.Get<TextBox>(pane, "textBoxTitle").Text = "小テスト";
            TestEnv.Get<ComboBox>(pane, "comboBoxNameQ").Text = "名前欄B";
            TestEnv.Get<ComboBox>(pane, "comboBoxNameA").Text = "名前欄1";
            Assert.Equal("マイプリント", pane.GetFolder());
            var grid = pane.GetDataGrid();
            // Grid order becomes sort_no, so 101002 comes back before 101001.
            grid.Rows.Add("101002");
            grid.Rows.Add("101001");

            // the preview is WPF: under Mono its call throws out of the save, after everything else is done
            TestEnv.Answer(DialogResult.Yes);
            // The exception comes from the preview, after the backup, rows and files checked below
            // have been written.
            Assert.Throws<FileNotFoundException>(() => TestEnv.Call(pane, "buttonSave_Click", null, EventArgs.Empty));
            Assert.True(File.Exists(Path.Combine(Temp, "BACK", "Math", "Repository.sdf")));
            // 名前欄1 already has a row, ID 1001, and name_col_id stays NULL.
            var id = TestEnv.Sql("Math", "SELECT p.id FROM prints p, p_templates t, p_names q WHERE p.title = '小テスト' AND directory_code = 'default'"
                + " AND t.id = template_id AND t.title = '書式B' AND t.filename = '書式B.docx' AND q.id = name_id AND q.title = '名前欄B' AND name_ans_id = '1001' AND name_col_id IS NULL");
            Assert.Equal(6, id.Length);
            Assert.Equal("101002,101001", TestEnv.Sql("Math", "SELECT group_concat(question_id) FROM (SELECT question_id FROM print_list WHERE print_id = '" + id + "' ORDER BY sort_no)"));
            var folder = Path.Combine(TestEnv.Sysavel, "Math", "my_print", "マイプリント");
            var first = Directory.GetFiles(folder, "小テスト_*.docx").Single();
            // The print's own file uses the same ID-based folder scheme as questions.
            Assert.True(File.Exists(ClsDB.GetPathName("Math", "print", true) + "/" + id.Substring(2, 1) + "000/" + id + ".docx"));
            Assert.Equal("新規プリント_1.docx", TestEnv.Word.ActiveDocument.Name);

            // same title: confirmed, the old print is removed through DeleteWord and registered again under its ID
            System.Threading.Thread.Sleep(1100);
            // Two Yes answers are given, and the overwrite question is the third message shown.
            TestEnv.Answer(DialogResult.Yes, DialogResult.Yes);
            Assert.Throws<FileNotFoundException>(() => TestEnv.Call(pane, "buttonSave_Click", null, EventArgs.Empty));
            Assert.Contains("上書き登録しますか?", TestEnv.Shown[2]);
            Assert.Equal(id, TestEnv.Sql("Math", "SELECT group_concat(id) FROM prints WHERE title = '小テスト'"));
            // After the replacement the print still has two print_list rows, not four.
            Assert.Equal("2", TestEnv.Sql("Math", "SELECT count(*) FROM print_list WHERE print_id = '" + id + "'"));
            // A copy of the first file is kept in temp\BACK, and a file with a different name
            // takes its place.
            Assert.True(File.Exists(Path.Combine(Temp, "BACK", Path.GetFileName(first))));
            Assert.NotEqual(first, Directory.GetFiles(folder, "小テスト_*.docx").Single());
        }
    }
}
