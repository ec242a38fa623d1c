using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using Allabex.Core.WinViews.Forms;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.DWH2.Designer.Controls;
using Allabex.DWH2.WinViews.UI;

namespace Allabex.DWH2.Testing.WinViews
{
    /// <summary>
    /// Test wrapper for the global measure list. Unlike the other wrappers, Opened polls for the
    /// form several times before giving up.
    /// </summary>
    public class EntityMeasureListViewTest
    {
        #region Поля и константы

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
        private const string TOOLBUTTONEDIT = "Конструктор";
        /// <summary>
        /// Название кнопки.
        /// </summary>
        private const string TOOLBUTTONDELETE = "Удалить";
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
        /// Форма.
        /// </summary>
        private EntityMeasureListView _form;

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
                Form form;
                // The form lookup is tried up to four times: counter values 3, 2, 1 and 0. There
                // is no pause between tries.
                var counter = 3;
                while(true)
                {
                    // Проверка на наличие выбора достижений / типов показателей среди открытых форм
                    form = TestingUtils.GetOpenForms(new List<Type>
                    {
                        typeof(EntityMeasureListView),
                        typeof(ChooseForm),
                        typeof(ExceptionMessageBoxForm2)
                    });
                    // The loop stops as soon as any of the three form types turns up, even a
                    // dialog or message box.
                    if (form != null || counter <= 0)
                        break;
                    counter--;
                }

                // A choice dialog that appears is closed and not treated as the measure list.
                if (form is ChooseForm)
                {
                    TestingUtils.SynchronizeClose(form);
                    return false;
                }

                // An error box is handed to FindErrorForm, and the list is not treated as open.
                if (form is ExceptionMessageBoxForm2)
                {
                    TestingUtils.FindErrorForm();
                    return false;
                }

                if (form is EntityMeasureListView)
                {
                    // Форма для отображения списка глобальных показателей
                    var localForm = (EntityMeasureListView)form;

                    // The wait is bounded at 60 passes of 500 ms, about 30 seconds. The form is
                    // used afterwards even if it is still fogged.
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

                    // The field is set before registration because the registration lambda reads
                    // it.
                    _form = localForm;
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
                // Find returning null gives false. Only exceptions thrown by Find or Clicking are
                // wrapped.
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
                // The cause is kept as the inner exception. The text names MainForm, not this
                // list.
                throw new Exception("Возникло исключение во время нажатия на кнопку " +
                    "\"" + toolName + "\"" + " на форме " +
                    "\"" + typeof(Core.WinViews.UI.MainForm).Name + "\"", e);
            }
        }

        public void WaitUnFog()
        {
            TestingUtils.WaitUnFog(this._form);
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

        #endregion Нажатия на кнопки

        /// <summary>
        /// Метод, который позволяет выбрать произвольный показатель.
        /// <returns> Успешность операции. </returns>
        /// </summary>
        public bool SelectRandomMeasure()
        {
            string dwhObjectName;
            // False means no row was picked, for example because the grid is empty.
            if (TestingUtils.SelectRandomItem(this.DwhGrid, out dwhObjectName))
            {
                ProcessUtils.SendProcessInfo("Выбираем произвольный глобальный показатель " + dwhObjectName + ".");
                return true;
            }
            return false;
        }
    }
}
