/*
 * Test wrapper for the report list view. Opened must succeed first: it makes one lookup for the
 * list, a choice dialog or an error dialog, waits for the list to stop being fogged and stores it
 * in _form. Each toolbar method then clicks one tool through Click, which returns false when the
 * tool is missing or the click fails. SelectRandomReport picks a random row of the grid exposed by
 * DwhGrid and logs its name.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.Core.WinViews.Forms;
using Allabex.DWH2.Designer.Controls;
using Allabex.DWH2.WinViews.RDL.UI;

#endregion

namespace Allabex.DWH2.Testing.WinViews
{
    public class ReportListViewTest
    {
        #region Константы

        /// <summary>
        /// The two create paths go through the Создать menu, joined with a vertical bar. The other
        /// tools are single names with no menu part.
        /// </summary>
        private const string TOOLBUTTONCREATEDESIGNER = "Создать|Дизайнер отчетов";
        private const string TOOLBUTTONCREATETABLE = "Создать|Сводная таблица";
        private const string TOOLBUTTONEDIT = "Конструктор";
        private const string TOOLBUTTONCLONE = "Клонировать";
        private const string TOOLBUTTONDELETE = "Удалить";
        private const string TOOLBUTTONPRINTLIST = "Печать списка";
        private const string TOOLBUTTONEXPORT = "Экспорт";
        private const string TOOLBUTTONIMPORT = "Импорт";
        private const string TOOLBUTTONLIST = "Просмотр";
        private const string TOOLBUTTONADDTONAVIGATOR = "Добавить отмеченные в навигатор";
        private const string TOOLBUTTONACCESS = "Доступ к объекту";
        private const string TOOLBUTTONREFRESH = "Обновить";

        #endregion

        #region Поля

        /// <summary>
        ///     Класс формы
        /// </summary>
        private ReportListView _form;

        #endregion

        /// <summary>
        ///     Сетка объектов
        /// </summary>
        public DwhGrid DwhGrid
        {
            get
            {
                // Reads _form, so it needs an earlier true result from Opened. SelectRandomReport
                // uses this grid.
                return _form.DwhGridQA;
            }
        }

        /// <summary>
        ///     Открыта ли форма?
        /// </summary>
        public bool Opened
        {
            get
            {
                // A single lookup with no retry, unlike the main form wrapper.
                var form = TestingUtils.GetOpenForms(new List<Type>
                {
                    typeof (ReportListView),
                    typeof (ChooseForm),
                    typeof (ExceptionMessageBoxForm2)
                });

                if (form is ChooseForm)
                {
                    // A choice dialog is closed through SynchronizeClose and an error dialog is
                    // handed to FindErrorForm, and both make Opened false.
                    TestingUtils.SynchronizeClose(form);
                    return false;
                }

                if (form is ExceptionMessageBoxForm2)
                {
                    TestingUtils.FindErrorForm();
                    return false;
                }
                if (form is ReportListView)
                {
                    var view = form as ReportListView;
                    // Waits at most 60 rounds of 500 ms, checking for error forms on each round.
                    // The list is stored and true is returned even when the wait runs out.
                    var i = 60;
                    while (view.HostContainer.IsFogged)
                    {
                        TestingUtils.FindErrorForm();
                        if (i <= 0) break;
                        i--;
                        Thread.Sleep(500);
                    }
                    _form=view;
                    TestingUtils.Synchronize(delegate
                    {
                        TestingForms.Add(new StructForm(_form.Handle, _form.GetType()));
                    });
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        ///     Закрыть форму
        /// </summary>
        public void Close()
        {
            TestingUtils.SynchronizeClose(_form);
        }

        /// <summary>
        ///     Ожидает прорисовки формы
        /// </summary>
        public void WaitUnFog()
        {
            // Hands the wait on the stored list to TestingUtils.WaitUnFog. Opened does not call
            // this method.
            TestingUtils.WaitUnFog(_form);
        }

        /// <summary>
        ///     Клик по кнопке контрола
        /// </summary>
        private bool Click(string toolName)
        {
            try
            {
                // Returns true only when the tool path is found and Clicking reports success.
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
                // Exceptions from the lookup or the click are rethrown with the tool path, keeping
                // the original as the inner exception.
                throw new Exception("Возникло исключение во время нажатия на кнопку \"" + toolName +
                                    "\" на форме \"" + "MainForm" + "\"", ex);
            }
        }

        /// <summary>
        ///     Создание дизайнера
        /// </summary>
        public bool CreateDesigner()
        {
            // Each action method below is one Click on its constant and returns Click's result.
            return Click(TOOLBUTTONCREATEDESIGNER);
        }

        /// <summary>
        ///     Создание сводной таблицы
        /// </summary>
        public bool CreateTable()
        {
            return Click(TOOLBUTTONCREATETABLE);
        }

        /// <summary>
        ///     Конструктор
        /// </summary>
        public bool Edit()
        {
            return Click(TOOLBUTTONEDIT);
        }

        /// <summary>
        ///     Клонировать
        /// </summary>
        public bool Clone()
        {
            return Click(TOOLBUTTONCLONE);
        }

        /// <summary>
        ///     Удалить
        /// </summary>
        public bool Delete()
        {
            return Click(TOOLBUTTONDELETE);
        }

        /// <summary>
        ///     Печать списка
        /// </summary>
        public bool Print()
        {
            return Click(TOOLBUTTONPRINTLIST);
        }

        /// <summary>
        ///     Экспорт
        /// </summary>
        public bool Export()
        {
            return Click(TOOLBUTTONEXPORT);
        }

        /// <summary>
        ///     Импорт
        /// </summary>
        public bool Import()
        {
            return Click(TOOLBUTTONIMPORT);
        }

        /// <summary>
        ///     Просмотр
        /// </summary>
        public bool View()
        {
            return Click(TOOLBUTTONLIST);
        }

        /// <summary>
        ///     Добавить в навигатор
        /// </summary>
        public bool AddToNavigator()
        {
            return Click(TOOLBUTTONADDTONAVIGATOR);
        }

        /// <summary>
        ///     Доступ к объекту
        /// </summary>
        public bool Access()
        {
            return Click(TOOLBUTTONACCESS);
        }

        /// <summary>
        ///     Обновить
        /// </summary>
        public bool Refresh()
        {
            return Click(TOOLBUTTONREFRESH);
        }

        /// <summary>
        ///     Случайный отчет из списка объектов
        /// </summary>
        public bool SelectRandomReport()
        {
            string rdlName;
            // SelectRandomItem's return value tells whether a row was chosen, and rdlName receives
            // that row's name. The name is logged only on success.
            if (TestingUtils.SelectRandomItem(DwhGrid, out rdlName))
            {
                ProcessUtils.SendProcessInfo("Выбираем произвольный отчет " + rdlName);
                return true;
            }
            return false;
        }
    }
}
