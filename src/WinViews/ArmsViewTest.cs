/*
 * Locates an open ArmsView, waits for its host container to stop being fogged, registers it in
 * TestingForms and keeps it for Close. If a choice dialog is found instead it is closed, and an
 * error box is passed to FindErrorForm; in both cases, as with no form at all, Opened returns
 * false.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.WinViews.UI.Abstract;
using Allabex.Meta.WinViews.UI;

namespace Allabex.DWH2.Testing.WinViews
{
    public class ArmsViewTest
    {
        private ArmsView _form;

        public bool Opened
        {
            get
            {
                Form form = TestingUtils.GetOpenForms(new List<Type>
                {
                    typeof (ArmsView),
                    typeof (ChooseForm),
                    typeof (ExceptionMessageBoxForm2)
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

                if (form is ArmsView)
                {
                    var view = form as ArmsView;

                    // The counter bounds the wait to at most 60 sleeps of 500 ms, about 30
                    // seconds, after which the view is registered even if still fogged.
                    // FindErrorForm runs on every pass so an error box raised while loading is
                    // handled.
                    var unfogedCycle = 60;

                    while (view.HostContainer.IsFogged)
                    {
                        TestingUtils.FindErrorForm();

                        if (unfogedCycle <= 0)
                            break;
                        unfogedCycle--;
                        Thread.Sleep(500);
                    }

                    _form = view;
                    TestingUtils.Synchronize(delegate
                                                 {
                                                     TestingForms.Add(new StructForm(_form.Handle, _form.GetType()));
                                                 });
                    return true;
                }

                return false;
            }
        }

        public void Close()
        {
            // Closes whatever Opened stored last; before a successful Opened, _form is null.
            TestingUtils.SynchronizeClose(_form);
        }
    }
}
