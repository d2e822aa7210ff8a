// Stand-in for Word's object model (Microsoft.Office.Interop.Word): Sections, Section, HeadersFooters,
// HeaderFooter, Range, Selection and InlineShapes. Positions count whole paragraphs: a range is a run of
// paragraphs of one section (or of a header), the selection a range of the body.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Sections
    {
        private readonly Document doc;

        internal Sections(Document doc) { this.doc = doc; }

        public int Count => doc.sections.Count;

        // 1-based, as Word's.
        public Section this[int Index] => doc.sections[Index - 1];

        // With Range missing, as the add-in calls it, the new section goes at the end of the document.
        public Section Add(ref object Range, ref object Start)
        {
            var s = new Section(doc);
            doc.sections.Add(s);
            doc.Saved = false;
            doc.app.OnChanged();
            return s;
        }
    }

    public class Section
    {
        internal readonly Document doc;
        internal readonly List<string> paragraphs = new List<string>();
        internal readonly Dictionary<WdHeaderFooterIndex, List<string>> headers = new Dictionary<WdHeaderFooterIndex, List<string>>();

        internal Section(Document doc, bool empty = false)
        {
            this.doc = doc;
            if (!empty)
                paragraphs.Add("");
        }

        public Range Range => new Range(doc, this, paragraphs, 0, -1);

        public HeadersFooters Headers => new HeadersFooters(this);
    }

    public class HeadersFooters
    {
        private readonly Section sec;

        internal HeadersFooters(Section sec) { this.sec = sec; }

        public HeaderFooter this[WdHeaderFooterIndex Index]
        {
            get
            {
                if (!sec.headers.TryGetValue(Index, out var list))
                    sec.headers[Index] = list = new List<string>();
                return new HeaderFooter(new Range(sec.doc, sec, list, 0, -1));
            }
        }
    }

    public class HeaderFooter
    {
        internal HeaderFooter(Range range) { Range = range; }
        public Range Range { get; }
    }

    public class Range
    {
        internal readonly Document doc;
        internal readonly Section sec;
        internal readonly List<string> list;
        private readonly int start;
        private readonly int end;   // -1: to the end of the list, whatever it holds when read

        internal Range(Document doc, Section sec, List<string> list, int start, int end)
        {
            this.doc = doc;
            this.sec = sec;
            this.list = list;
            this.start = start;
            this.end = end;
        }

        internal int Start => System.Math.Min(start, list.Count);
        internal int End => end < 0 ? list.Count : System.Math.Min(end, list.Count);

        internal List<string> Paragraphs => list.GetRange(Start, End - Start);

        // The paragraphs' texts joined with "\r" (Word's paragraph mark); setting it replaces them.
        public string Text
        {
            get => string.Join("\r", Paragraphs);
            set => doc.Replace(sec, list, Start, End, string.IsNullOrEmpty(value)
                ? new string[0] : value.Replace("\r\n", "\r").Replace('\n', '\r').Split('\r'));
        }

        public string WordOpenXML => Docx.ToXml(Paragraphs);

        public InlineShapes InlineShapes => new InlineShapes(this);

        // A whole section's range takes the section (and its break) with it while others remain.
        public int Delete(ref object Unit, ref object Count)
        {
            int n = End - Start;
            if (list == sec.paragraphs && Start == 0 && End == list.Count && doc.sections.Count > 1)
            {
                doc.sections.Remove(sec);
                doc.Saved = false;
                doc.app.OnChanged();
            }
            else if (n > 0)
                doc.Replace(sec, list, Start, End, new string[0]);
            return n;
        }

        public void Select()
        {
            if (list == sec.paragraphs)
                doc.selection.Set(sec, Start, End);
        }

        // Puts the paragraphs in place of the range (at it when collapsed); the selection follows them.
        internal void Insert(IList<string> paragraphs)
        {
            int e = doc.Replace(sec, list, Start, End, paragraphs);
            if (list == sec.paragraphs)
                doc.selection.Set(sec, e, e);
        }
    }

    public class Selection
    {
        private readonly Document doc;
        private Section sec;
        private int start, end;

        internal Selection(Document doc) { this.doc = doc; }

        internal void Set(Section s, int st, int en)
        {
            sec = s;
            start = st;
            end = en;
        }

        public Range Range
        {
            get
            {
                if (sec == null || !doc.sections.Contains(sec))
                {
                    sec = doc.sections[0];
                    start = end = 0;
                }
                return new Range(doc, sec, sec.paragraphs, start, end);
            }
        }

        public InlineShapes InlineShapes => new InlineShapes(Range);

        // wdStory: after the document's last paragraph.
        public int EndKey(ref object Unit, ref object Extend)
        {
            Section last = doc.sections[doc.sections.Count - 1];
            Set(last, last.paragraphs.Count, last.paragraphs.Count);
            return 0;
        }

        // wdStory: before the document's first paragraph.
        public int HomeKey(ref object Unit, ref object Extend)
        {
            Set(doc.sections[0], 0, 0);
            return 0;
        }

        // The paragraphs of a w:document (or of a package holding one) go in place of the selection.
        public void InsertXML(string XML, ref object Transform)
        {
            Range.Insert(Docx.ParagraphsOf(XML));
        }
    }

    // An inline object is kept as a paragraph naming it.
    public class InlineShapes
    {
        private readonly Range range;

        internal InlineShapes(Range range) { this.range = range; }

        public void AddOLEObject(ref object ClassType, ref object FileName, ref object LinkToFile,
            ref object DisplayAsIcon, ref object IconFileName, ref object IconIndex, ref object IconLabel,
            ref object Range)
        {
            string name = ClassType as string ?? FileName as string;
            (Range as Range ?? range).Insert(new[] { "[" + name + "]" });
        }

        public void AddPicture(string FileName, ref object LinkToFile, ref object SaveWithDocument, ref object Range)
        {
            string name = FileName.Substring(FileName.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            (Range as Range ?? range).Insert(new[] { "[picture: " + name + "]" });
        }
    }
}
