using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using Allabex.Core.WinViews.Forms;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.DWH2.DataModel.Data;
using Allabex.DWH2.DomainObjects.OutcomeIdentifiers;
using Allabex.DWH2.Designer.Controls;
using Allabex.DWH2.WinViews.UI;

namespace Allabex.DWH2.Testing.WinViews
{
    /// <summary>
    /// Test wrapper for the entity list. Opened also records which kind of structure the list
    /// shows, so log messages can name it.
    /// </summary>
    public class EntityListViewTest
    {
        #region Поля и константы

        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONGENERATE = "Сгенерировать структуру";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONCREATE = "Создать...";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONCLONE = "Клонировать";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONDICTIONARIES = "Справочники";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONEDIT = "Конструктор";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONDELETE = "Удалить";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONPRINTLIST = "Печать списка";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONEXPORT = "Экспорт";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONIMPORT = "Импорт";
        /// <summary>
        /// Название разворачивающегося меню на кнопке на панели инструментов.
        /// </summary>
        private const string TOOLBUTTONLOG = "Запустить синхронизацию НСИ|Лог синхронизации";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONSYNCHRONIZE = "Запустить синхронизацию НСИ";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONREFRESH = "Обновить";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONLISTOBJECTS = "Список объектов";

        /// <summary>
        /// Форма.
        /// </summary>
        private EntityListView _form;

        /// <summary>
        /// Вид структуры (Сущность, Показатель, Объект сущности, Макет источника и т.д. )
        /// </summary>
        private String _source;

        #endregion Поля и константы

        public DwhGrid DwhGrid
        {
            get { return _form.DwhGridQA; }
        }

        /// <summary>
        /// Проверка, что форма открыта.
        /// </summary>
        public bool Opened
        {
            get
            {
                // Проверка на наличие выбора достижений / типов показателей среди открытых форм
                var form = TestingUtils.GetOpenForms(new List<Type>
                {
                    typeof(EntityListView),
                    typeof(ChooseForm),
                    typeof(ExceptionMessageBoxForm2),
                });

                // A choice dialog is closed and the list is reported as not open, so the caller
                // may poll again.
                if (form is ChooseForm)
                {
                    TestingUtils.SynchronizeClose(form);
                    return false;
                }

                // A message box in place of the list is passed to FindErrorForm, and Opened
                // returns false.
                if (form is ExceptionMessageBoxForm2)
                {
                    TestingUtils.FindErrorForm();
                    return false;
                }

                if (form is EntityListView)
                {
                    // Форма для отображения списка сущностей
                    var localForm = (EntityListView)form;

                    // Fog wait is capped at 60 passes of 500 ms, about 30 seconds, and the check
                    // then proceeds regardless.
                    int iterations = 60;
                    // ждем, пока форма появится полностью
                    while (localForm.HostContainer.IsFogged)
                    {
                        TestingUtils.FindErrorForm();
                        if (iterations <= 0)
                            break;
                        iterations--;
                        Thread.Sleep(500);
                    }

                    _form = localForm;

                    // The outcome identifier is assumed to be an EntityListIdentifier. Any other
                    // type makes this cast throw InvalidCastException.
                    switch (((EntityListIdentifier)localForm.OutcomeInfo.OutcomeIdentifier).EntityType)
                    {
                        case Dynamic.Data.EntityType.Entity:
                            _source = "объект сущности";
                            break;
                        case Dynamic.Data.EntityType.Dictionary:
                            _source = "макет справочника";
                            break;
                        case Dynamic.Data.EntityType.Source:
                            _source = "макет источника данных";
                            break;
                        case Dynamic.Data.EntityType.Report:
                            _source = "отчет";
                            break;
                        case Dynamic.Data.EntityType.SqlReport:
                        // SqlReport and Calculator lists share one label.
                        case Dynamic.Data.EntityType.Calculator:
                            _source = "запрос";
                            break;
                        case Dynamic.Data.EntityType.Indicator:
                            _source = "глобальный показатель";
                            break;
                        case Dynamic.Data.EntityType.ReportPackage:
                            _source = "сводный отчет";
                            break;
                        default:
                            // An entity type without a label fails Opened with an exception rather
                            // than returning false. A new enum value needs a case here.
                            throw new ArgumentOutOfRangeException();
                    }

                    // Registration happens only after the label is set, so an unknown type leaves
                    // the form unregistered.
                    TestingUtils.Synchronize(d =>
                        TestingForms.Add(new StructForm(_form.Handle, _form.GetType())));

                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Закрыть.
        /// </summary>
        public void Close()
        {
            TestingUtils.SynchronizeClose(_form);
        }

        public void WaitUnFog()
        {
            TestingUtils.WaitUnFog(this._form);
        }

        #region Нажатия на кнопки

        /// <summary>
        /// Метод, который позволяет нажать на кнопку.
        /// </summary>
        /// <param name="toolName"> Название кнопки. </param>
        /// <returns> Успешность операции. </returns>
        private bool Click(string toolName)
        {
            try
            {
                // A pipe in the name, as in the log constant, addresses a menu item under a
                // drop-down button.
                var item = TestingUtils.Find(_form, toolName);

                if (item != null)
                {
                    if (!TestingUtils.Clicking(item))
                        return false;
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                // The original exception stays as the inner exception. The message names MainForm
                // whichever list is under test.
                throw new Exception("Возникло исключение во время нажатия на кнопку " +
                    "\"" + toolName + "\"" + " на форме " +
                    "\"" + typeof(Core.WinViews.UI.MainForm).Name + "\"", e);
            }
        }

        /// <summary>
        /// Метод, который позволяет сгенерировать структуру.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool Generate()
        {
            return Click(TOOLBUTTONGENERATE);
        }

        /// <summary>
        /// Метод, который позволяет создать новый объект.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool Create()
        {
            return Click(TOOLBUTTONCREATE);
        }

        /// <summary>
        /// Метод, который позволяет клонировать объект.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool Clone()
        {
            return Click(TOOLBUTTONCLONE);
        }

        /// <summary>
        /// Метод, который позволяет создавать справочник.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool Dictionaries()
        {
            return Click(TOOLBUTTONDICTIONARIES);
        }

        /// <summary>
        /// Метод, который позволяет редактировать объект.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool Edit()
        {
            return Click(TOOLBUTTONEDIT);
        }

        /// <summary>
        /// Метод, который позволяет удалить объект.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool Delete()
        {
            return Click(TOOLBUTTONDELETE);
        }

        /// <summary>
        /// Метод, который позволяет создать печать списка.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool PrintList()
        {
            return Click(TOOLBUTTONPRINTLIST);
        }

        /// <summary>
        /// Метод, который позволяет экспортировать.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool Export()
        {
            return Click(TOOLBUTTONEXPORT);
        }

        /// <summary>
        /// Метод, который позволяет импортировать.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool Import()
        {
            return Click(TOOLBUTTONIMPORT);
        }

        /// <summary>
        /// Метод, который позволяет получить логи.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool Log()
        {
            // This opens the log entry from the synchronization button's drop-down. Synchronize
            // clicks the button itself.
            return Click(TOOLBUTTONLOG);
        }

        /// <summary>
        /// Метод, который позволяет запустить синхронизацию.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool Synchronize()
        {
            return Click(TOOLBUTTONSYNCHRONIZE);
        }

        /// <summary>
        /// Метод, который позволяет обновить.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool Refresh()
        {
            return Click(TOOLBUTTONREFRESH);
        }

        /// <summary>
        /// Метод, который позволяет вывести список объектов.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool ListObjects()
        {
            return Click(TOOLBUTTONLISTOBJECTS);
        }

        /// <summary>
        /// Метод, который позволяет выбрать произвольный объект .
        /// <returns> Успешность операции. </returns>
        /// </summary>
        public bool SelectRandomEntity()
        {
            string name;
            // SelectRandomItem returns false when nothing was selected, such as when the grid is
            // empty. No message is sent in that case.
            if(TestingUtils.SelectRandomItem(this.DwhGrid, out name))
            {
                // The message uses the label set in Opened, so Opened must have run first.
                ProcessUtils.SendProcessInfo("Выбираем произвольный " + _source + " " + name);
                return true;
            }
            return false;
        }

        #endregion Нажатия на кнопки
    }
}
