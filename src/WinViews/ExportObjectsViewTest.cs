/*
 * Wraps the export form for UI tests. Opened finds it among the open windows, first dealing with a
 * selection dialog or an error box, then waits for the form to unfog and stores it. The accessors
 * expose the form's object tree, path text box, property grid and Continue button. Opened has to
 * return true before the accessors or Close are used, because they all read the stored form.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;

using Allabex.Core.Testing.Tools;
using Allabex.Core.WinViews.Forms;
using Allabex.DWH2.WinViews.UI;

using Allabex.Core.Testing.Data.UI.Tools.Properties;

namespace Allabex.DWH2.Testing.WinViews
{
    public class ExportObjectsViewTest
    {
        #region Поля и константы
        /// <summary>
        /// Форма.
        /// </summary>
        private ExportObjectsView _form;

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
                    typeof(ExportObjectsView),
                    typeof(ChooseForm),
                    typeof(ExceptionMessageBoxForm2),
                });

                // A selection dialog found first is closed and counted as not open, so the caller
                // can poll again.
                if (form is ChooseForm)
                {
                    TestingUtils.SynchronizeClose(form);
                    return false;
                }

                if (form is ExceptionMessageBoxForm2)
                {
                    // An error box goes to FindErrorForm, and the export form is reported as not
                    // open.
                    TestingUtils.FindErrorForm();
                    return false;
                }

                if (form is ExportObjectsView)
                {
                    // Форма для отображения выгрузки объектов
                    var localForm = (ExportObjectsView)form;

                    // Allows up to 60 waits of 500 ms, about 30 seconds, with an error check on
                    // each pass. After the limit the form is accepted even if it is still fogged.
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
                    // The form's handle and type are added to TestingForms on the synchronized
                    // path.
                    TestingUtils.Synchronize(d =>
                       TestingForms.Add(new StructForm(_form.Handle, _form.GetType())));

                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Дерево выгружаемых объектов.
        /// </summary>
        public UltraTree ExportObjectsTree
        {
            // Returns the form's own tree control, so tests act on the live control.
            get { return _form.ExportObjectsTreeQa; }
        }


        /// <summary>
        /// Выбор пути экспорта.
        /// </summary>
        public TextBox TextBoxForPath
        {
            get { return _form.textBoxForPathQa; }
        }


        /// <summary>
        /// Грид свойств объекта.
        /// </summary>
        public PropertyGrid PropertiesGrid
        {
            get { return _form.propertiesGridQa; }
        }


        /// <summary>
        /// Кнопка "Продолжить".
        /// </summary>
        public UltraButton UltraButtonContinue
        {
            get { return _form.ultraButtonContinueQa; }
        }


        /// <summary>
        /// Закрыть.
        /// </summary>
        public void Close()
        {
            // Closes the stored form; the reference is kept afterward.
            TestingUtils.SynchronizeClose(_form);
        }
    }
}
