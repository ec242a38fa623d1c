/*
 * Walks the Settings menu of the main form one item at a time. Each entry is opened through a
 * MainFormTest command, and the form its wrapper reports as opened is closed before the next
 * command. A form that does not report opened is skipped, and the walk continues with the next
 * item. The last item answers Yes in a confirmation dialog, and a CloseOpenForms pass comes before
 * LogTool.End.
 */
using System.ComponentModel;
using Allabex.Core.Testing.Data.UI.Tools;
using Allabex.Core.Testing.Tools;
using Allabex.DWH2.Testing.WinViews;

namespace Allabex.DWH2.Testing.TestSuite
{
    /// <summary>
    /// Верификация главного меню
    /// </summary>
    [Description("Верификация главного меню")]
    public static class MainMenuTest
    {
        /// <summary>
        /// Проверка пунктов меню "Настройки".
        /// </summary>
        [Description("Настройки")]
        public static void SettingsVerification()
        {
            // Begin and End bracket the whole walk, and the closing pass at the end runs even when
            // the main form never opened.
            LogTool.UpdateTestName();
            LogTool.Begin("Проверка пункта \"Настройки\"", true);
            ProcessUtils.SendProcessInfo("Подготовка к верификации пунтка меню \"Настройки\".");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем пункт \"Настройки\".");
                mainForm.OpenSettings();
                // Each form is closed before the next menu command, so the next wrapper is built
                // while no earlier item's form is left open by this method.
                var newFormTest = new ObjSettingsViewTest();
                if (newFormTest.Opened)
                {
                    newFormTest.Close();
                }

                // The Options, user details and change-password items each have their own wrapper
                // type but follow the same open-check-close pattern.
                ProcessUtils.SendProcessInfo("Открываем пункт \"Параметры\".");
                mainForm.OpenOptions();
                var configurationEdit2Test = new FormConfigurationEdit2Test();
                if (configurationEdit2Test.Opened)
                {
                    configurationEdit2Test.Close();
                }
                ProcessUtils.SendProcessInfo("Открываем пункт \"Реквизиты пользователя\".");
                mainForm.OpenUserDetails();
                var documentEditViewTest = new DocumentEditViewTest();
                if (documentEditViewTest.Opened)
                {
                    documentEditViewTest.Close();
                }
                ProcessUtils.SendProcessInfo("Открываем пункт \"Изменение пароля\".");
                mainForm.OpenChangePassword();
                var changePasswordViewTest = new ChangePasswordViewTest();
                if (changePasswordViewTest.Opened)
                {
                    changePasswordViewTest.Close();
                }
                ProcessUtils.SendProcessInfo("Открываем пункт \"Пользователи\".");
                mainForm.OpenUsers();
                // Users, user groups and user creation templates all open in a view wrapped by
                // DocumentListViewTest. The variable is reused, but a new wrapper is built after
                // each command, so each Opened check refers to the item just opened.
                var documentListViewTest = new DocumentListViewTest();
                if (documentListViewTest.Opened)
                {
                    documentListViewTest.Close();
                }
                ProcessUtils.SendProcessInfo("Открываем пункт \"Группы пользователей\".");
                mainForm.OpenUsersGroup();
                documentListViewTest = new DocumentListViewTest();
                if (documentListViewTest.Opened)
                {
                    documentListViewTest.Close();
                }
                ProcessUtils.SendProcessInfo("Открываем пункт \"Шаблоны создания пользователей\".");
                mainForm.OpenUsersShablon();
                documentListViewTest = new DocumentListViewTest();
                if (documentListViewTest.Opened)
                {
                    documentListViewTest.Close();
                }
                ProcessUtils.SendProcessInfo("Открываем пункт \"АРМы...\".");
                mainForm.OpenArms();
                var armsViewTest = new ArmsViewTest();
                if (armsViewTest.Opened)
                {
                    armsViewTest.Close();
                }
                ProcessUtils.SendProcessInfo("Открываем пункт \"Сбросить состояния окон приложения\".");
                mainForm.OpenResetWindowStatus();
                // Resetting the window states asks for confirmation, and YesClick answers it only
                // when the dialog reports opened.
                var chooseFormTest = new ChooseFormTest();
                if (chooseFormTest.Opened)
                {
                    chooseFormTest.YesClick();
                }
            }
            // Runs whether or not the main form opened, and before the log section is closed.
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            LogTool.End();
        }
    }
}
