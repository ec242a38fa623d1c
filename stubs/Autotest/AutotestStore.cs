// Stand-in for the autotest framework's store (tasks, logs, errors, servers; task parameters; log list): one XML file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Allabex.Core.Testing.Data.Autotest;

namespace Allabex.Core.Testing.Data
{
    public enum MessageType { Info, Error, BeginRegime, EndRegime, Memory }

    public enum TestTaskStatus { Run, Pass, Fail }
}

namespace Allabex.Core.Testing.Data.Autotest
{
    /// <summary>A stored row; link 0 = new, numbered by SaveChanges.</summary>
    public abstract class row { public int link { get; set; } }

    public class task : row
    {
        public string status { get; set; }
        public DateTime? date_execute { get; set; }
        public DateTime? date_finished { get; set; }
        public int? product_link { get; set; }
        public int? pack_link { get; set; }
        public int? server_link { get; set; }
        /// <summary>The XML of the task's TestTaskParameters.</summary>
        public string parameters { get; set; }
        [XmlIgnore] public server server { get; set; }
    }

    public class log : row
    {
        public int? task_link { get; set; }
        public string message_type { get; set; }
        public string message { get; set; }
        public string form_regime { get; set; }
        public bool? new_regime { get; set; }
        public DateTime date_when { get; set; }
        public double? memory { get; set; }
    }

    public class error : row
    {
        public int? task_link { get; set; }
        public string message { get; set; }
        public DateTime date_when { get; set; }
    }

    public class server : row { public string name { get; set; } }

    [XmlRoot("autotest")]
    public class AutotestData
    {
        public List<task> tasks = new List<task>();
        public List<log> logs = new List<log>();
        public List<error> errors = new List<error>();
        public List<server> servers = new List<server>();
    }

    /// <summary>
    /// The store: reads the file ($AUTOTEST_STORE, default autotest.xml in the working folder) when made and writes
    /// it back on SaveChanges. One context at a time in the process: a second one (on another thread) waits until
    /// the first is disposed, so read-change-write never loses another's change.
    /// </summary>
    public class AutotestContext : IDisposable
    {
        private static readonly object Gate = new object();
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(AutotestData));
        private readonly AutotestData _data = new AutotestData();
        private bool _open;

        public AutotestContext()
        {
            Monitor.Enter(Gate);
            _open = true;
            try
            {
                if (File.Exists(FileName))
                    using (var reader = File.OpenRead(FileName))
                        _data = (AutotestData)Serializer.Deserialize(reader);
            }
            catch { Dispose(); throw; }
            foreach (var t in tasks) t.server = servers.FirstOrDefault(s => s.link == t.server_link);
        }

        public static string FileName { get { return Environment.GetEnvironmentVariable("AUTOTEST_STORE") ?? "autotest.xml"; } }

        public List<task> tasks { get { return _data.tasks; } }
        public List<log> logs { get { return _data.logs; } }
        public List<error> errors { get { return _data.errors; } }
        public List<server> servers { get { return _data.servers; } }

        public void SaveChanges()
        {
            Number(tasks); Number(logs); Number(errors); Number(servers);
            var temp = FileName + ".tmp";
            using (var writer = File.Create(temp))
                Serializer.Serialize(writer, _data);
            if (File.Exists(FileName)) File.Replace(temp, FileName, null); else File.Move(temp, FileName);
        }

        private static void Number<T>(List<T> rows) where T : row
        {
            var next = rows.Count == 0 ? 1 : rows.Max(r => r.link) + 1;
            foreach (var r in rows.Where(r => r.link == 0)) r.link = next++;
        }

        public void Dispose()
        {
            if (!_open) return;
            _open = false;
            Monitor.Exit(Gate);
        }
    }
}

namespace Allabex.Core.Testing.Data.Autotest.Settings
{
    /// <summary>A task's parameters, kept in the store as the XML of T.</summary>
    public abstract class AbstractTestTaskParameters<T> where T : class, new()
    {
        private static T _instance = new T();

        public static T Instance { get { return _instance; } }

        /// <summary>Reads the parameters of the task into Instance (left as it is when the task has none).</summary>
        public static T Load(int taskLink)
        {
            using (var context = new AutotestContext())
            {
                var task = context.tasks.FirstOrDefault(t => t.link == taskLink);
                if (task != null && !string.IsNullOrEmpty(task.parameters))
                    _instance = (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(task.parameters));
            }
            return _instance;
        }
    }

    public static class SystemParameters
    {
        public static string ServerName { get; set; }

        /// <summary>The task being run (set by the host before HandTest.Run).</summary>
        public static int TaskLink { get; set; }
    }
}

namespace Allabex.Core.Testing.Data.UI.Editors
{
    public class CombinedType
    {
        public string Type { get; set; }
        public string Method { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class TestPropertyEditorAttribute : Attribute
    {
        public TestPropertyEditorAttribute(string editorName) { }
    }
}

namespace Allabex.Core.Testing.Data.UI.Helpers
{
    public class LogItem
    {
        public int TaskLink { get; set; }
        public bool? NewRegime { get; set; }
        public string MessageType { get; set; }
        public string FormRegime { get; set; }
        public DateTime DateWhen { get; set; }
        public double? Memory { get; set; }
        public double? Gdi { get; set; }
        public double? UserObjects { get; set; }
    }

    public static class LogHelper
    {
        /// <summary>The task's log. Gdi and UserObjects don't exist on this system: null.</summary>
        public static List<LogItem> GetLogList(int taskLink)
        {
            using (var context = new AutotestContext())
                return context.logs.Where(l => l.task_link == taskLink).Select(l => new LogItem
                {
                    TaskLink = taskLink, NewRegime = l.new_regime, MessageType = l.message_type,
                    FormRegime = l.form_regime, DateWhen = l.date_when, Memory = l.memory
                }).ToList();
        }
    }
}
