// Stand-in for the autotest framework's log tools (LogTool, ProcessUtils) and its registry of the forms under test.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Allabex.Core.Testing.Data;
using Allabex.Core.Testing.Data.Autotest;
using Allabex.Core.Testing.Data.Autotest.Settings;

namespace Allabex.Core.Testing.Data.UI.Tools
{
    /// <summary>Named by a using alias only.</summary>
    public class Task { }

    public static class LogTool
    {
        private static string _step;

        /// <summary>Logs the name of the running step.</summary>
        public static void UpdateTestName()
        {
            Write(MessageType.Info, "Тест " + Step());
        }

        /// <summary>Logs the start of a regime (form_regime = the running step) and a memory sample.</summary>
        public static void Begin(string text, bool newRegime = false, int value = -1)
        {
            Write(MessageType.BeginRegime, text, newRegime, true);
        }

        public static void End(string text = null)
        {
            Write(MessageType.EndRegime, text, null, true);
        }

        /// <summary>Appends a log of the current task (SystemParameters.TaskLink), with a memory sample if asked.</summary>
        internal static void Write(MessageType type, string text, bool? newRegime = null, bool sample = false)
        {
            var entries = new List<log> { new log { message_type = type.ToString(), message = text, new_regime = newRegime } };
            if (sample)
                entries.Add(new log { message_type = MessageType.Memory.ToString(), memory = Math.Round(Process.GetCurrentProcess().WorkingSet64 / 1048576.0, 1) });
            var step = Step();
            using (var context = new AutotestContext())
            {
                foreach (var entry in entries)
                {
                    entry.task_link = SystemParameters.TaskLink;
                    entry.form_regime = step;
                    entry.date_when = DateTime.Now;
                    context.logs.Add(entry);
                }
                context.SaveChanges();
            }
        }

        /// <summary>
        /// The running step as "Full.Type.Name.Method": the nearest caller outside the framework, the host, the
        /// system and the plug-in's helpers (TestingUtils, the WinViews page objects); else the last step found.
        /// </summary>
        internal static string Step()
        {
            foreach (var frame in new StackTrace().GetFrames())
            {
                var method = frame.GetMethod();
                var type = method == null ? null : method.DeclaringType;
                if (type == null || type.Assembly == typeof(LogTool).Assembly || type.Assembly == typeof(object).Assembly
                    || type.Assembly == Assembly.GetEntryAssembly())
                    continue;
                var name = method.Name;
                for (; type.DeclaringType != null && type.Name.StartsWith("<"); type = type.DeclaringType)
                    if (type.Name.Contains(">d__")) name = type.Name;
                if (type.Namespace == null || type.Namespace.StartsWith("System") || type.Namespace == "Allabex.DWH2.Testing.WinViews"
                    || type.Namespace == "Allabex.DWH2.Testing" && type.Name.EndsWith("TestingUtils"))
                    continue;
                if (name.StartsWith("<")) name = name.Substring(1, name.IndexOf('>') - 1);
                return _step = type.FullName + "." + name;
            }
            return _step;
        }
    }
}

namespace Allabex.Core.Testing.Tools
{
    public static class ProcessUtils
    {
        /// <summary>Logs an Info line of the current task and echoes it to stdout.</summary>
        public static void SendProcessInfo(string text)
        {
            Console.WriteLine(text);
            Data.UI.Tools.LogTool.Write(MessageType.Info, text);
        }
    }
}

namespace Allabex.Core.Testing.Data.UI.Tools.Properties
{
    public class StructForm
    {
        public StructForm(IntPtr handle, Type type) { Handle = handle; }

        public IntPtr Handle { get; }
    }

    /// <summary>The forms the steps have registered as being under test.</summary>
    public static class TestingForms
    {
        private static readonly List<StructForm> Forms = new List<StructForm>();

        public static void Add(StructForm form) { lock (Forms) Forms.Add(form); }

        public static void Clear() { lock (Forms) Forms.Clear(); }

        public static bool Any(Func<StructForm, bool> predicate) { lock (Forms) return Forms.Any(predicate); }
    }
}
