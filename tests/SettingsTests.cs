/*
 * Exercises the settings form opened from the ribbon, which lists Word documents from the
 * subject's template and name-column folders and saves new or edited ones back there. Each test
 * starts from a fresh data root through Open, queues dialog answers with TestEnv.Answer before
 * calling a save handler, and then checks the recorded dialog texts, the saved file's XML, the
 * grid rows and the number of open Word documents. Answers must be queued before the call that
 * shows the dialog, because any dialog without a queued answer is closed with Cancel.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using CalriTix.MyClass;
using CalriTix.UserForms;
using Xunit;

namespace CalriTix.Tests
{
    public class SettingsTests
    {
        // 設定画面を開く（リボンの「設定」）
        static Form_Settings Open()
        {
            // Reset disposes earlier forms and builds a new data root, Word instance and add-in,
            // so files saved by one test never show up in another.
            TestEnv.Reset();
            new Ribbon1().button_Settings.PerformClick();
            return Globals.ThisAddIn.formSettings;
        }

        /// <summary>
        /// Reads column 0 of every row as the title; a non-string cell value would make the cast
        /// throw.
        /// </summary>
        static string[] Titles(Form_Settings f, string grid)
            => TestEnv.Get<DataGridView>(f, grid).Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray();

        /// <summary>
        /// For example, Folder("templates") gives Root/sysavel/Math/templates.
        /// </summary>
        static string Folder(string sub) => Path.Combine(TestEnv.Sysavel, "Math", sub);

        static string DocText(string path)
        {
            // A .docx file is a zip archive, so the checks search the raw XML of its main part
            // rather than the text Word renders.
            using (var zip = new ZipArchive(File.OpenRead(path)))
            using (var r = new StreamReader(zip.GetEntry("word/document.xml").Open()))
                return r.ReadToEnd();
        }

        // タイトル入力画面：空のままOK（メッセージが出て閉じない）→ タイトルを入れてOK
        static Action<Form> Title(string title) => f => f.BeginInvoke((Action)(() =>
        {
            // The first OK with an empty title opens a message box, and the timer answers it from
            // the queue while this call is blocked; only after that are the title set and OK
            // clicked again.
            TestEnv.Call(f, "buttonOK_Click", null, EventArgs.Empty);
            TestEnv.Get<TextBox>(f, "textBoxTitle").Text = title;
            TestEnv.Call(f, "buttonOK_Click", null, EventArgs.Empty);
        }));

        // 一覧で選んで「編集」、本文を書き換える
        static string Edit(Form_Settings f, string grid, string button)
        {
            var dgv = TestEnv.Get<DataGridView>(f, grid);
            // The edit handler works on the current cell, so the grid needs at least one row.
            dgv.CurrentCell = dgv.Rows[0].Cells[0];
            TestEnv.Call(f, button, null, EventArgs.Empty);
            TestEnv.Word.ActiveDocument.Sections[1].Range.Text = "書き換えた本文";
            // The edit tests use column 1 of the first row as the document's file path.
            return (string)dgv.Rows[0].Cells[1].Value;
        }

        [Fact]
        public void Settings_ListsTemplatesAndNameColumnsOfSubject()
        {
            var f = Open();
            Assert.True(f.Visible);
            Assert.Contains("問題テンプレート", Titles(f, "dataGridView1"));
            // Sorting both sides makes the check ignore order but still count duplicates.
            Assert.Equal(Directory.GetFiles(Folder("templates"), "*.docx").Select(Path.GetFileNameWithoutExtension).OrderBy(s => s),
                Titles(f, "dataGridView1").OrderBy(s => s));
            Assert.Equal(Directory.GetFiles(Folder("names"), "*.docx").Select(Path.GetFileNameWithoutExtension).OrderBy(s => s),
                Titles(f, "dataGridView2").OrderBy(s => s));
            Assert.NotEmpty(Titles(f, "dataGridView2"));
        }

        [Fact]
        public void NewTemplate_SavedUnderTitleAndListed()
        {
            var f = Open();
            TestEnv.Call(f, "buttonNew1_Click", null, EventArgs.Empty);
            TestEnv.Word.ActiveDocument.Sections[1].Range.Text = "新しい書式";
            // A new document has no file behind it yet, so there is no old name to overwrite.
            Assert.Null(Globals.ThisAddIn.OldWordName);

            // 保存・一覧・新しい文書のあとプレビュー（WPF）を作る：Monoでは ReachFramework が無く、そこで止まる
            TestEnv.Answer(Title("書式A"), DialogResult.OK);
            // The queue holds the Title action for the title dialog and OK for the empty-title
            // message it opens.
            Assert.Throws<FileNotFoundException>(() => TestEnv.Call(f, "buttonSave1_Click", null, EventArgs.Empty));
            // The title dialog reports its caption and the message box reports its text, in the
            // order they opened.
            Assert.Equal(new[] { "タイトル入力", "タイトルを入力してください！" }, TestEnv.Shown);
            Assert.Contains("新しい書式", DocText(Path.Combine(Folder("templates"), "書式A.docx")));
            Assert.Contains("書式A", Titles(f, "dataGridView1"));
            Assert.Equal(1, TestEnv.Word.Documents.Count);
        }

        [Fact]
        public void EditedTemplate_Overwritten()
        {
            var f = Open();
            var path = Edit(f, "dataGridView1", "buttonEdit1_Click");
            // Editing records the file path, so saving asks to overwrite instead of asking for a
            // title.
            Assert.Equal(path, Globals.ThisAddIn.OldWordName);

            // Yes answers the overwrite prompt, which is the only dialog expected here.
            TestEnv.Answer(DialogResult.Yes);
            TestEnv.Call(f, "buttonSave1_Click", null, EventArgs.Empty);
            Assert.Equal("書式[" + Titles(f, "dataGridView1")[0] + "]に上書きしますか？", TestEnv.Shown.Single());
            Assert.Contains("書き換えた本文", DocText(path));
            Assert.Equal(2, TestEnv.Word.Documents.Count);
        }

        [Fact]
        public void CancelledAtTitle_NothingSaved()
        {
            var f = Open();
            var before = Directory.GetFiles(Folder("templates")).Length + Directory.GetFiles(Folder("names")).Length;
            TestEnv.Call(f, "buttonNew1_Click", null, EventArgs.Empty);
            // The two Cancels are consumed in order, one for each save call.
            TestEnv.Answer(DialogResult.Cancel, DialogResult.Cancel);
            TestEnv.Call(f, "buttonSave1_Click", null, EventArgs.Empty);
            TestEnv.Call(f, "buttonSave2_Click", null, EventArgs.Empty);
            // Two entries mean each save call opened exactly one dialog before it stopped.
            Assert.Equal(2, TestEnv.Shown.Count);
            Assert.Equal(before, Directory.GetFiles(Folder("templates")).Length + Directory.GetFiles(Folder("names")).Length);
            Assert.Equal(1, TestEnv.Word.Documents.Count);
        }

        // 名前欄は保存のあとプレビュー（WPF）を作る：Monoでは ReachFramework が無く、そこで止まる
        [Fact]
        public void NewNameColumn_SavedThenPreviewFails()
        {
            var f = Open();
            TestEnv.Call(f, "buttonNew2_Click", null, EventArgs.Empty);
            TestEnv.Word.ActiveDocument.Sections[1].Range.Text = "氏名欄";

            TestEnv.Answer(Title("名前欄A"), DialogResult.OK);
            Assert.Throws<FileNotFoundException>(() => TestEnv.Call(f, "buttonSave2_Click", null, EventArgs.Empty));
            Assert.Contains("氏名欄", DocText(Path.Combine(Folder("names"), "名前欄A.docx")));
            // When the exception ends the save call, the name grid does not yet list the new
            // title.
            Assert.DoesNotContain("名前欄A", Titles(f, "dataGridView2"));
        }

        [Fact]
        public void EditedNameColumn_OverwrittenThenPreviewFails()
        {
            var f = Open();
            var path = Edit(f, "dataGridView2", "buttonEdit2_Click");

            TestEnv.Answer(DialogResult.Yes);
            Assert.Throws<FileNotFoundException>(() => TestEnv.Call(f, "buttonSave2_Click", null, EventArgs.Empty));
            Assert.StartsWith("タイトル・名前欄 [", TestEnv.Shown.Single());
            Assert.Contains("書き換えた本文", DocText(path));
        }
    }
}
