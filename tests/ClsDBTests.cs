/*
 * Checks the data layer against the sample data that TestEnv.Reset restores before every test. It
 * covers the next free question and print IDs, rebuilding a question's GridTbl row from its
 * property values, and a CSV row written by MakeCsv and taken back through ExcelPropertySave. It
 * also checks that ClsXml turns tree paths into tags and tags back into paths. The expected values
 * come from that sample data, so changing it means changing these numbers.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CalriTix.MyClass;
using CalriTix.UserForms;
using Xunit;

namespace CalriTix.Tests
{
    /// <summary>データ層（ClsDB, ClsXml）とサンプルデータ</summary>
    public class ClsDBTests
    {
        [Fact]
        public void NextFreeIDs_FollowTheLeadingDigit()
        {
            TestEnv.Reset();
            // The ID's first digit follows the second argument: Math with 1 gives 101004 and with
            // 2 gives 201002, while Science prints with 2 give 200001, the lowest ID under that
            // digit.
            Assert.Equal("101004", ClsDB.GetMondaiID2("Math", 1));
            Assert.Equal("201002", ClsDB.GetMondaiID2("Math", 2));
            Assert.Equal("101002", ClsDB.GetPrintID2("Science", 1));
            Assert.Equal("200001", ClsDB.GetPrintID2("Science", 2));
        }

        [Fact]
        public void UppdateGridTbl_PutsValuesInTheirKColumns_AddedItemsAfterK1030()
        {
            TestEnv.Reset();
            // The row is deleted first, so the row read back can only come from UppdateGridTbl
            // rebuilding it from the stored property values.
            TestEnv.Sql("Math", "DELETE FROM GridTbl WHERE id = '101002'");
            Assert.Equal(0, ClsDB.PropertySave("Math", "101002", "1031", "確認済"));
            Assert.Equal(0, ClsDB.PropertySave("Math", "101002", "1005", "教科書"));
            Assert.Equal(0, ClsDB.UppdateGridTbl("Math", "101002"));

            DataTable grid = ClsDB.GetDataSetGrid("Math", "101002");
            Assert.Equal("絶対値の問題", grid.Rows[0]["title"]);
            Assert.Equal("標準", grid.Rows[0]["K1022"]);
            // Several values of one type are joined with "|": the sample's value comes first, then
            // the one saved above.
            Assert.Equal("問題集|教科書", grid.Rows[0]["K1005"]);
            Assert.Equal("確認済", grid.Rows[0]["K1031"]);
            // Types beyond 1030, such as 1031, get their columns right after K1030.
            Assert.Equal(grid.Columns["K1030"].Ordinal + 1, grid.Columns["K1031"].Ordinal);
            // An ID without a row gives null, not an empty table.
            Assert.Null(ClsDB.GetDataSetGrid("Math", "109999"));
        }

        [Fact]
        public void ExcelPropertySave_TakesBackWhatMakeCsvWrote()
        {
            TestEnv.Reset();
            foreach (var kyoka in new[] { "Math", "Science" })
            {
                DataRow before = ClsDB.GetDataSetGrid(kyoka, "101003").Rows[0];
                var csv = Path.Combine(TestEnv.Root, kyoka + ".csv");
                using (var form = new Form_QuestionMentenance())
                using (var writer = new StreamWriter(csv))
                {
                    // The form's private field strKyokaID is set by reflection so that MakeCsv
                    // writes the row of this subject.
                    typeof(Form_QuestionMentenance).GetField("strKyokaID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(form, kyoka);
                    TestEnv.Call(form, "MakeCsv", writer, "101003", TestEnv.Root);
                }
                // Splits only at commas followed by an even number of quotes up to the end, which
                // means commas outside quotes, then trims the quotes: "a,b",c gives a,b and c.
                string[] fields = Regex.Split(File.ReadAllText(csv).TrimEnd(), ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)").Select(f => f.Trim('"')).ToArray();
                Assert.Equal("101003", ClsDB.ExcelQuestionExist(kyoka, fields));

                // as the import does for a stored question: its property values replaced, its grid row rebuilt
                Assert.Equal(0, ClsDB.DeleteQuestionList(kyoka, "101003"));
                Assert.Equal(0, ClsDB.ExcelPropertySave(kyoka, "101003", fields));
                Assert.Equal(0, ClsDB.UppdateGridTbl(kyoka, "101003"));
                DataRow after = ClsDB.GetDataSetGrid(kyoka, "101003").Rows[0];
                // Each column except K1031 must equal its value from before the round trip.
                foreach (DataColumn col in before.Table.Columns.Cast<DataColumn>().Where(c => c.ColumnName != "K1031"))
                    Assert.True(before[col.ColumnName].Equals(after[col.ColumnName]), kyoka + " " + col.ColumnName);
            }
        }

        [Fact]
        public void ClsXml_TagAndPathLeadToEachOther()
        {
            TestEnv.Reset();
            foreach (var file in new[] { @"Math\question_category.xml", @"Science\question_category.xml", @"Math\print_directory.xml" })
            {
                var xml = new ClsXml(ClsDB.GetSettings("RootFolder") + @"\" + file);
                var tree = new TreeView();
                tree.Nodes.Add(xml.TNode);
                string top = tree.Nodes[0].Text;
                foreach (TreeNode node in All(tree.Nodes[0].Nodes))
                {
                    Assert.Equal(node.Tag, xml.GetXmlTagID(node.FullPath, top));
                    // GetXmlFullPath separates levels with ">" and FullPath uses "\", hence the
                    // Replace.
                    Assert.Equal(node.FullPath, xml.GetXmlFullPath((string)node.Tag, top).Replace(">", @"\"));
                }
                Assert.Null(xml.GetXmlTagID(top + @"\なし", top));
                Assert.Null(xml.GetXmlFullPath("なし", top));
            }
        }

        /// <summary>
        /// Flattens the tree depth first, each node before its children.
        /// </summary>
        static TreeNode[] All(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes))).ToArray();
    }
}
