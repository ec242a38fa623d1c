// Stand-in for the autotest framework's TestingUtils (only what src/ calls on it by full name) and its placeholder namespaces.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Allabex.Core.Multithreading.SynchronizationContexts;
using Allabex.Core.Testing.Data;
using Allabex.Core.Testing.Data.Autotest;
using Allabex.Core.Testing.Data.Autotest.Settings;
using Allabex.Core.Testing.Data.UI.Tools;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.WinViews.UI;
using Infragistics.Win.UltraWinTree;

namespace Allabex.Core.Testing.Tools
{
    public static class TestingUtils
    {
        private static readonly Random Random = new Random();

        /// <summary>An open error form is logged as Error with its text, recorded once per distinct text, and closed.</summary>
        public static void FindErrorForm()
        {
            var texts = new List<string>();
            MainThreadSynchronizationContext.Send(d =>
            {
                foreach (var form in Application.OpenForms.OfType<ExceptionMessageBoxForm2>().ToList())
                {
                    texts.Add(string.Join(Environment.NewLine, new[] { form.Text }.Concat(Texts(form)).Where(t => !string.IsNullOrEmpty(t))));
                    form.Close();
                }
            }, null);
            foreach (var text in texts)
            {
                LogTool.Write(MessageType.Error, text);
                using (var context = new AutotestContext())
                {
                    if (context.errors.Any(e => e.task_link == SystemParameters.TaskLink && e.message == text)) continue;
                    context.errors.Add(new error { task_link = SystemParameters.TaskLink, message = text, date_when = DateTime.Now });
                    context.SaveChanges();
                }
            }
        }

        /// <summary>The texts of the controls inside, buttons left out.</summary>
        private static IEnumerable<string> Texts(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => (c is ButtonBase ? new string[0] : new[] { c.Text }).Concat(Texts(c)));
        }

        /// <summary>The same search: error boxes are forms of their own, whichever form they come from.</summary>
        public static void FindErrorForm(Form form)
        {
            FindErrorForm();
        }

        /// <summary>The visible open forms of the listed types, newest first.</summary>
        public static IEnumerable<Form> FindOpenForms(List<Type> types)
        {
            var forms = new List<Form>();
            MainThreadSynchronizationContext.Send(d => forms.AddRange(Application.OpenForms.Cast<Form>()
                .Where(f => f.Visible && types.Contains(f.GetType())).Reverse()), null);
            return forms;
        }

        /// <summary>
        /// Closes every open form but MainForm, newest first (so a question a form asks on closing is closed before
        /// it), and waits (up to 20 s) until they are gone; a form still there 1 s after it was asked is disposed.
        /// </summary>
        public static void CloseOpenForms()
        {
            var asked = new Dictionary<Form, int>();
            for (int i = 0; i < 200; i++)
            {
                bool open = false;
                MainThreadSynchronizationContext.Send(d =>
                {
                    var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => !(f is MainForm));
                    open = form != null;
                    int first;
                    if (!open) return;
                    if (!asked.TryGetValue(form, out first)) { asked[form] = i; form.BeginInvoke((MethodInvoker)form.Close); }
                    else if (i - first == 10) form.BeginInvoke((MethodInvoker)form.Dispose);
                }, null);
                if (!open) return;
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Focuses the control and types the text with SendKeys. Mono's SendKeys mistypes shifted punctuation, '\' and
        /// non-Latin letters: a text box gets runs of those put in at its caret instead.
        /// </summary>
        public static void Write(Control control, string text)
        {
            const string typable = "A-Za-z0-9 ,./;=-";
            MainThreadSynchronizationContext.Send(d =>
            {
                control.Focus();
                var box = control as TextBoxBase;
                foreach (Match run in Regex.Matches(text, "[" + typable + "]+|[^" + typable + "]+"))
                    if (box != null && Regex.IsMatch(run.Value, "^[^" + typable + "]")) box.SelectedText = run.Value;
                    else SendKeys.SendWait(run.Value);
            }, null);
            FindErrorForm();
        }

        /// <summary>length random letters a-z.</summary>
        public static string GenerateName(int length)
        {
            lock (Random) return new string(Enumerable.Range(0, length).Select(i => (char)Random.Next('a', 'z' + 1)).ToArray());
        }

        /// <summary>
        /// Clicks the node in the middle of its on-screen rectangle, then sets its check state (Indeterminate: left as
        /// it is). expand: the nodes show expanded here already.
        /// </summary>
        public static void TreeNodeClick(UltraTree tree, UltraTreeNode node, bool doubleClick, CheckState checkState = CheckState.Indeterminate, bool expand = false)
        {
            if (node == null) return;
            var point = Point.Empty;
            MainThreadSynchronizationContext.Send(d =>
            {
                node.BringIntoView();
                var bounds = node.Bounds;
                point = (node.Control ?? tree).PointToScreen(new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
            }, null);
            if (doubleClick) DevicesTools.MouseLeftButtonDoubleClick(point.X, point.Y);
            else DevicesTools.MouseLeftButtonClick(point.X, point.Y);
            Thread.Sleep(300);
            if (checkState != CheckState.Indeterminate)
                MainThreadSynchronizationContext.Send(d => node.CheckedState = checkState, null);
            FindErrorForm();
        }

        public static void TreeNodeCheck(UltraTree tree, UltraTreeNode node, CheckState checkState = CheckState.Checked)
        {
            TreeNodeClick(tree, node, false, checkState);
        }
    }
}

namespace Allabex.Core.Testing.Tools.Grid
{
    internal class __Placeholder { }
}

namespace Allabex.Core.Testing.Views.AutoGenerate
{
    internal class __Placeholder { }
}
