// Stand-in for Word's file handling (Microsoft.Office.Interop.Word): a .docx is a zip holding
// word/document.xml; each w:p is a paragraph (its text), a w:sectPr in a paragraph's w:pPr ends a
// section, as Word writes it, and the body's last w:sectPr ends the last one. Headers are header parts
// named by the w:sectPr's w:headerReference. Formatting is neither read nor written.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Word
{
    internal static class Docx
    {
        private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        private static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        private static readonly XNamespace PR = "http://schemas.openxmlformats.org/package/2006/relationships";
        private static readonly XNamespace CT = "http://schemas.openxmlformats.org/package/2006/content-types";
        private const string RelHeader = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/header";
        private static readonly Dictionary<WdHeaderFooterIndex, string> HeaderTypes = new Dictionary<WdHeaderFooterIndex, string>
        {
            { WdHeaderFooterIndex.wdHeaderFooterPrimary, "default" },
        };

        public static void Read(string path, Document doc)
        {
            using (var zip = new ZipArchive(File.OpenRead(path), ZipArchiveMode.Read))
            {
                XElement body = Load(zip, "word/document.xml").Root.Element(W + "body");
                XDocument relsDoc = Load(zip, "word/_rels/document.xml.rels");
                var rels = relsDoc == null ? new Dictionary<string, string>()
                    : relsDoc.Root.Elements(PR + "Relationship").ToDictionary(e => (string)e.Attribute("Id"), e => (string)e.Attribute("Target"));

                var sec = new Section(doc, true);
                foreach (XElement e in body.Elements())
                {
                    if (e.Name == W + "p")
                    {
                        sec.paragraphs.Add(TextOf(e));
                        XElement sectPr = e.Element(W + "pPr")?.Element(W + "sectPr");
                        if (sectPr != null)
                        {
                            ReadHeaders(zip, rels, sectPr, sec);
                            doc.sections.Add(sec);
                            sec = new Section(doc, true);
                        }
                    }
                    else if (e.Name == W + "sectPr")
                        ReadHeaders(zip, rels, e, sec);
                    else
                        sec.paragraphs.AddRange(e.Descendants(W + "p").Select(TextOf));   // tables, content controls
                }
                if (sec.paragraphs.Count > 0 || doc.sections.Count == 0)
                {
                    if (sec.paragraphs.Count == 0)
                        sec.paragraphs.Add("");
                    doc.sections.Add(sec);
                }
            }
        }

        private static XDocument Load(ZipArchive zip, string name)
        {
            ZipArchiveEntry entry = zip.GetEntry(name);
            if (entry == null)
                return null;
            using (Stream s = entry.Open())
                return XDocument.Load(s);
        }

        private static void ReadHeaders(ZipArchive zip, Dictionary<string, string> rels, XElement sectPr, Section sec)
        {
            // A section with no headerReference of a type keeps no header of that type here, while
            // Word gives it the previous section's header of that type.
            foreach (XElement hr in sectPr.Elements(W + "headerReference"))
            {
                // HeaderTypes maps only the primary header, so "first" and "even" references get
                // the default key 0 and are skipped, while Word reads them as first-page and
                // even-page headers.
                var index = HeaderTypes.FirstOrDefault(kv => kv.Value == (string)hr.Attribute(W + "type")).Key;
                if (index == 0 || !rels.TryGetValue((string)hr.Attribute(R + "id"), out string target))
                    continue;
                XDocument hdr = Load(zip, "word/" + target);
                if (hdr != null)
                    sec.headers[index] = hdr.Root.Elements(W + "p").Select(TextOf).ToList();
            }
        }

        /// <summary>
        /// Only w:t text and w:tab (as a tab character) count. Other run content such as w:br adds
        /// nothing here, while Word's text has a character for a line break.
        /// </summary>
        private static string TextOf(XElement p) =>
            string.Concat(p.Descendants(W + "r").Elements().Select(e => e.Name == W + "t" ? e.Value : e.Name == W + "tab" ? "\t" : ""));

        private static XElement P(string text, XElement sectPr = null) =>
            new XElement(W + "p",
                sectPr == null ? null : new XElement(W + "pPr", sectPr),
                text.Length == 0 ? null : new XElement(W + "r", new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), text)));

        public static void Write(string path, Document doc)
        {
            var body = new XElement(W + "body");
            var rels = new XElement(PR + "Relationships");
            var types = new XElement(CT + "Types",
                new XElement(CT + "Default", new XAttribute("Extension", "rels"), new XAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml")),
                new XElement(CT + "Default", new XAttribute("Extension", "xml"), new XAttribute("ContentType", "application/xml")),
                new XElement(CT + "Override", new XAttribute("PartName", "/word/document.xml"), new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml")));
            var headerParts = new List<KeyValuePair<string, XDocument>>();

            for (int i = 0; i < doc.sections.Count; i++)
            {
                Section sec = doc.sections[i];
                var sectPr = new XElement(W + "sectPr");
                foreach (var kv in sec.headers.Where(kv => kv.Value.Count > 0 && HeaderTypes.ContainsKey(kv.Key)))
                {
                    int n = headerParts.Count + 1;
                    headerParts.Add(new KeyValuePair<string, XDocument>("word/header" + n + ".xml",
                        new XDocument(new XElement(W + "hdr", new XAttribute(XNamespace.Xmlns + "w", W), kv.Value.Select(t => P(t))))));
                    rels.Add(new XElement(PR + "Relationship", new XAttribute("Id", "rIdH" + n), new XAttribute("Type", RelHeader), new XAttribute("Target", "header" + n + ".xml")));
                    types.Add(new XElement(CT + "Override", new XAttribute("PartName", "/word/header" + n + ".xml"), new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.wordprocessingml.header+xml")));
                    sectPr.Add(new XElement(W + "headerReference", new XAttribute(W + "type", HeaderTypes[kv.Key]), new XAttribute(R + "id", "rIdH" + n)));
                }
                bool last = i == doc.sections.Count - 1;
                for (int j = 0; j < sec.paragraphs.Count; j++)
                    body.Add(P(sec.paragraphs[j], !last && j == sec.paragraphs.Count - 1 ? sectPr : null));
                if (last)
                    body.Add(sectPr);
            }

            var document = new XDocument(new XElement(W + "document",
                new XAttribute(XNamespace.Xmlns + "w", W), new XAttribute(XNamespace.Xmlns + "r", R), body));
            var rootRels = new XDocument(new XElement(PR + "Relationships",
                new XElement(PR + "Relationship", new XAttribute("Id", "rId1"),
                    new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument"),
                    new XAttribute("Target", "word/document.xml"))));

            using (var zip = new ZipArchive(new FileStream(path, FileMode.Create), ZipArchiveMode.Create))
            {
                Put(zip, "[Content_Types].xml", new XDocument(types));
                Put(zip, "_rels/.rels", rootRels);
                Put(zip, "word/document.xml", document);
                Put(zip, "word/_rels/document.xml.rels", new XDocument(rels));
                foreach (var part in headerParts)
                    Put(zip, part.Key, part.Value);
            }
        }

        private static void Put(ZipArchive zip, string name, XDocument xml)
        {
            using (Stream s = zip.CreateEntry(name).Open())
                xml.Save(s, SaveOptions.DisableFormatting);
        }

        // A range's paragraphs as a w:document.
        public static string ToXml(IEnumerable<string> paragraphs)
        {
            // Word's WordOpenXML is a whole package in pkg:package form, with styles and other
            // parts, whereas this gives only a bare w:document holding the text of each paragraph.
            var xml = new XDocument(new XDeclaration("1.0", "utf-8", "yes"),
                new XElement(W + "document", new XAttribute(XNamespace.Xmlns + "w", W),
                    new XElement(W + "body", paragraphs.Select(t => P(t)))));
            return xml.Declaration + xml.ToString(SaveOptions.DisableFormatting);
        }

        // The body paragraphs of a w:document, bare or inside a package (as Word's WordOpenXML gives it).
        public static List<string> ParagraphsOf(string xml)
        {
            XElement body = XDocument.Parse(xml).Descendants(W + "body").First();
            return body.Elements().SelectMany(e => e.Name == W + "p" ? new[] { e } : e.Descendants(W + "p")).Select(TextOf).ToList();
        }
    }
}
