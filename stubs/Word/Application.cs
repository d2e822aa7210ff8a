// Stand-in for Word's object model (Microsoft.Office.Interop.Word): Application, Documents,
// Document/_Document, Window, View, Pane, Zoom and the enums the add-in names. Only the members the
// add-in calls. A document is its sections, each a list of paragraphs (plain text); .docx files are
// read and written by Docx.cs. Nothing is rendered: a save in XPS format writes no file.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveFormat { wdFormatDocumentDefault = 16, wdFormatXPS = 18 }
    public enum WdOpenFormat { wdOpenFormatDocument = 1 }
    public enum WdViewType { wdPrintView = 3 }
    public enum WdHeaderFooterIndex { wdHeaderFooterPrimary = 1 }
    public enum WdSaveOptions { wdDoNotSaveChanges = 0 }
    public enum WdUnits { wdStory = 6 }

    public class Application
    {
        internal Document active;
        internal int newCount;

        public Application()
        {
            Documents = new Documents(this);
        }

        public Documents Documents { get; }

        // Word throws a COMException when no document is open.
        public Document ActiveDocument
        {
            get
            {
                if (active == null)
                    throw new InvalidOperationException("ドキュメントが開かれていないため、このコマンドは使用できません。");
                return active;
            }
        }

        public Selection Selection => ActiveDocument.selection;

        public Window ActiveWindow => ActiveDocument.ActiveWindow;

        // For the host: raised when a document opens, closes, is activated, renamed or edited.
        public event EventHandler Changed;

        internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }

    public class Documents : IEnumerable<Document>
    {
        private readonly Application app;
        internal readonly List<Document> list = new List<Document>();

        internal Documents(Application app) { this.app = app; }

        public int Count => list.Count;

        public IEnumerator<Document> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();

        /// <summary>
        /// Every argument but FileName is ignored here, so ReadOnly, Visible, PasswordDocument,
        /// Format and the rest change nothing, and the file is always read as a .docx through
        /// Docx.Read; Word honours each of these arguments.
        /// </summary>
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly,
            ref object AddToRecentFiles, ref object PasswordDocument, ref object PasswordTemplate, ref object Revert,
            ref object WritePasswordDocument, ref object WritePasswordTemplate, ref object Format, ref object Encoding,
            ref object Visible, ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog,
            ref object XMLTransform)
        {
            string path = (string)FileName;
            // Word hands back a document that is already open.
            Document doc = list.Find(d => d.FullName == path);
            if (doc == null)
            {
                doc = new Document(app, null);
                Docx.Read(path, doc);
                doc.SetPath(path);
                list.Add(doc);
            }
            doc.Activate();
            return doc;
        }

        // A new document "文書N", from the template file when one is given; it becomes the active one.
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            var doc = new Document(app, "文書" + (++app.newCount));
            if (Template is string t)
                Docx.Read(t, doc);
            else
                doc.sections.Add(new Section(doc));
            list.Add(doc);
            doc.Activate();
            return doc;
        }
    }

    public interface _Document
    {
        string Name { get; }
        string FullName { get; }
        bool Saved { get; set; }
        Window ActiveWindow { get; }
        Sections Sections { get; }
        void Activate();
        void SaveAs2(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended,
            ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData,
            ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks,
            ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks, ref object CompatibilityMode);
        void SaveAs2(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended,
            ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData,
            ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks,
            ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks);
        void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended,
            ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData,
            ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks,
            ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks);
        void SaveAs(ref object FileName, object FileFormat, object LockComments, object Password,
            object AddToRecentFiles, object WritePassword, object ReadOnlyRecommended,
            object EmbedTrueTypeFonts, object SaveNativePictureFormat, object SaveFormsData,
            object SaveAsAOCELetter, object Encoding, object InsertLineBreaks,
            object AllowSubstitutions, object LineEnding, object AddBiDiMarks);
        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public class Document : _Document
    {
        internal readonly Application app;
        internal readonly List<Section> sections = new List<Section>();
        internal readonly Selection selection;

        internal Document(Application app, string name)
        {
            this.app = app;
            Name = FullName = name;
            Saved = true;
            ActiveWindow = new Window();
            Sections = new Sections(this);
            selection = new Selection(this);
        }

        public string Name { get; private set; }
        public string FullName { get; private set; }
        public bool Saved { get; set; }
        public Window ActiveWindow { get; }
        public Sections Sections { get; }

        public void Activate()
        {
            app.active = this;
            app.OnChanged();
        }

        /// <summary>
        /// Each SaveAs and SaveAs2 overload passes only FileName and FileFormat to Save. Password,
        /// ReadOnlyRecommended, Encoding and the other options are ignored, and every format other
        /// than XPS is written as .docx, where Word writes the format asked for.
        /// </summary>
        public void SaveAs2(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended,
            ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData,
            ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks,
            ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks, ref object CompatibilityMode)
            => Save(FileName, FileFormat);

        public void SaveAs2(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended,
            ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData,
            ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks,
            ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
            => Save(FileName, FileFormat);

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended,
            ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData,
            ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks,
            ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
            => Save(FileName, FileFormat);

        public void SaveAs(ref object FileName, object FileFormat, object LockComments, object Password,
            object AddToRecentFiles, object WritePassword, object ReadOnlyRecommended,
            object EmbedTrueTypeFonts, object SaveNativePictureFormat, object SaveFormsData,
            object SaveAsAOCELetter, object Encoding, object InsertLineBreaks,
            object AllowSubstitutions, object LineEnding, object AddBiDiMarks)
            => Save(FileName, FileFormat);

        // Writes the .docx and renames the document after the file. XPS is Word's rendering, which this
        // stand-in does not do: no file is written and the document keeps its name, as Word does on export.
        private void Save(object fileName, object fileFormat)
        {
            if ((fileFormat is WdSaveFormat || fileFormat is int) && Convert.ToInt32(fileFormat) == (int)WdSaveFormat.wdFormatXPS)
                return;
            string path = (string)fileName;
            Docx.Write(path, this);
            SetPath(path);
            Saved = true;
            app.OnChanged();
        }

        internal void SetPath(string path)
        {
            FullName = path;
            Name = path.Substring(path.LastIndexOfAny(new[] { '\\', '/' }) + 1);
        }

        // Removes the document; the last one left becomes the active one.
        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            app.Documents.list.Remove(this);
            if (app.active == this)
                app.active = app.Documents.list.Count > 0 ? app.Documents.list[app.Documents.list.Count - 1] : null;
            app.OnChanged();
        }

        // Replaces the paragraphs [start, end) of a list of this document; a section keeps one paragraph.
        internal int Replace(Section sec, List<string> list, int start, int end, IList<string> paragraphs)
        {
            list.RemoveRange(start, end - start);
            list.InsertRange(start, paragraphs);
            if (list == sec.paragraphs && list.Count == 0)
                list.Add("");
            Saved = false;
            app.OnChanged();
            return start + paragraphs.Count;
        }
    }

    public class Window
    {
        internal Window()
        {
            View = new View();
            ActivePane = new Pane(View);
        }

        public View View { get; }
        public Pane ActivePane { get; }
    }

    public class Pane
    {
        internal Pane(View view) { View = view; }
        public View View { get; }
    }

    public class View
    {
        public WdViewType Type { get; set; } = WdViewType.wdPrintView;
        public Zoom Zoom { get; } = new Zoom();
    }

    public class Zoom
    {
        /// <summary>
        /// Any percentage is stored and nothing is redrawn in this stub, while Word takes only 10
        /// to 500.
        /// </summary>
        public int Percentage { get; set; } = 100;
    }
}
