/*
 * Drives the application's main window from a test thread. Opened must be read first: it polls for
 * the main window, a choice dialog or an error dialog, and stores the form only when it is the
 * main window. Close and every Open method then act on that stored form. Each Open method clicks
 * one toolbar tool named by a path constant. Click turns the lookup and the click into a true or
 * false result and wraps any exception with the tool path and the form type.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.WinViews.UI;

#endregion

namespace Allabex.DWH2.Testing.WinViews
{
    /// <summary>
    ///     Представление управления меню панели инструментов
    /// </summary>
    public class MainFormTest
    {
        #region Константы

        /// <summary>
        /// Each tool path is a menu caption and an item caption joined by a vertical bar, as passed
        /// to TestingUtils.Find for this form.
        /// </summary>
        private const string TOOLBUTTONGLOBALINDICATORS = "Обработка|Глобальные показатели";

        private const string TOOLBUTTONDICTIONARIES = "Обработка|Макеты справочников";
        private const string TOOLBUTTONDOCUMENTS = "Обработка|Макеты источников данных";
        private const string TOOLBUTTONREPORTS = "Обработка|Отчеты RDL";
        private const string TOOLBUTTONEOD = "Обработка|ЭОД";

        private const string TOOLBUTTONSETTINGS = "Настройки|Настройки";
        private const string TOOLBUTTONOPTIONS = "Настройки|Параметры";
        private const string TOOLBUTTONUSERDETAILS = "Настройки|Реквизиты пользователя";
        private const string TOOLBUTTONUCHANGEPASSWORD = "Настройки|Изменение пароля";
        private const string TOOLBUTTONUSERS = "Настройки|Пользователи";
        private const string TOOLBUTTONUSERSGROUP = "Настройки|Группы пользователей";
        private const string TOOLBUTTONUSERSSHABLON = "Настройки|Шаблоны создания пользователей";
        private const string TOOLBUTTONARMS = "Настройки|АРМы...";
        private const string TOOLBUTTONRESTSWINDOWSTATUS = "Настройки|Сбросить состояния окон приложения";
        private const string TOOLBUTTONWORKAUTO = "Настройки|Работать в автономном режиме";

        #endregion

        #region Поля

        /// <summary>
        ///     Класс формы
        /// </summary>
        private MainForm _form;

        #endregion

        /// <summary>
        ///     Открыта ли форма?
        /// </summary>
        public bool Opened
        {
            get
            {
                Form form;
                // i counts retries. Starting from 3, the loop asks for open forms at most four
                // times, because i-- is tested at 3, 2, 1 and 0 after each empty result. It stops
                // as soon as any of the three form types is found. There is no pause between
                // tries.
                var i = 3;
                do
                {
                    form = TestingUtils.GetOpenForms(new List<Type>
                    {
                        typeof (MainForm),
                        typeof (ChooseForm),
                        typeof (ExceptionMessageBoxForm2),
                       
                    });
                } while (form == null && i-- > 0);

                // A choice dialog is closed and the property returns false. _form keeps whatever
                // value it had before.
                if (form is ChooseForm)
                {
                    TestingUtils.SynchronizeClose(form);
                    return false;
                }

                // An error dialog is handed to FindErrorForm and the property returns false.
                if (form is ExceptionMessageBoxForm2)
                {
                    TestingUtils.FindErrorForm();
                    return false;
                }

                // Only this branch sets _form, and Close and Click depend on it, so they need an
                // earlier true result from Opened. The form's Handle is read inside Synchronize
                // when it is recorded in TestingForms.
                if (form is MainForm)
                {
                    _form = form as MainForm;
                    TestingUtils.Synchronize(delegate {
                        TestingForms.Add(new StructForm(_form.Handle, _form.GetType()));
                    });
                    return true;
                }

                // Also reached when no form appeared after all four tries.
                return false;
            }
        }

        /// <summary>
        ///     Закрыть форму
        /// </summary>
        public void Close()
        {
            // Closes the main window stored by the last successful Opened.
            TestingUtils.SynchronizeClose(_form);
        }

        /// <summary>
        ///     Клик по кнопке контрола
        /// </summary>
        private bool Click(string toolName)
        {
            // Returns true only when the tool path is found and Clicking reports success. A
            // missing tool gives false without an exception.
            try
            {
                var tool = TestingUtils.Find(_form, toolName);
                if (tool != null)
                {
                    if (!TestingUtils.Clicking(tool))
                        return false;

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // Any exception from the lookup or the click is rethrown with the tool path and
                // the MainForm type name, keeping the original as the inner exception.
                throw new Exception("Возникло исключение во время нажатия на кнопку \"" + toolName +
                                    "\" на форме \"" + typeof (MainForm).Name + "\"", ex);
            }
        }

        /// <summary>
        ///     Открыть автономный режим
        /// </summary>
        public bool OpenAutoWork()
        {
            // Each Open method below is a single Click on its path constant and returns Click's
            // result unchanged.
            return Click(TOOLBUTTONWORKAUTO);
        }

        /// <summary>
        ///     Открыть Сброс состояния окон
        /// </summary>
        public bool OpenResetWindowStatus()
        {
            return Click(TOOLBUTTONRESTSWINDOWSTATUS);
        }

        /// <summary>
        ///     Открыть АРМы
        /// </summary>
        public bool OpenArms()
        {
            return Click(TOOLBUTTONARMS);
        }

        /// <summary>
        ///     Открыть Шаблоны создания пользователей
        /// </summary>
        public bool OpenUsersShablon()
        {
            return Click(TOOLBUTTONUSERSSHABLON);
        }

        /// <summary>
        ///     Открыть Группы пользователей
        /// </summary>
        public bool OpenUsersGroup()
        {
            return Click(TOOLBUTTONUSERSGROUP);
        }

        /// <summary>
        ///     Открыть Пользователей
        /// </summary>
        public bool OpenUsers()
        {
            return Click(TOOLBUTTONUSERS);
        }

        /// <summary>
        ///     Открыть Изменение пароля
        /// </summary>
        public bool OpenChangePassword()
        {
            return Click(TOOLBUTTONUCHANGEPASSWORD);
        }

        /// <summary>
        ///     Открыть Реквизиты пользователя
        /// </summary>
        public bool OpenUserDetails()
        {
            return Click(TOOLBUTTONUSERDETAILS);
        }

        /// <summary>
        ///     Открыть Параметры
        /// </summary>
        public bool OpenOptions()
        {
            return Click(TOOLBUTTONOPTIONS);
        }

        /// <summary>
        ///     Открыть Настройки
        /// </summary>
        public bool OpenSettings()
        {
            return Click(TOOLBUTTONSETTINGS);
        }

        /// <summary>
        ///     Открыть Глобальные показатели
        /// </summary>
        public bool OpenGlobalIndicators()
        {
            return Click(TOOLBUTTONGLOBALINDICATORS);
        }

        /// <summary>
        ///     Открыть Макеты справочников
        /// </summary>
        public bool OpenDictionaries()
        {
            return Click(TOOLBUTTONDICTIONARIES);
        }

        /// <summary>
        ///     Открыть Макеты источников данных
        /// </summary>
        public bool OpenDocuments()
        {
            return Click(TOOLBUTTONDOCUMENTS);
        }

        /// <summary>
        ///     Открыть Отчеты RDL
        /// </summary>
        public bool OpenReports()
        {
            return Click(TOOLBUTTONREPORTS);
        }

        /// <summary>
        ///     Открыть ЭОД
        /// </summary>
        public bool OpenEod()
        {
            return Click(TOOLBUTTONEOD);
        }
    }
}
