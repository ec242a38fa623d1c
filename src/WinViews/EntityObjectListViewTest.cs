using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using Allabex.Core.WinViews.Forms;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.DWH2.DataModel.Data;
using Allabex.DWH2.DataModel.Data.VirtualObjects;
using Allabex.DWH2.Designer.Controls;
using Allabex.DWH2.WinViews.UI;

namespace Allabex.DWH2.Testing.WinViews
{
    /// <summary>
    /// Test wrapper for the entity object list. Opened must succeed before the buttons or the grid
    /// are used.
    /// </summary>
    public class EntityObjectListViewTest
    {
        #region Поля и константы

        /// <summary>
        /// Название разворачивающегося меню на кнопке на панели инструментов.
        /// </summary>
        private const string TOOLBUTTONCREATEDOCUMENT = "Документ|Документ";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONCREATE = "Создать справочник";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONCLONE = "Клонировать";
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
        private const string TOOLBUTTONLISTFORMS = "Список форм редактирования";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONDICTIONARYLISTELEMENTS = "Список элементов справочника";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONPRINT = "Печать";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONEXPORT = "Экспорт";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONIMPORT = "Импорт";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONREFRESH = "Обновить";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONADDTONAVIGATOR = "Добавить отмеченные в навигатор";
        /// <summary>
        /// Название кнопки для списка документов.
        /// </summary>
        private const string TOOLBUTTONLISTDOCUMENTS = "Список документов";

        /// <summary>
        /// Форма.
        /// </summary>
        private EntityObjectListView _form;

        #endregion Поля и константы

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
                    typeof(EntityObjectListView),
                    typeof(ChooseForm),
                    typeof(ExceptionMessageBoxForm2),
                });

                // A choice dialog is closed, and Opened returns false so the caller can poll
                // again.
                if (form is ChooseForm)
                {
                    TestingUtils.SynchronizeClose(form);
                    return false;
                }

                // An error box found instead of the list goes to FindErrorForm, and the list is
                // not open.
                if (form is ExceptionMessageBoxForm2)
                {
                    TestingUtils.FindErrorForm();
                    return false;
                }

                if (form is EntityObjectListView)
                {
                    // Форма для отображения списка объектов
                    var localForm = (EntityObjectListView)form;

                    // Fog is waited out for at most 60 × 500 ms, about 30 seconds. Errors are
                    // checked on each pass.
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

                    // The field must be set before the registration lambda runs, since the lambda
                    // reads it.
                    _form = localForm;
                    TestingUtils.Synchronize(d =>
                        TestingForms.Add(new StructForm(_form.Handle, _form.GetType())));

                    return true;
                }

                return false;
            }
        }

        public void WaitUnFog()
        {
            TestingUtils.WaitUnFog(this._form);
        }
        /// <summary>
        /// Закрыть.
        /// </summary>
        public void Close()
        {
            TestingUtils.SynchronizeClose(_form);
        }

        public DwhGrid DwhGrid
        {
            get { return _form.DwhGridQA; }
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
                // The document constant contains a pipe, meaning a drop-down button and then its
                // menu item.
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
                // The tool name is kept in the message and the cause as the inner exception. The
                // form named is MainForm.
                throw new Exception("Возникло исключение во время нажатия на кнопку " +
                    "\"" + toolName + "\"" + " на форме " +
                    "\"" + typeof(Core.WinViews.UI.MainForm).Name + "\"", e);
            }
        }

        /// <summary>
        /// Метод, который позволяет создать новый объект.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool Create()
        {
            // This clicks the button labelled to create a dictionary, not a generic create button.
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
        /// Метод, который позволяет создать список форм.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool ListForms()
        {
            return Click(TOOLBUTTONLISTFORMS);
        }

        /// <summary>
        /// Метод, который позволяет создать печать.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool Print()
        {
            return Click(TOOLBUTTONPRINT);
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
        /// Метод, который позволяет обновить.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool Refresh()
        {
            return Click(TOOLBUTTONREFRESH);
        }

        /// <summary>
        /// Метод, который позволяет добавить объекты на навигатор.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool AddToNavigator()
        {
            return Click(TOOLBUTTONADDTONAVIGATOR);
        }

        /// <summary>
        /// Метод, который позволяет создать документ.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool CreateDocument()
        {
            return Click(TOOLBUTTONCREATEDOCUMENT);
        }

        /// <summary>
        /// Метод, который позволяет создать список документов.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool ListDocuments()
        {
            return Click(TOOLBUTTONLISTDOCUMENTS);
        }

        /// <summary>
        /// Метод, который позволяет открыть список элементов справочника.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool ListDictionaries()
        {
            return Click(TOOLBUTTONDICTIONARYLISTELEMENTS);
        }

        /// <summary>
        /// Метод, который позволяет выбрать произвольный объект.
        /// <returns> Успешность операции. </returns>
        /// </summary>
        public bool SelectRandomObject()
        {
            ITestableData entityObject;
            // The random row comes back as ITestableData and is later cast to EntityObject.
            if (TestingUtils.SelectRandomItem(this.DwhGrid, out entityObject))
            {
                string typeName = "";
                // A selected item that is not an EntityObject makes this cast throw.
                switch (((EntityObject)entityObject).Type)
                {
                    case Dynamic.Data.EntityObjectType.Object:
                        typeName = "объект";
                        break;
                    case Dynamic.Data.EntityObjectType.Dictionary:
                        typeName = "справочник";
                        break;
                    case Dynamic.Data.EntityObjectType.Document:
                        typeName = "документ";
                        break;
                    case Dynamic.Data.EntityObjectType.CalcTable:
                        typeName = "расчетную таблицу";
                        break;
                    case Dynamic.Data.EntityObjectType.CalcReport:
                        typeName = "расчетную книгу";
                        break;
                    case Dynamic.Data.EntityObjectType.ReportRdl:
                        typeName = "RDL-отчет";
                        break;
                    case Dynamic.Data.EntityObjectType.ReportPackage:
                        typeName = "сводный отчет";
                        break;
                    case Dynamic.Data.EntityObjectType.Calculator:
                        typeName = "запрос";
                        break;
                    default:
                        // An object type without a label throws after the row has already been
                        // selected. A new enum value needs a case here.
                        throw new ArgumentOutOfRangeException();
                }
                // The text uses the accusative form of each type name to fit the sentence
                // "Выбираем произвольный(ую)".
                ProcessUtils.SendProcessInfo("Выбираем произвольный(ую) " + typeName + " " + TestingUtils.GetName(entityObject));
                return true;
            }
            return false;
        }

        #endregion Нажатия на кнопки
    }
}
