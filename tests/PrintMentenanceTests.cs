/*
 * Drives the print maintenance form and its update pane from end to end. Each test resets the
 * environment, opens sample print 101001 through Open, and edits the Word document. It then calls
 * a pane button handler by name. Dialog answers are queued with TestEnv.Answer before the handler
 * runs, and TestEnv.Shown records each message in the order it was shown. Results are checked
 * against the subject database through TestEnv.Sql and against the .docx on disk, read back as raw
 * XML.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using CalriTix.UserForms;
using Xunit;

namespace CalriTix.Tests
{
    // A recorded print opened from Form_PrintMentenance, saved or closed through its UserControl_UpdatePrint pane.
    public class PrintMentenanceTests
    {
        /// <summary>
        /// The print id every test works on; Doc, ListIn and Read concatenate it into paths and
        /// into quoted SQL literals.
        /// </summary>
        const string ID = "101001";
        /// <summary>
        /// The 1000 folder follows the third digit of the id, the rule the CSV import test also
        /// uses: "101001".Substring(2,1) is "1", which gives 1000.
        /// </summary>
        static string Doc => Path.Combine(TestEnv.Sysavel, "Math", "print", "1000", ID + ".docx");
        static string Temp => Path.Combine(TestEnv.Root, "temp");
        /// <summary>
        /// Returns the print's question ids joined by commas in sort_no order, for example
        /// "101001,101002", read from the Math or Science database named by kyoka.
        /// </summary>
        static string ListIn(string kyoka) => TestEnv.Sql(kyoka, "SELECT group_concat(question_id) FROM (SELECT question_id FROM print_list WHERE print_id = '" + ID + "' ORDER BY sort_no)");
        static string List => ListIn("Math");

        /// <summary>
        /// Returns the raw XML of the document body, so Contains checks match text only as it
        /// appears inside that XML.
        /// </summary>
        static string Text(string docx)
        {
            using (var zip = new ZipArchive(File.OpenRead(docx)))
            using (var r = new StreamReader(zip.GetEntry("word/document.xml").Open()))
                return r.ReadToEnd();
        }

        // The form lists the sample print and shows it; 開く opens it with its pane (hosted, so its Load runs); the user edits.
        static UserControl_UpdatePrint Open(Form_PrintMentenance f)
        {
            f.Show();
            TestEnv.Call(f, "buttonOpen_Click", null, EventArgs.Empty);
            // The pane is taken from the first custom task pane, so this relies on Reset leaving
            // no other pane ahead of it.
            var pane = (UserControl_UpdatePrint)Globals.ThisAddIn.CustomTaskPanes[0].Control;
            Assert.True(Globals.ThisAddIn.CustomTaskPanes[0].Visible);
            new Form { Controls = { pane } }.Show();
            // A marker phrase replaces section 1; later asserts look for it in the saved .docx to
            // tell whether the edit reached disk.
            TestEnv.Word.ActiveDocument.Sections[1].Range.Text = "変更した本文";
            return pane;
        }

        // 作り直し's rows, read while SavePrint shows the preview failure (before the backup is put back).
        static Action<Form> Read(string kyoka, Action<string> seen) => d =>
        {
            // Joins the list order and the prints columns with "|" so that one Equal can compare
            // them all.
            seen(ListIn(kyoka) + "|" + TestEnv.Sql(kyoka, "SELECT title, directory_code, category_code, template_id, name_id, name_col_id, name_ans_id, my_flg, filename FROM prints WHERE id = '" + ID + "'"));
            // Closing with OK lets SavePrint go on to its failure notice and the restore.
            d.DialogResult = DialogResult.OK;
        };

        [Fact]
        public void MakeAgain_RewritesPrintAndList_ThenPreviewFailureRestoresBackup()
        {
            TestEnv.Reset();
            var f = new Form_PrintMentenance();
            var pane = Open(f);
            Assert.Same(f, Globals.ThisAddIn.formPrintMnt);
            Assert.Equal("101001,101002", List);
            // With 作り直し ticked, Save also rewrites the prints and print_list rows, not only the
            // document.
            TestEnv.Get<CheckBox>(f, "checkBoxMakeAgain").Checked = true;
            var grid = f.GetDataGrid();
            // Removing row 0 leaves 101002 at the top, and inserting 101001 at index 1 gives
            // 101002,101001, the order expected in rows.
            grid.Rows.RemoveAt(0);
            grid.Rows.Insert(1, "101001");
            string rows = null;
            // Answers in order: Yes to the save question, the Read callback on the exception
            // message, then OK on the failure notice.
            TestEnv.Answer(DialogResult.Yes, Read("Math", r => rows = r), DialogResult.OK);

            // WPF is missing under Mono: ClsWord.CreatePreview throws after the rows and the document are saved;
            // SavePrint reports it and the backed-up database is put back.
            TestEnv.Call(pane, "buttonSave_Click", null, EventArgs.Empty);
            Assert.Equal(3, TestEnv.Shown.Count);
            Assert.Contains("ReachFramework", TestEnv.Shown[1]);
            Assert.Equal("プリントの登録に失敗しました！", TestEnv.Shown[2]);
            Assert.Equal("101002,101001|正負の数 小テスト|default|01|1001|1001|1000|1001|収録データ|正負の数 小テスト_20210410-100000.docx", rows);
            // The original order is back, so the database was restored from the backup after the
            // preview failed.
            Assert.Equal("101001,101002", List);
            // The edit stays saved in place and in the temp copy; the restore does not roll back
            // the document here.
            Assert.Contains("変更した本文", Text(Doc));
            Assert.Contains("変更した本文", Text(Path.Combine(Temp, ID + ".docx")));
            // The backed-up database file is still present in temp/BACK/Math after the restore.
            Assert.True(File.Exists(Path.Combine(Temp, "BACK", "Math", "Repository.sdf")));
            Assert.False(Globals.ThisAddIn.NotAutosave_F);
        }

        // 理科: the 列 name column left empty gets "1000", as the other name columns do.
        [Fact]
        public void MakeAgain_Science_EmptyColumnNameGets1000()
        {
            TestEnv.Reset();
            // The subject is switched to Science in settings before the form is created, so the
            // form loads Science data.
            TestEnv.Sql(null, "UPDATE settings SET value = 'Science' WHERE name = 'KyokaID'");
            var f = new Form_PrintMentenance();
            var pane = Open(f);
            TestEnv.Get<CheckBox>(f, "checkBoxMakeAgain").Checked = true;
            string rows = null;
            // The grid is not edited here, so the rewritten list keeps the order 101001,101002.
            TestEnv.Answer(DialogResult.Yes, Read("Science", r => rows = r), DialogResult.OK);

            TestEnv.Call(pane, "buttonSave_Click", null, EventArgs.Empty);
            Assert.Equal("101001,101002|植物の分類 小テスト|default|01|1001|1001|1000|1001|収録データ|植物の分類 小テスト_20210410-100000.docx", rows);
        }

        [Fact]
        public void MakeAgain_InsertFails_RestoresBackupAndFiles()
        {
            TestEnv.Reset();
            // The trigger aborts every insert into prints, so the rewrite fails at that step.
            TestEnv.Sql("Math", "CREATE TRIGGER refuse BEFORE INSERT ON prints BEGIN SELECT RAISE(ABORT, 'refused'); END;");
            // A marker file in temp/BACK shows whether backed-up files are copied back into the
            // print folder.
            File.WriteAllText(Path.Combine(Temp, "BACK", ID + "-Prn-1.png"), "saved before");
            var f = new Form_PrintMentenance();
            var pane = Open(f);
            TestEnv.Get<CheckBox>(f, "checkBoxMakeAgain").Checked = true;
            // Removing a row changes the list, so finding the original list afterwards proves the
            // rollback.
            f.GetDataGrid().Rows.RemoveAt(0);
            // Answers: Yes to save, OK on the exception message, OK on the failure notice.
            TestEnv.Answer(DialogResult.Yes, DialogResult.OK, DialogResult.OK);

            TestEnv.Call(pane, "buttonSave_Click", null, EventArgs.Empty);
            Assert.Equal(3, TestEnv.Shown.Count);
            Assert.Contains("refused", TestEnv.Shown[1]);
            Assert.Equal("プリントの登録に失敗しました！", TestEnv.Shown[2]);
            // Exactly one prints row remains: the old row is back, neither lost nor doubled.
            Assert.Equal("1", TestEnv.Sql("Math", "SELECT count(*) FROM prints WHERE id = '" + ID + "'"));
            Assert.Equal("101001,101002", List);
            // The marker image now sits next to the print document, copied back from temp/BACK.
            Assert.Equal("saved before", File.ReadAllText(Path.Combine(Path.GetDirectoryName(Doc), ID + "-Prn-1.png")));
            // The document file is also back to its pre-edit content.
            Assert.DoesNotContain("変更した本文", Text(Doc));
        }

        [Fact]
        public void SavesDocumentOnly_PreviewFailureShown()
        {
            TestEnv.Reset();
            var pane = Open(new Form_PrintMentenance());
            // Without 作り直し only the document is saved; the two answers cover the question and the
            // failure notice.
            TestEnv.Answer(DialogResult.Yes, DialogResult.OK);

            TestEnv.Call(pane, "buttonSave_Click", null, EventArgs.Empty);
            // Only two messages appear: the preview failure shows as the save failure, with no
            // exception text, unlike the 作り直し path.
            Assert.Equal(new[] { "データベースに保存しますか？", "プリントの保存に失敗しました！" }, TestEnv.Shown);
            Assert.Contains("変更した本文", Text(Doc));
            // The edited document stays open under the print id's file name.
            Assert.Equal(ID + ".docx", TestEnv.Word.ActiveDocument.Name);
            Assert.Equal("101001,101002", List);
            // No Math backup is made when the database is not touched.
            Assert.False(Directory.Exists(Path.Combine(Temp, "BACK", "Math")));
        }

        [Fact]
        public void ClosesDocumentUnsavedAndRemovesPane()
        {
            TestEnv.Reset();
            var pane = Open(new Form_PrintMentenance());

            // End closes the document without saving and removes every task pane.
            TestEnv.Call(pane, "buttonEnd_Click", null, EventArgs.Empty);
            Assert.Equal(0, TestEnv.Word.Documents.Count);
            Assert.Equal(0, Globals.ThisAddIn.CustomTaskPanes.Count);
            // The file on disk still lacks the marker, so the edit was discarded.
            Assert.DoesNotContain("変更した本文", Text(Doc));
        }
    }
}
