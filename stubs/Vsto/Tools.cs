// Stand-in for the VSTO runtime (Microsoft.Office.Tools): the factory behind Globals.Factory and the
// add-in's custom task panes. Only the members the add-in and its host call. A pane is shown by the
// host (WordHost) while Visible; Changed and VisibleChanged tell the host to show the panes again.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Tools
{
    public class Factory
    {
        public RibbonFactory GetRibbonFactory() => new RibbonFactory();
    }

    public class CustomTaskPane
    {
        private bool visible;

        internal CustomTaskPane(UserControl control, string title)
        {
            Control = control;
            Title = title;
        }

        public string Title { get; }
        public UserControl Control { get; }

        // A new pane is hidden until the add-in shows it, as in VSTO.
        public bool Visible
        {
            get => visible;
            set
            {
                if (visible == value)
                    return;
                visible = value;
                VisibleChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler VisibleChanged;
    }

    public class CustomTaskPaneCollection : IEnumerable<CustomTaskPane>
    {
        private readonly List<CustomTaskPane> panes = new List<CustomTaskPane>();

        public int Count => panes.Count;

        public CustomTaskPane this[int i] => panes[i];

        public CustomTaskPane Add(UserControl control, string title)
        {
            var pane = new CustomTaskPane(control, title);
            panes.Add(pane);
            Changed?.Invoke(this, EventArgs.Empty);
            return pane;
        }

        public void RemoveAt(int index)
        {
            panes.RemoveAt(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler Changed;

        public IEnumerator<CustomTaskPane> GetEnumerator() => panes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => panes.GetEnumerator();
    }
}
