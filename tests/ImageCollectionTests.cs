/*
 * Drives the picture form that the ribbon's picture button opens: the sample pictures it lists,
 * the message shown while no document is open, and the picture inserted once one is.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CalriTix.UserForms;
using Xunit;

namespace CalriTix.Tests
{
    public class ImageCollectionTests
    {
        [Fact]
        public void PictureInsert_ListsSamplePictures_InsertsChosenOne_MessageWithoutDocument()
        {
            TestEnv.Reset();
            new Ribbon1().button_PictuerInsert.PerformClick();
            var f = Application.OpenForms.OfType<Form_ImageCollection>().Single();
            var list = TestEnv.Get<ListBox>(f, "listBoxImage");
            // The list is sorted without regard to case.
            Assert.Equal(new[] { "三角形.png", "円.png" }.OrderBy(s => s, StringComparer.OrdinalIgnoreCase), list.Items.Cast<string>());

            list.SelectedIndex = 0;
            TestEnv.Answer(DialogResult.OK);
            TestEnv.Call(f, "buttonInsert_Click", null, EventArgs.Empty);
            Assert.Equal("画像を挿入するドキュメントを開いてください！", TestEnv.Shown.Single());

            object missing = Type.Missing;
            TestEnv.Word.Documents.Add(ref missing, ref missing, ref missing, ref missing);
            TestEnv.Call(f, "buttonInsert_Click", null, EventArgs.Empty);
            // The Word object model in use keeps an inserted picture as the paragraph "[picture:
            // name]".
            Assert.Contains("[picture: " + list.Items[0] + "]", TestEnv.Word.ActiveDocument.Sections[1].Range.Text);
        }
    }
}
