/*
 * Test wrapper for the pivot designer view. Opened looks once for the view, a choice dialog or an
 * error dialog. For the two dialogs it closes or reports them and returns false. Otherwise it
 * waits for the view to finish drawing, stores it in _form and records it in TestingForms.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.WinViews.UI;
using Allabex.DWH2.WinViews.RDL.UI;

#endregion

namespace Allabex.DWH2.Testing.WinViews
{
    public class PivotDesignerViewTest
    {
        #region Поля

        /// <summary>
        ///     Класс формы
        /// </summary>
        private PivotDesignerView _form;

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
                    typeof (PivotDesignerView), typeof (ChooseForm), typeof (ExceptionMessageBoxForm2)
                });

                if (form is ChooseForm)
                {
                    TestingUtils.SynchronizeClose(form);
                    return false;
                }

                if (form is ExceptionMessageBoxForm2)
                {
                    TestingUtils.FindErrorForm();
                    return false;
                }
                if (form is PivotDesignerView)
                {
                    var view = form as PivotDesignerView;
                    // The fog wait lasts at most 60 rounds of an error form check and a 500 ms
                    // sleep, about 30 seconds. The result is true even if the view never unfogs.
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
            // Closes the view stored by Opened, so call it only after Opened has returned true.
            TestingUtils.SynchronizeClose(_form);
        }
    }
}
