/*
 * Tests HandTest.Run against a store of tasks and servers. The main-thread synchronization context
 * is replaced with one whose Send only signals an event, so each run can be awaited until its
 * thread asks for the UI thread, and nothing queued there executes. The constructor installs that
 * context and sets a known server name, and Dispose removes the context before the base cleanup.
 * Each test seeds tasks, calls Run and checks which of the server name, the loaded task parameters
 * and the store file changed.
 */
using System.IO;
using System.Threading;
using Allabex.Core.Multithreading.SynchronizationContexts;
using Allabex.Core.Testing.Data.Autotest;
using Allabex.Core.Testing.Data.Autotest.Settings;
using Xunit;

namespace Allabex.DWH2.Testing.Tests
{
    /// <summary>
    /// HandTest.Run over a store of its own. The tasks have no steps, so the AutoTest thread goes straight to
    /// CloseApp, whose UI-thread call a held context takes instead of running (Application.Exit never runs here).
    /// </summary>
    public class HandTestTests : StoreFile
    {
        /// <summary>
        /// Send never invokes the callback, it only sets Sent, so the waiting test wakes once per
        /// Send and the requested UI work is dropped.
        /// </summary>
        private sealed class HeldContext : SynchronizationContext
        {
            /// <summary>
            /// An AutoResetEvent resets after releasing one waiter, so each Run waits for its own
            /// Send and not for a signal left over from an earlier run in the same test.
            /// </summary>
            public readonly AutoResetEvent Sent = new AutoResetEvent(false);
            public override void Send(SendOrPostCallback d, object state) { Sent.Set(); }
        }

        private readonly HeldContext _ui = new HeldContext();

        public HandTestTests()
        {
            // Installed before any Run so the AutoTest thread's UI call reaches the held context;
            // "before" is the value every assertion on ServerName compares against.
            MainThreadSynchronizationContext.Context = _ui;
            SystemParameters.ServerName = "before";
        }

        public override void Dispose()
        {
            // Cleared before the base cleanup so the held context does not stay installed after
            // this test.
            MainThreadSynchronizationContext.Context = null;
            base.Dispose();
        }

        /// <summary>Runs the task and waits until its thread has reached CloseApp.</summary>
        private void Run(int taskLink)
        {
            HandTest.HandTest.Run(taskLink);
            // WaitOne returns false after ten seconds, which fails the test with the message
            // instead of hanging.
            Assert.True(_ui.Sent.WaitOne(10000), "the AutoTest thread did not reach CloseApp");
        }

        [Fact]
        public void Run_MissingTaskKeepsServerParametersAndStore()
        {
            using (var c = new AutotestContext())
            {
                c.tasks.Add(new task { link = 1, parameters = Host.Program.Parameters() });
                c.SaveChanges();
            }
            // The loaded instance is kept so Assert.Same can show that running a missing task
            // leaves TestTaskParameters.Instance as this very object.
            var loaded = TestTaskParameters.Load(1);
            var store = File.ReadAllText(StorePath);

            // Only the task with link 1 was saved, so link 2 names no task.
            Run(2);

            Assert.Same(loaded, TestTaskParameters.Instance);
            Assert.Equal("before", SystemParameters.ServerName);
            Assert.Equal(store, File.ReadAllText(StorePath));
        }

        [Fact]
        public void Run_TakesTheServerNameOnlyWhenTheTaskHasANamedServer()
        {
            using (var c = new AutotestContext())
            {
                c.servers.Add(new server { link = 1, name = "srv-db" });
                c.servers.Add(new server { link = 2, name = "" });
                c.tasks.Add(new task { link = 1, server_link = 1, parameters = Host.Program.Parameters() });
                c.tasks.Add(new task { link = 2, server_link = 2, parameters = Host.Program.Parameters() });
                c.tasks.Add(new task { link = 3, parameters = Host.Program.Parameters() });
                c.SaveChanges();
            }

            // Task 2's server has an empty name and task 3 has no server, so both leave "before";
            // only task 1, whose server is named, changes it.
            Run(2);
            Assert.Equal("before", SystemParameters.ServerName);
            Run(3);
            Assert.Equal("before", SystemParameters.ServerName);
            Run(1);
            Assert.Equal("srv-db", SystemParameters.ServerName);
        }
    }
}
