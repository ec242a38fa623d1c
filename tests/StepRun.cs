using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Allabex.Core.Testing.Data.Autotest;
using Xunit;

namespace Allabex.DWH2.Testing.Tests
{
    /// <summary>
    /// Runs steps the way the host does, with a fresh store in a fresh working folder (paths such as D:\Export lie
    /// under it): the application's main window on a UI thread of its own, HandTest.Run once it is shown; returns
    /// when the application has closed.
    /// </summary>
    public abstract class StepRun : StoreFile
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "steps-" + Guid.NewGuid().ToString("N"));
        private readonly string _previousFolder = Environment.CurrentDirectory;

        protected StepRun()
        {
            Directory.CreateDirectory(_folder);
            Environment.CurrentDirectory = _folder;
        }

        public override void Dispose()
        {
            Environment.CurrentDirectory = _previousFolder;
            base.Dispose();
        }

        /// <summary>Runs a task of the "Type.Method" steps in this process and returns its link.</summary>
        protected static int Run(params string[] steps) { return Run(null, steps); }

        /// <summary>The same, with idle (when given) called on the application's UI thread whenever it is idle.</summary>
        protected static int Run(EventHandler idle, params string[] steps)
        {
            var link = Host.Program.CreateTask(steps.Select(s => "Allabex.DWH2.Testing.TestSuite." + s).ToArray());
            var ui = new Thread(() =>
            {
                if (idle != null) Application.Idle += idle;
                Host.Program.RunTask(link);
                if (idle != null) Application.Idle -= idle;
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(ui.Join(TimeSpan.FromMinutes(10)), "the application did not close");
            return link;
        }

        /// <summary>Runs the host example (./start) with the steps in another process and returns its exit code.</summary>
        protected int Start(params string[] steps)
        {
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "start")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            var start = new ProcessStartInfo("bash", "\"" + Path.Combine(root, "start") + "\" " + string.Join(" ", steps.Select(s => "Allabex.DWH2.Testing.TestSuite." + s)))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            start.EnvironmentVariables["AUTOTEST_STORE"] = StorePath;
            using (var host = Process.Start(start))
            {
                host.StandardOutput.ReadToEnd();
                Assert.True(host.WaitForExit(600000), "the host did not end");
                return host.ExitCode;
            }
        }

        /// <summary>The task's log, in order.</summary>
        protected static List<log> Log(int link)
        {
            using (var context = new AutotestContext())
                return context.logs.Where(l => l.task_link == link).OrderBy(l => l.link).ToList();
        }

        /// <summary>The messages of the task's log entries of one kind.</summary>
        protected static List<string> Messages(int link, string messageType)
        {
            return Log(link).Where(l => l.message_type == messageType).Select(l => l.message).ToList();
        }
    }
}
