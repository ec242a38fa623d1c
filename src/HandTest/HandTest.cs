/*
 * Starts a user-triggered autotest run. It looks up the task by its link and loads that task's
 * parameters. When the task has a server with a name, that name becomes the server to use. It then
 * runs the listed test methods in order on a separate thread and closes the application when the
 * list is done.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Allabex.Core.Testing.Data.Autotest;
using Allabex.Core.Testing.Data.Autotest.Settings;
using Allabex.Core.Testing.Tools;

namespace Allabex.DWH2.Testing.HandTest
{
    /// <summary>
    ///     Тестирование осуществляемое пользователем
    /// </summary>
    public static class HandTest
    {
        /// <summary>
        ///     Запуск автотестов
        /// </summary>
        public static void Run(int taskLink)
        {
            using (var context = new AutotestContext())
            {
                var task = context.tasks.FirstOrDefault(t => t.link == taskLink);
                if (task != null)
                {
                    TestTaskParameters.Load(task.link);

                    if (task.server_link != null && !string.IsNullOrEmpty(task.server.name))
                    {
                        SystemParameters.ServerName = task.server.name;
                    }
                }
            }

            // Run returns right after Start, so the test calls happen on this thread. An exception
            // from any test method ends the loop, and later references and CloseApp are then not
            // reached.
            var thread = new Thread(() =>
            {
                for (int i = 0; i < TestTaskParameters.Instance.References.Count; i++)
                {
                    if (TestTaskParameters.Instance.References[i].Type != null)
                    {
                        // Each reference names a type in the executing assembly and one of its
                        // methods. The method is invoked with no target and no arguments, so it
                        // must be static and take no parameters. References with a null Type are
                        // skipped.
                        Assembly.GetExecutingAssembly().GetType(TestTaskParameters.Instance.References[i].Type).GetMethod(
                            TestTaskParameters.Instance.References[i].Method).Invoke(null, null);
                    }
                }
                TestingUtils.CloseApp();
            })
            {
                Name = "AutoTest"
            };
            thread.Start();
        }
    }
}
