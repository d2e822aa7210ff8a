/*
 * Builds a separate environment for each test and answers modal dialogs in place of a user. Reset
 * deletes the previous data root, fills a new temp folder with the layout script, publishes it
 * through SYSAVEL_ROOT, starts Word and the add-in, and starts a timer that polls for modal
 * dialogs. Tests queue answers with Answer, and AnswerOpenDialog takes them in order and records
 * each dialog's text in Shown. Call and Get reach private members by reflection. Since all state
 * is static, test parallelization is turned off for the assembly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalriTix.Tests
{
    /// <summary>
    /// Lays out a fresh data root, starts the add-in as the host does, and answers modal dialogs.
    /// </summary>
    public static class TestEnv
    {
        /// <summary>
        /// Stays null until the first Reset, which is why Reset only deletes an earlier root when
        /// one exists.
        /// </summary>
        public static string Root;
        public static string Sysavel => Path.Combine(Root, "sysavel");
        public static Word.Application Word;
        public static readonly List<string> Shown = new List<string>();

        static readonly Queue<object> answers = new Queue<object>();
        /// <summary>
        /// Holds dialogs that have already been answered, so a dialog that is still closing is not
        /// answered again on the next tick.
        /// </summary>
        static readonly HashSet<Form> handled = new HashSet<Form>();
        /// <summary>
        /// Ticks of a Windows Forms timer run on the UI message loop, including the nested loop of
        /// ShowDialog, so dialogs get answered while the test's call is blocked.
        /// </summary>
        static Timer timer;

        public static string RepoDir
        {
            get
            {
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "data", "layout.sh"))) dir = dir.Parent;
                return dir.FullName;
            }
        }

        public static void Reset()
        {
            // ToList copies the collection first, because disposing a form removes it from
            // OpenForms during the loop.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            if (Root != null) Directory.Delete(Root, true);
            // Yields a path such as temp/calritix-test- followed by the first 8 hex digits of a
            // new GUID.
            Root = Path.Combine(Path.GetTempPath(), "calritix-test-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Run("bash", Path.Combine(RepoDir, "data", "layout.sh") + " " + Root);
            // The variable is set before OnStartup, so the add-in started next sees the new root.
            Environment.SetEnvironmentVariable("SYSAVEL_ROOT", Root);
            Word = new Word.Application();
            new ThisAddIn(new Microsoft.Office.Tools.Factory(), Word).OnStartup();
            answers.Clear();
            Shown.Clear();
            handled.Clear();
            // Disposing the old timer keeps only one timer answering dialogs.
            timer?.Dispose();
            timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) => AnswerOpenDialog();
            timer.Start();
        }

        /// <summary>For each upcoming modal dialog in order: a DialogResult closes it, an Action&lt;Form&gt; runs on it.</summary>
        public static void Answer(params object[] results)
        {
            foreach (var r in results) answers.Enqueue(r);
        }

        static void AnswerOpenDialog()
        {
            // Taking the last match answers the most recently opened dialog, such as a message box
            // shown over a title dialog.
            var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !handled.Contains(f));
            if (dialog == null) return;
            handled.Add(dialog);
            // Forms with a private msgbox_text field report that text; other forms report their
            // caption.
            var text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            Shown.Add(text != null ? (string)text.GetValue(dialog) : dialog.Text);
            // An empty queue answers Cancel.
            var answer = answers.Count > 0 ? answers.Dequeue() : DialogResult.Cancel;
            // An action does not close the dialog by itself; it has to do that through the
            // dialog's own buttons.
            if (answer is Action<Form> act) act(dialog);
            else dialog.DialogResult = (DialogResult)answer;
        }

        public static string Sql(string kyoka, string sql)
        {
            // A null kyoka selects Common.sdf; "Math" selects sysavel/Math/Repository.sdf.
            var db = kyoka == null ? Path.Combine(Sysavel, "Common.sdf") : Path.Combine(Sysavel, kyoka, "Repository.sdf");
            return Run("sqlite3", "\"" + db + "\" \"" + sql.Replace("\"", "\\\"") + "\"");
        }

        public static object Call(object target, string method, params object[] args)
        {
            // Takes the first method whose name and parameter count match, whatever the parameter
            // types; no match throws.
            var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .First(x => x.Name == method && x.GetParameters().Length == args.Length);
            // Unwrapping lets Assert.Throws see the handler's own exception, such as
            // FileNotFoundException.
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public static T Get<T>(object target, string field)
        {
            // Walks up the base types, because GetField does not return private fields that a base
            // class declares.
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) return (T)f.GetValue(target);
            }
            throw new MissingFieldException(field);
        }

        static string Run(string file, string args)
        {
            var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true });
            // Reading all output before WaitForExit keeps the child process from blocking on a
            // full pipe.
            var output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode != 0) throw new InvalidOperationException(file + " " + args + " failed");
            return output.Trim();
        }
    }
}
