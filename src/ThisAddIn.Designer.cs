using System;
using Microsoft.Office.Tools;
using Application = Microsoft.Office.Interop.Word.Application;

namespace CalriTix
{
    public partial class ThisAddIn
    {
        public Application Application;
        public CustomTaskPaneCollection CustomTaskPanes;

        public event EventHandler Startup;

        /// <summary>
        /// ホスト（Word）がアドインを読み込むときに呼ぶ
        /// </summary>
        public ThisAddIn(Factory factory, Application application)
        {
            Globals.Factory = factory;
            Globals.ThisAddIn = this;
            this.Application = application;
            this.CustomTaskPanes = new CustomTaskPaneCollection();
            this.InternalStartup();
        }

        public void OnStartup()
        {
            if (this.Startup != null)
            {
                this.Startup(this, EventArgs.Empty);
            }
        }
    }

    internal sealed partial class Globals
    {
        private Globals()
        {
        }

        internal static ThisAddIn ThisAddIn;

        internal static Factory Factory;
    }
}
