/*
 * Wraps an open entity-editing form for UI tests. The Opened check finds the form among the open
 * windows, waits for it to stop being fogged and stores it; every other member then works on that
 * stored form. The accessors hand out the form's editors, tree, property grid and toolbar, and
 * Save presses a toolbar tool through the shared Click helper. Opened must return true before any
 * other member is used, since they all dereference the stored form.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolbars;

using Allabex.DWH2.DataModel.Data;
using Allabex.DWH2.WinViews.Controls;
using Allabex.DWH2.WinViews.UI;
using Allabex.DWH2.Designer.Controls;
using Allabex.Core.Testing.Data.UI.Tools;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.Core.WinViews.Forms;

namespace Allabex.DWH2.Testing.WinViews
{
    public class EntityItemViewTest
    {
        #region Поля и константы

        /// <summary>
        /// Название разворачивающегося меню на кнопке на панели инструментов.
        /// </summary>
        private const string TOOLBUTTONSAVE = "Сохранить...|Сохранить...";

        /// <summary>
        /// Форма.
        /// </summary>
        private EntityItemView _form;

        #endregion Поля и константы

        /// <summary>
        /// Проверка, что форма открыта.
        /// </summary>
        public bool Opened
        {
            // One lookup covers three types, so a selection dialog or an error box is handled here
            // rather than taken for the target form; a null result falls through to false.
            get
            {
                // Проверка на наличие выбора достижений / типов показателей среди открытых форм
                var form = TestingUtils.GetOpenForms(new List<Type>
                {
                    typeof(EntityItemView),
                    typeof(ChooseForm),
                    typeof(ExceptionMessageBoxForm2),
                });

                if (form is ChooseForm)
                {
                    // The selection dialog is closed and false is returned, so a caller polling
                    // Opened can try again once the dialog is gone.
                    TestingUtils.SynchronizeClose(form);
                    return false;
                }

                if (form is ExceptionMessageBoxForm2)
                {
                    // Error forms are handed to FindErrorForm and the form is reported as not
                    // open.
                    TestingUtils.FindErrorForm();
                    return false;
                }

                if (form is EntityItemView)
                {
                    // Форма для редактирования объекта
                    var localForm = (EntityItemView)form;

                    // The counter allows 60 sleeps of 500 ms, about 30 seconds. At zero the loop
                    // breaks and the form is still accepted, even if it is fogged.
                    int iterations = 60;
                    // ждем, пока форма появится полностью
                    while (localForm.HostContainer.IsFogged)
                    {
                        // Checked on every pass so an error raised while the form loads is caught
                        // during the wait.
                        TestingUtils.FindErrorForm();
                        if (iterations <= 0)
                            break;
                        iterations--;
                        Thread.Sleep(500);
                    }

                    // Stored only after the wait, so the accessors and Click see the form only
                    // once it has been accepted.
                    _form = localForm;
                    // Registers the form's handle and runtime type in TestingForms through
                    // Synchronize.
                    TestingUtils.Synchronize(d =>
                        TestingForms.Add(new StructForm(_form.Handle, _form.GetType())));

                    return true;
                }

                return false;
            }
        }

        public Entity Entity
        {
            get
            {
                // Like the other accessors, this throws NullReferenceException if Opened has not
                // yet returned true.
                return _form.EntityQA;
            }
        }
        public UltraCheckEditor UceStatused
        {
            get
            {
                return _form.UceStatusedQA;
            }
        }
        public UltraCheckEditor UceSigned
        {
            get
            {
                return _form.UceSignedQA;
            }
        }
        public UltraCheckEditor UcePermissioned
        {
            get
            {
                return _form.UcePermissionedQA;
            }
        }
        public UltraCheckEditor UceVersioned
        {
            get
            {
                return _form.UcePeriodedQa;
            }
        }
        public KSStyledPropertyGrid PropertyAttribute
        {
            get
            {
                return _form.PropertyAttributeQA;
            }
        }

        public StyledTree LogicalStructureTree
        {
            get
            {
                return _form.LogicalStructureTreeQA;
            }
        }
        public UltraToolbarsManager ToolbarTreeControl
        {
            get
            {
                return _form.ToolbarTreeControlQA;
            }
        }
        public LabelTextEditor TextCode
        {
            get { return _form.TextCodeQA; }
        }
        public MultilineTextEditor TextName
        {
            get { return _form.TextNameQA; }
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
                // Find searches the stored form for a tool by name; a null result gives false
                // without an exception.
                var item = TestingUtils.Find(_form, toolName);

                if (item != null)
                {
                    if(!TestingUtils.Clicking(item))
                        return false;
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                // Any exception from the lookup or the click is rethrown with the tool name in the
                // message and the original kept as the inner exception.
                throw new Exception("Возникло исключение во время нажатия на кнопку " +
                    "\"" + toolName + "\"" + " на форме " +
                    "\"" + typeof(Core.WinViews.UI.MainForm).Name + "\"", e);
            }
        }

        /// <summary>
        /// Метод, который позволяет сохранить объект.
        /// </summary>
        /// <returns> Успешность операции. </returns>
        public bool Save()
        {
            return Click(TOOLBUTTONSAVE);
        }

        #endregion Нажатия на кнопки
    }
}
