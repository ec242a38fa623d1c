// Stand-in for the autotest host: `Host STEP...` runs a task of those steps in the application stand-in and prints
// its log; `Host --stats TASK [PRODUCT]` opens the result viewer.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Allabex.Core.Multithreading.SynchronizationContexts;
using Allabex.Core.Testing.Data;
using Allabex.Core.Testing.Data.Autotest;
using Allabex.Core.Testing.Data.Autotest.Settings;
using Allabex.Core.Testing.Data.UI.Editors;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.WinViews.UI;
using Allabex.DWH2.Testing;

namespace Host
{
    internal static partial class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            if (args.Length > 0 && args[0] == "--stats")
            {
                int exitCode = 2;
                Stats(args, ref exitCode);
                return exitCode;
            }
            if (args.Length == 0 || args.Any(step => step.LastIndexOf('.') < 1))
            {
                Console.Error.WriteLine("usage: Host Full.Type.Name.Method...  |  Host --stats TASK [PRODUCT]");
                return 2;
            }
            int link = CreateTask(args);
            // A step's exception ends the AutoTest thread, and with it the process once this handler returns.
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                Finish(link, e.ExceptionObject as Exception);
                Environment.Exit(1);
            };
            // As in the application: an error in a UI event goes to its error box (which the steps' FindErrorForm logs).
            Application.ThreadException += (s, e) => ExceptionMessageBoxForm2.ShowError(null, e.Exception.ToString());
            RunTask(link);
            Finish(link, null);
            Environment.Exit(0); // a step still running (the window closed by hand) must not keep the process alive
            return 0;
        }

        /// <summary>Starts the application, runs the task through HandTest.Run once it is shown, returns when it closes.</summary>
        internal static void RunTask(int link)
        {
            var mainForm = new MainForm();
            mainForm.Shown += (s, e) =>
            {
                MainThreadSynchronizationContext.Context = new FormContext(mainForm);
                SystemParameters.TaskLink = link;
                Allabex.DWH2.Testing.HandTest.HandTest.Run(link);
            };
            Application.Run(mainForm);
        }

        /// <summary>
        /// The UI thread's context, marshalled through the main window. Mono's WindowsFormsSynchronizationContext
        /// marshals through a control made on the first UI thread of the process, so a second run in one process
        /// (the tests) would wait for ever.
        /// </summary>
        private class FormContext : System.Threading.SynchronizationContext
        {
            private readonly Control _control;

            public FormContext(Control control) { _control = control; }

            public override void Send(System.Threading.SendOrPostCallback d, object state) { _control.Invoke(d, state); }
        }

        /// <summary>A new desktop task (pack_link set) whose References are the steps; returns its link.</summary>
        internal static int CreateTask(string[] steps)
        {
            using (var context = new AutotestContext())
            {
                var task = new task
                {
                    status = TestTaskStatus.Run.ToString(), date_execute = DateTime.Now, product_link = 1, pack_link = 1,
                    parameters = Parameters(steps)
                };
                context.tasks.Add(task);
                context.SaveChanges();
                return task.link;
            }
        }

        /// <summary>The XML of TestTaskParameters whose References are the "Type.Method" steps.</summary>
        internal static string Parameters(params string[] steps)
        {
            var parameters = new TestTaskParameters
            {
                References = steps.Select(step => new CombinedType
                {
                    Type = step.Substring(0, step.LastIndexOf('.')), Method = step.Substring(step.LastIndexOf('.') + 1)
                }).ToList()
            };
            var xml = new StringWriter();
            new XmlSerializer(typeof(TestTaskParameters)).Serialize(xml, parameters);
            return xml.ToString();
        }

        /// <summary>Marks the task (Pass, or Fail with the error logged) and prints its log.</summary>
        private static void Finish(int link, Exception error)
        {
            using (var context = new AutotestContext())
            {
                var task = context.tasks.First(t => t.link == link);
                task.status = (error == null ? TestTaskStatus.Pass : TestTaskStatus.Fail).ToString();
                task.date_finished = DateTime.Now;
                if (error != null)
                    context.logs.Add(new log
                    {
                        task_link = link, message_type = MessageType.Error.ToString(), date_when = DateTime.Now,
                        message = (error.InnerException ?? error).ToString()
                    });
                context.SaveChanges();
                Console.WriteLine("Task {0}: {1}", link, task.status);
                foreach (var l in context.logs.Where(l => l.task_link == link))
                    Console.WriteLine(string.Join(" ", new[]
                    {
                        l.date_when.ToString("HH:mm:ss"), l.message_type, l.message,
                        l.message_type == MessageType.BeginRegime.ToString() ? "[" + l.form_regime + "]" : null,
                        l.memory == null ? null : l.memory + " MB"
                    }.Where(part => !string.IsNullOrEmpty(part))));
            }
        }

        // ---------------------------------------------------------------------------------------------------------
        // `Host --stats TASK [PRODUCT]`: the result viewer (Statistics.DrawLines / Statistics.All). Implemented in its
        // own file of this partial class; sets exitCode (left at 2 while it is not there).
        // ---------------------------------------------------------------------------------------------------------
        static partial void Stats(string[] args, ref int exitCode);
    }
}
