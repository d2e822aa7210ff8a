/*
 * Checks the ribbon's load settings and button handlers against the test Word instance. Each test
 * resets the environment, builds a fresh Ribbon1 through LoadRibbon, and then presses a button or
 * the group's dialog launcher.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Xunit;

namespace CalriTix.Tests
{
    public class RibbonTests
    {
        static Ribbon1 LoadRibbon()
        {
            var ribbon = new Ribbon1();
            ribbon.PerformLoad();
            return ribbon;
        }

        static void NewDocument()
        {
            // Documents.Add takes ref arguments, so Type.Missing is passed through a local
            // variable to get Word's defaults.
            object missing = Type.Missing;
            TestEnv.Word.Documents.Add(ref missing, ref missing, ref missing, ref missing);
        }

        [Fact]
        public void Load_HidesAdminButtonUnlessKanriMenuIsOn()
        {
            TestEnv.Reset();
            var ribbon = LoadRibbon();
            Assert.True(ribbon.button_KanriMenu.Visible);
            Assert.Equal("サンプル教材DBシステム", ribbon.group1.DialogLauncher.ScreenTip);

            // The button's visibility is read at load, so a second ribbon is loaded after the
            // setting changes.
            TestEnv.Sql(null, "UPDATE settings SET value = 'OFF' WHERE name = 'KanriMenu'");
            Assert.False(LoadRibbon().button_KanriMenu.Visible);
        }

        [Fact]
        public void Math30Insert_PutsEquationAtSelection_AndNothingWithoutDocument()
        {
            TestEnv.Reset();
            var ribbon = LoadRibbon();
            ribbon.button_Math30Insert.PerformClick();
            // With no document open, the click adds nothing and leaves Sushiki30_F false.
            Assert.Equal(0, TestEnv.Word.Documents.Count);
            Assert.False(Globals.ThisAddIn.Sushiki30_F);

            NewDocument();
            ribbon.button_Math30Insert.PerformClick();
            Assert.Contains("Equation.3", TestEnv.Word.ActiveDocument.Sections[1].Range.Text);
            Assert.True(Globals.ThisAddIn.Sushiki30_F);
        }

        [Fact]
        public void Help_OpensHelpFileOfRootFolderInViewer()
        {
            TestEnv.Reset();
            var args = Path.Combine(TestEnv.Root, "viewer-args.txt");
            var viewer = Path.Combine(TestEnv.Root, "viewer.sh");
            // A shell script is set as the help viewer; it writes its arguments to
            // viewer-args.txt.
            File.WriteAllText(viewer, "#!/bin/sh\necho \"$@\" > " + args + "\n");
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
            // The script must be executable before the help button can start it.
            System.Diagnostics.Process.Start("chmod", "+x " + viewer).WaitForExit();

            LoadRibbon().button_Help.PerformClick();
            // The viewer runs as a separate process, so the test polls up to 50 times at 100 ms,
            // about five seconds.
            for (int i = 0; i < 50 && !File.Exists(args); i++) Thread.Sleep(100);
            Assert.Equal(Path.Combine(TestEnv.Sysavel, "help.chm"), File.ReadAllText(args).Trim());
            Assert.True(File.Exists(Path.Combine(TestEnv.Sysavel, "help.chm")));
        }

        [Fact]
        public void DialogLauncher_ShowsEveryTaskPaneAgain()
        {
            TestEnv.Reset();
            var ribbon = LoadRibbon();
            var first = Globals.ThisAddIn.CustomTaskPanes.Add(new UserControl(), "問題作成_1");
            var second = Globals.ThisAddIn.CustomTaskPanes.Add(new UserControl(), "プリント作成_1");
            // Both panes are hidden first, so the launcher click has to make every pane visible
            // again.
            first.Visible = false;
            second.Visible = false;

            ribbon.group1.PerformDialogLauncherClick();
            Assert.True(first.Visible && second.Visible);
        }
    }
}
