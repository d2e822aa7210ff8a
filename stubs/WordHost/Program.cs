// Host example: does Word's part in loading the add-in, and no more. It creates the Word stand-in
// with one blank document (as Word starts), creates ThisAddIn as VSTO does and raises its Startup,
// creates Ribbon1 and raises its Load, then shows one window: the ribbon group's visible buttons and
// its dialog launcher (a click raises the control's Click), the active document section by section
// (editable: what is typed goes into that section), and the visible custom task panes beside it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalriTix;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Word = Microsoft.Office.Interop.Word;

namespace WordHost
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            // An add-in's unhandled exception is shown, as .NET does by default, instead of ending the host.
            Application.ThreadException += (s, e) => new ThreadExceptionDialog(e.Exception).ShowDialog();
            var word = new Word.Application();
            object missing = Type.Missing;
            word.Documents.Add(ref missing, ref missing, ref missing, ref missing);

            var addIn = new ThisAddIn(new Factory(), word);
            addIn.OnStartup();
            var ribbon = new Ribbon1();
            ribbon.PerformLoad();

            Application.Run(new HostForm(word, addIn, ribbon));
        }
    }

    internal class HostForm : Form
    {
        private readonly Word.Application word;
        private readonly CustomTaskPaneCollection panes;
        private readonly HashSet<CustomTaskPane> watched = new HashSet<CustomTaskPane>();
        private readonly Panel docPanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true, Padding = new Padding(6) };
        private readonly Panel panePanel = new Panel { Dock = DockStyle.Right };
        private bool typing;

        public HostForm(Word.Application word, ThisAddIn addIn, Ribbon1 ribbon)
        {
            this.word = word;
            panes = addIn.CustomTaskPanes;
            Text = "WordHost — CalriTix";
            Size = new Size(1300, 820);

            Controls.Add(docPanel);
            Controls.Add(panePanel);
            Controls.Add(RibbonStrip(ribbon));

            word.Changed += (s, e) => { if (!typing) ShowDocument(); };
            panes.Changed += (s, e) => ShowPanes();
            docPanel.Resize += (s, e) => { foreach (Control c in docPanel.Controls) if (c is TextBox) c.Width = docPanel.ClientSize.Width - 20; };
            ShowDocument();
            ShowPanes();
        }

        // The ribbon's groups: label, visible buttons and the dialog launcher.
        private static Control RibbonStrip(RibbonBase ribbon)
        {
            var strip = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4), BackColor = SystemColors.ControlLight };
            var tips = new ToolTip();
            foreach (RibbonGroup group in ribbon.Tabs.SelectMany(t => t.Groups))
            {
                strip.Controls.Add(new Label { Text = group.Label, AutoSize = true, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold), Margin = new Padding(6, 9, 6, 0) });
                foreach (RibbonButton item in group.Items.OfType<RibbonButton>().Where(b => b.Visible))
                {
                    var button = new Button { Text = item.Label, AutoSize = true };
                    button.Click += (s, e) => item.PerformClick();
                    tips.SetToolTip(button, item.SuperTip ?? item.ScreenTip ?? "");
                    strip.Controls.Add(button);
                }
                if (group.DialogLauncher != null)
                {
                    var launcher = new Button { Text = "↘", Width = 30 };
                    launcher.Click += (s, e) => group.PerformDialogLauncherClick();
                    tips.SetToolTip(launcher, group.DialogLauncher.ScreenTip + "\n" + group.DialogLauncher.SuperTip);
                    strip.Controls.Add(launcher);
                }
            }
            return strip;
        }

        // The active document's name and one editable box per section (docked top, so added last first).
        private void ShowDocument()
        {
            docPanel.SuspendLayout();
            docPanel.Controls.Clear();
            var rows = new List<Control>();
            if (word.Documents.Count == 0)
            {
                rows.Add(new Label { Text = "（開いている文書はありません）", AutoSize = true });
            }
            else
            {
                Word.Document doc = word.ActiveDocument;
                rows.Add(new Label { Text = doc.Name + "　（文書数 " + word.Documents.Count + "）", AutoSize = true, Font = new Font(SystemFonts.DefaultFont.FontFamily, 11, FontStyle.Bold) });
                for (int i = 1; i <= doc.Sections.Count; i++)
                {
                    Word.Section section = doc.Sections[i];
                    rows.Add(new Label { Text = "セクション " + i, AutoSize = true, Margin = new Padding(0, 8, 0, 2) });
                    var box = new TextBox
                    {
                        Multiline = true, ScrollBars = ScrollBars.Vertical, Height = 140, Dock = DockStyle.Top,
                        Text = section.Range.Text.Replace("\r", "\r\n"),
                    };
                    box.TextChanged += (s, e) =>
                    {
                        typing = true;
                        try { section.Range.Text = box.Text.Replace("\r\n", "\r"); }
                        finally { typing = false; }
                    };
                    rows.Add(box);
                }
                // Word's Insert > Break > Section: a new section at the end
                var addSection = new Button { Text = "セクション区切りを挿入", AutoSize = true, Margin = new Padding(0, 6, 0, 0) };
                addSection.Click += (s, e) => { object m = Type.Missing; doc.Sections.Add(ref m, ref m); };
                rows.Add(addSection);
            }
            foreach (Control row in rows)
                row.Dock = DockStyle.Top;
            for (int i = rows.Count - 1; i >= 0; i--)
                docPanel.Controls.Add(rows[i]);
            docPanel.ResumeLayout();
        }

        // The visible task panes side by side, each with its title.
        private void ShowPanes()
        {
            panePanel.SuspendLayout();
            panePanel.Controls.Clear();
            int width = 0;
            foreach (CustomTaskPane pane in panes)
            {
                if (watched.Add(pane))
                    pane.VisibleChanged += (s, e) => ShowPanes();
                if (!pane.Visible || pane.Control.IsDisposed)
                    continue;
                int w = Math.Max(pane.Control.Width, 240);
                var box = new Panel { Dock = DockStyle.Left, Width = w, BorderStyle = BorderStyle.FixedSingle };
                pane.Control.Dock = DockStyle.Fill;
                box.Controls.Add(pane.Control);
                var title = new Label { Text = pane.Title, Dock = DockStyle.Top, Height = 22, BackColor = SystemColors.ActiveCaption, ForeColor = SystemColors.ActiveCaptionText, TextAlign = ContentAlignment.MiddleLeft };
                var hide = new Button { Text = "×", Dock = DockStyle.Right, Width = 24, FlatStyle = FlatStyle.Flat };
                hide.Click += (s, e) => pane.Visible = false; // Word's × hides the pane
                title.Controls.Add(hide);
                box.Controls.Add(title);
                panePanel.Controls.Add(box);
                width += w;
            }
            panePanel.Width = width;
            panePanel.Visible = width > 0;
            panePanel.ResumeLayout();
        }
    }
}
