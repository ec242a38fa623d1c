/*
 * Test wrapper for ObjectToNavigatorView. Opened makes one lookup for that view, a choice dialog
 * or an error dialog. When the view is found, it waits for the view to stop being fogged and
 * stores it. The folder tree container, the two buttons and Close then read the stored view.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading;
using Infragistics.Win.Misc;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.Core.WinViews.Abstract.WinHostContainer;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.WinViews.UI;
using Allabex.DWH2.WinViews.UI;

#endregion

namespace Allabex.DWH2.Testing.WinViews
{
    public class ObjectToNavigatorViewTest
    {
        #region Поля

        /// <summary>
        ///     Класс формы
        /// </summary>
        private ObjectToNavigatorView _form;

        #endregion

        /// <summary>
        ///     Открыта ли форма?
        /// </summary>
        public bool Opened
        {
            get
            {
                var form = TestingUtils.GetOpenForms(new List<Type>
                {
                    typeof (ObjectToNavigatorView), typeof (ChooseForm), typeof (ExceptionMessageBoxForm2)
                });

                if (form is ChooseForm)
                {
                    // The choice dialog is closed by calling Form.Close directly, not through
                    // SynchronizeClose, and the property returns false.
                    form.Close();
                    return false;
                }

                if (form is ExceptionMessageBoxForm2)
                {
                    TestingUtils.FindErrorForm();
                    return false;
                }
                if (form is ObjectToNavigatorView)
                {
                    var view = form as ObjectToNavigatorView;
                    // At most 60 sleeps of 500 ms, about 30 seconds, with an error form check on
                    // each pass. True is returned even if the view is still fogged.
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
        ///     Дерево папок объекта
        /// </summary>
        public WinHostContainer FolderNavHostContainer
        {
            get
            {
                // These properties read _form, which stays null until Opened returns true.
                return _form.FolderNavHostContainerQA;
            }
        }

        /// <summary>
        ///     Содержимое
        /// </summary>
        public UltraButton ButtonAdd
        {
            get
            {
                // ButtonAdd and ButtonOk hand the view's buttons to the test to press itself, as
                // this class has no Click helper.
                return _form.buttonAddQA;
            }
        }

        /// <summary>
        ///     Содержимое
        /// </summary>
        public UltraButton ButtonOk
        {
            get
            {
                return _form.buttonOkQA;
            }
        }

        /// <summary>
        ///     Закрыть форму
        /// </summary>
        public void Close()
        {
            TestingUtils.SynchronizeClose(_form);
        }
    }
}
