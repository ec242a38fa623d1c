/*
 * Finds an open CloneObjectView and hands tests its object tree, property grid and Continue and
 * Cancel buttons. Opened closes a choice dialog or passes an error box to FindErrorForm when one
 * of those is open instead. Otherwise it waits for the view's host container to unfog before
 * storing and registering it. The four control properties and Close go through _form, so they need
 * Opened to have returned true.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.WinViews.UI.Abstract;
using Allabex.DWH2.WinViews.UI;

namespace Allabex.DWH2.Testing.WinViews
{
    public class CloneObjectViewTest
    {
        private CloneObjectView _form;

        public bool Opened
        {
            get
            {
                Form form = TestingUtils.GetOpenForms(new List<Type>
                {
                    typeof (CloneObjectView),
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

                if (form is CloneObjectView)
                {
                    var view = form as CloneObjectView;

                    // The wait is capped at 60 half-second sleeps, roughly 30 seconds.
                    // FindErrorForm runs on every pass, including the last one that breaks out.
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
                    // Registration happens after _form is set because the delegate reads the
                    // field, not the local view.
                    TestingUtils.Synchronize(delegate
                                                 {
                                                     TestingForms.Add(new StructForm(_form.Handle, _form.GetType()));
                                                 });
                    return true;
                }

                return false;
            }
        }

        public UltraTree CloneObjectTree
        {
            get
            {
                // Returned as the form holds it; each call reads _form afresh.
                return _form.CloneObjectTreeQA;
            }
        }

        public PropertyGrid PropertiesGrid
        {
            get
            {
                return _form.propertiesGridQA;
            }
        }

        public UltraButton UltraButtonContinue
        {
            get
            {
                return _form.ultraButtonContinueQA;
            }
        }

        public UltraButton UltraButtonCancel
        {
            get
            {
                return _form.ultraButtonCancelQA;
            }
        }

        public void Close()
        {
            TestingUtils.SynchronizeClose(_form);
        }
    }
}
