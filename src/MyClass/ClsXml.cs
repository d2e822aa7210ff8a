/*
 * Loads a category XML file into memory once and answers lookups on it; each element's Text
 * attribute is its display name, and its Tag attribute is its code. Lookups start at the root
 * element: a backslash path of names is walked down to a Tag, or a Tag is searched for to build a
 * > path of names. The whole tree can also be copied into WinForms TreeNodes. Nothing is written
 * back to the file.
 */
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace CalriTix.MyClass
{
    /// <summary>
    /// 分類XML（question_category.xml、print_directory.xml など）
    /// 各要素の属性 Text が名前、Tag がコード
    /// </summary>
    public class ClsXml
    {
        private XmlDocument xmlDoc = new XmlDocument();

        public ClsXml(string path)
        {
            // The stream is closed once loading finishes; a missing file or malformed XML throws
            // from the constructor.
            using (FileStream fs = File.OpenRead(path))
            {
                xmlDoc.Load(fs);
            }
        }

        /// <summary>
        /// ファイル全体のツリー
        /// </summary>
        public TreeNode TNode
        {
            // Builds a new TreeNode tree on every read.
            get { return MakeNode(xmlDoc.DocumentElement); }
        }

        /// <summary>
        /// パス（top から \ 区切り、例: カテゴリ\中1\…）のノードの Tag（なければ null）
        /// </summary>
        public string GetXmlTagID(string path, string top)
        {
            XmlElement element = xmlDoc.DocumentElement;
            string[] names = path.Split('\\');
            // Both the root's Text and the path's first segment must equal top.
            if (element.GetAttribute("Text") != top || names[0] != top)
            {
                return null;
            }
            for (int i = 1; i < names.Length && element != null; i++)
            {
                XmlElement found = null;
                foreach (XmlNode child in element.ChildNodes)
                {
                    // When several children share a Text, the first one wins; text and comment
                    // nodes are skipped.
                    if (found == null && child is XmlElement && ((XmlElement)child).GetAttribute("Text") == names[i])
                    {
                        found = (XmlElement)child;
                    }
                }
                // A missing segment sets element to null, which ends the loop and returns null;
                // "カテゴリ\中1" returns the Tag of the root's child whose Text is 中1.
                element = found;
            }
            if (element == null || !element.HasAttribute("Tag"))
            {
                return null;
            }
            return element.GetAttribute("Tag");
        }

        /// <summary>
        /// Tag のノードのパス（top から > 区切り、例: マイプリント>1学期　なければ null）
        /// </summary>
        public string GetXmlFullPath(string tag, string top)
        {
            XmlElement element = xmlDoc.DocumentElement;
            if (element.GetAttribute("Text") != top)
            {
                return null;
            }
            return FindPath(element, tag, top);
        }

        private static string FindPath(XmlElement element, string tag, string path)
        {
            // Searches depth-first, checking a node before its children, so the first match in
            // document order is returned; a match on the root returns top alone.
            if (element.HasAttribute("Tag") && element.GetAttribute("Tag") == tag)
            {
                return path;
            }
            foreach (XmlNode child in element.ChildNodes)
            {
                if (child is XmlElement)
                {
                    // Each level appends > and the child's Text, building paths such as
                    // マイプリント>1学期.
                    string found = FindPath((XmlElement)child, tag, path + ">" + ((XmlElement)child).GetAttribute("Text"));
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        private static TreeNode MakeNode(XmlElement element)
        {
            TreeNode node = new TreeNode(element.GetAttribute("Text"));
            // Elements without a Tag attribute leave node.Tag null.
            if (element.HasAttribute("Tag"))
            {
                node.Tag = element.GetAttribute("Tag");
            }
            foreach (XmlNode child in element.ChildNodes)
            {
                if (child is XmlElement)
                {
                    node.Nodes.Add(MakeNode((XmlElement)child));
                }
            }
            return node;
        }
    }
}
