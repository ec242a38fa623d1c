/*
 * Runs UI scenarios against the EOD template list in the desktop client. Every public method is
 * self-contained and follows the same shape: open a log section, confirm the main form through
 * MainFormTest, open the template list through OpenEod, act on it, close what it opened, and then
 * run a shared cleanup. Each nested step runs only when the previous screen wrapper reports
 * Opened, so a missing form shortens the run but does not stop it. Between methods, the only
 * shared state is the static TestingForms collection and the log section, and both are reset at
 * the end of every method.
 */
using System.ComponentModel;
using Allabex.Core.Testing.Data.UI.Tools;
using Allabex.Core.Testing.Tools;
using Allabex.DWH2.Testing.WinViews;

namespace Allabex.DWH2.Testing.TestSuite
{
    /// <summary>
    /// Верификация работы с ЭОД
    /// </summary>
    [Description("Верификация ЭОД")]
    public static class EodTest
    {
        private const string OutputPath = @"D:\Export";

        /// <summary>
        /// Проверка создания шаблона ЭОД.
        /// </summary>
        [Description("Проверка создания шаблона ЭОД")]
        public static void CreateEodVerification()
        {
            // LogTool.Begin here is paired with the LogTool.End call at the end of the method, so
            // any new exit path added to this method must still reach End.
            LogTool.UpdateTestName();
            LogTool.Begin("Верификация процедуры создания шаблона ЭОД.", true);
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры создания шаблона ЭОД.");
            // Each wrapper is built just after the command that should show its form, and its
            // Opened flag gates the nested block. When Opened is false, the scenario skips ahead
            // to the shared cleanup at the bottom instead of failing.
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Шаблоны ЭОД\".");
                mainForm.OpenEod();
                // Built only after OpenEod has been issued, so its Opened flag refers to the list
                // that this menu command should bring up.
                var eodTemplatesListView = new EODTemplatesListViewTest();
                if (eodTemplatesListView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Шаблоны ЭОД\" открыт.");
                    ProcessUtils.SendProcessInfo("Открываем форму редактирования \"ЭОД: Новый шаблон\".");
                    // Create opens the new-template editor. The scenario only checks that the
                    // editor opens and then closes it, so nothing is filled in or saved.
                    eodTemplatesListView.Create();
                    var eodTemplateView = new EodTemplateViewTest();
                    if (eodTemplateView.Opened)
                    {
                        ProcessUtils.SendProcessInfo("Форма редактирования \"ЭОД: Новый шаблон\" открыта.");
                        ProcessUtils.SendProcessInfo("Закрываем форму \"ЭОД: Новый шаблон\".");
                        // The waits on both sides of Close let the UI settle. The list itself is
                        // closed whether or not the editor reported opened.
                        TestingUtils.WaitLong();
                        eodTemplateView.Close();
                        TestingUtils.WaitLong();
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Шаблоны ЭОД\".");
                    TestingUtils.WaitLong();
                    eodTemplatesListView.Close();
                    TestingUtils.WaitLong();
                    ProcessUtils.SendProcessInfo("Список \"Шаблоны ЭОД\" закрыт.");
                }
            }
            // The cleanup runs on every path, including when the main form never opened.
            // CloseOpenForms comes first and TestingForms.Clear second, so the shared collection
            // is emptied only after the closing pass.
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            TestingUtils.WaitLong();
            Allabex.Core.Testing.Data.UI.Tools.Properties.TestingForms.Clear();
            LogTool.End();
        }

        /// <summary>
        /// Проверка редактирования шаблона ЭОД.
        /// </summary>
        [Description("Проверка редактирования шаблона ЭОД")]
        public static void EditEodVerification()
        {
            LogTool.UpdateTestName();
            LogTool.Begin("Верификация процедуры редактирования шаблона ЭОД.", true);
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры редактирования шаблона ЭОД.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Шаблоны ЭОД\".");
                mainForm.OpenEod();
                var eodTemplatesListView = new EODTemplatesListViewTest();
                if (eodTemplatesListView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Шаблоны ЭОД\" открыт.");
                    // SelectRandomTemplate picks one row. A false result is reported as an empty
                    // list, the Edit branch is skipped, and the list is still closed below.
                    if (eodTemplatesListView.SelectRandomTemplate())
                    {
                        ProcessUtils.SendProcessInfo("Открываем форму редактирования шаблона ЭОД.");
                        // Edit acts on the row just chosen, so it has to follow a successful
                        // SelectRandomTemplate. The template that gets opened can differ from run
                        // to run.
                        eodTemplatesListView.Edit();
                        var eodTemplateView = new EodTemplateViewTest();
                        if (eodTemplateView.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Форма редактирования шаблона ЭОД открыта.");
                            ProcessUtils.SendProcessInfo("Закрываем форму редактирования шаблона ЭОД.");
                            TestingUtils.WaitLong();
                            eodTemplateView.Close();
                            TestingUtils.WaitLong();
                            // The editor is closed without any change, so the edit scenario proves
                            // only that the form opens and closes.
                            ProcessUtils.SendProcessInfo("Форма редактирования шаблона ЭОД закрыта.");
                        }
                    }
                    else
                    {
                        // The empty-list case is logged as information only; the scenario still
                        // ends normally.
                        ProcessUtils.SendProcessInfo("Список \"Шаблоны ЭОД\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Шаблоны ЭОД\".");
                    TestingUtils.WaitLong();
                    eodTemplatesListView.Close();
                    TestingUtils.WaitLong();
                    ProcessUtils.SendProcessInfo("Список \"Шаблоны ЭОД\" закрыт.");
                }
            }
            // Unlike CreateEodVerification, this method waits once more before the cleanup pass.
            TestingUtils.WaitLong();
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            TestingUtils.WaitLong();
            Allabex.Core.Testing.Data.UI.Tools.Properties.TestingForms.Clear();
            LogTool.End();
        }

        /// <summary>
        /// Проверка клонирования шаблона ЭОД.
        /// </summary>
        [Description("Проверка клонирования шаблона ЭОД")]
        public static void CloneEodVerification()
        {
            LogTool.UpdateTestName();
            LogTool.Begin("Верификация процедуры клонирования шаблона ЭОД.", true);
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры клонирования шаблона ЭОД.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Шаблоны ЭОД\".");
                mainForm.OpenEod();
                var eodTemplatesListView = new EODTemplatesListViewTest();
                if (eodTemplatesListView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Шаблоны ЭОД\" открыт.");
                    // Cloning needs a selected row, so with no template to pick, the clone step is
                    // skipped entirely.
                    if (eodTemplatesListView.SelectRandomTemplate())
                    {
                        ProcessUtils.SendProcessInfo("Запускаем процедуру клонирования шаблона ЭОД.");
                        // Clone is followed by a wait so that a confirmation dialog has time to
                        // appear before ChooseFormTest checks for it.
                        eodTemplatesListView.Clone();
                        TestingUtils.WaitLong();
                        var chooseFormTest = new ChooseFormTest();
                        // If no dialog reports opened, nothing is confirmed and the flow goes
                        // straight on to closing the list.
                        if (chooseFormTest.Opened)
                        {
                            chooseFormTest.YesClick();
                        }
                        // The wait after the answer gives the list time to react before it is
                        // closed.
                        TestingUtils.WaitLong();
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Шаблоны ЭОД\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Шаблоны ЭОД\".");
                    TestingUtils.WaitLong();
                    eodTemplatesListView.Close();
                    TestingUtils.WaitLong();
                    ProcessUtils.SendProcessInfo("Список \"Шаблоны ЭОД\" закрыт.");
                }
            }
            TestingUtils.WaitLong();
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            TestingUtils.WaitLong();
            Allabex.Core.Testing.Data.UI.Tools.Properties.TestingForms.Clear();
            LogTool.End();
        }

        /// <summary>
        /// Проверка удаления шаблона ЭОД.
        /// </summary>
        [Description("Проверка удаления шаблона ЭОД")]
        public static void DeleteEodVerification()
        {
            LogTool.UpdateTestName();
            LogTool.Begin("Верификация процедуры удаления шаблона ЭОД.", true);
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры удаления шаблона ЭОД.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Шаблоны ЭОД\".");
                mainForm.OpenEod();
                var eodTemplatesListView = new EODTemplatesListViewTest();
                if (eodTemplatesListView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Шаблоны ЭОД\" открыт.");
                    if (eodTemplatesListView.SelectRandomTemplate())
                    {
                        ProcessUtils.SendProcessInfo("Запускаем процедуру удаления шаблона ЭОД.");
                        // Delete acts on the row chosen at random above, and it uses the same
                        // wait, dialog check and YesClick sequence as cloning.
                        eodTemplatesListView.Delete();
                        TestingUtils.WaitLong();
                        var chooseFormTest = new ChooseFormTest();
                        if (chooseFormTest.Opened)
                        {
                            chooseFormTest.YesClick();
                        }
                        // As in cloning, the result of the deletion is not checked; the list is
                        // closed after the wait.
                        TestingUtils.WaitLong();

                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Шаблоны ЭОД\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Шаблоны ЭОД\".");
                    TestingUtils.WaitLong();
                    eodTemplatesListView.Close();
                    TestingUtils.WaitLong();
                    ProcessUtils.SendProcessInfo("Список \"Шаблоны ЭОД\" закрыт.");
                }
            }
            TestingUtils.WaitLong();
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            TestingUtils.WaitLong();
            Allabex.Core.Testing.Data.UI.Tools.Properties.TestingForms.Clear();
            LogTool.End();
        }

        /// <summary>
        /// Проверка выполнения шаблона ЭОД.
        /// </summary>
        [Description("Проверка выполнения шаблона ЭОД")]
        public static void RunEodVerification()
        {
            LogTool.UpdateTestName();
            LogTool.Begin("Верификация процедуры выполнения шаблона ЭОД.", true);
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры выполнения шаблона ЭОД.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Шаблоны ЭОД\".");
                mainForm.OpenEod();
                var eodTemplatesListView = new EODTemplatesListViewTest();
                if (eodTemplatesListView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Шаблоны ЭОД\" открыт.");
                    if (eodTemplatesListView.SelectRandomTemplate())
                    {
                        ProcessUtils.SendProcessInfo("Запускаем процедуру выполнения шаблона ЭОД.");
                        // Run is expected to bring up a log view. This method has no WaitLong
                        // calls, so the EODLogViewTest wrapper is built immediately after Run
                        // returns.
                        eodTemplatesListView.Run();
                        var eodLogViewTest = new EODLogViewTest();
                        if (eodLogViewTest.Opened)
                        {
                            // Only the log view is closed; its contents are not inspected.
                            eodLogViewTest.Close();
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Шаблоны ЭОД\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Шаблоны ЭОД\".");
                    // The list is closed right after the log view, with no wait in between.
                    eodTemplatesListView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Шаблоны ЭОД\" закрыт.");
                }
            }
            // Same cleanup order as the other scenarios (CloseOpenForms, then TestingForms.Clear,
            // then End), but with no waits.
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            Allabex.Core.Testing.Data.UI.Tools.Properties.TestingForms.Clear();
            LogTool.End();
        }

        /// <summary>
        /// Проверка просмотра списка логов шаблона ЭОД.
        /// </summary>
        [Description("Проверка просмотра списка логов шаблона ЭОД")]
        public static void LogEodVerification()
        {
            LogTool.UpdateTestName();
            LogTool.Begin("Верификация процедуры просмотра списка логов шаблона ЭОД.", true);
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры просмотра списка логов шаблона ЭОД.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Шаблоны ЭОД\".");
                mainForm.OpenEod();
                var eodTemplatesListView = new EODTemplatesListViewTest();
                if (eodTemplatesListView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Шаблоны ЭОД\" открыт.");
                    if (eodTemplatesListView.SelectRandomTemplate())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список логов шаблона ЭОД.");
                        // Opens the same kind of log view as RunEodVerification, but reaches it
                        // through LogView on the selected template without calling Run.
                        eodTemplatesListView.LogView();
                        var eodLogViewTest = new EODLogViewTest();
                        if (eodLogViewTest.Opened)
                        {
                            eodLogViewTest.Close();
                        }
                    }
                    else
                    {
                        // With no template selected, LogView is never called and no log view is
                        // looked for.
                        ProcessUtils.SendProcessInfo("Список \"Шаблоны ЭОД\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Шаблоны ЭОД\".");
                    eodTemplatesListView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Шаблоны ЭОД\" закрыт.");
                }
            }
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            Allabex.Core.Testing.Data.UI.Tools.Properties.TestingForms.Clear();
            LogTool.End();
        }

        /// <summary>
        /// Проверка обновления шаблона ЭОД.
        /// </summary>
        [Description("Проверка обновления шаблонов ЭОД")]
        public static void RefreshEodVerification()
        {
            LogTool.UpdateTestName();
            LogTool.Begin("Верификация процедуры обновления шаблона ЭОД.", true);
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры обновления шаблона ЭОД.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Шаблоны ЭОД\".");
                mainForm.OpenEod();
                var eodTemplatesListView = new EODTemplatesListViewTest();
                if (eodTemplatesListView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Шаблоны ЭОД\" открыт.");
                    ProcessUtils.SendProcessInfo("Запускаем процедуру обновления.");
                    // Refresh needs no selected row, so unlike the edit, clone, delete, run and
                    // log scenarios, this one proceeds the same way on an empty list.
                    eodTemplatesListView.Refresh();
                    // WaitUnFog sits between Refresh and Close, so Close is issued only after that
                    // wait returns.
                    eodTemplatesListView.WaitUnFog();
                    ProcessUtils.SendProcessInfo("Закрываем список \"Шаблоны ЭОД\".");
                    eodTemplatesListView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Шаблоны ЭОД\" закрыт.");
                }
            }
            // No WaitLong calls appear anywhere in this method; the cleanup follows directly after
            // the list is closed.
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            Allabex.Core.Testing.Data.UI.Tools.Properties.TestingForms.Clear();
            LogTool.End();
        }
    }
}
