/*
 * Finds an open ChooseItemListView, waits up to about 30 seconds for its host container to unfog,
 * registers it in TestingForms and exposes its grid to tests. A choice dialog or error box found
 * in its place is closed or handed to FindErrorForm. Opened returns false for those and for no
 * form.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.WinViews.UI.Abstract;
using Allabex.DWH2.WinViews.UI;
using Allabex.DWH2.Designer.Controls;

namespace Allabex.DWH2.Testing.WinViews
{
    public class ChooseItemListViewTest
    {
        private ChooseItemListView _form;

        public bool Opened
        {
            get
            {
                Form form = TestingUtils.GetOpenForms(new List<Type>
                {
                    typeof (ChooseItemListView),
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

                if (form is ChooseItemListView)
                {
                    var view = form as ChooseItemListView;

                    // Each pass checks for an error box and then sleeps 500 ms. After 60 sleeps
                    // the loop gives up, and the view is stored and registered even if still
                    // fogged.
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

        /// <summary>
        /// Returns the view's grid from its QA member; reading it before a successful Opened
        /// dereferences a null _form.
        /// </summary>
        public DwhGrid DwhGrid
        {
            get { return _form.DwhGridQa; }
        }

        public void Close()
        {
            // Closes the stored view; Opened must have stored one.
            TestingUtils.SynchronizeClose(_form);
        }
    }
}
