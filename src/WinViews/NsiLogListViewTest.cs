/*
 * Test wrapper for the NSI log list view. Opened finds the view among the open forms, or dismisses
 * a chooser dialog or error box that shows in its place. It then waits until the view's host is no
 * longer fogged, and stores and registers the form. DwhGrid, Close and Refresh all act on that
 * stored form, so Opened must have returned true before any of them is called.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.WinViews.UI;
using Allabex.DWH2.Designer.Controls;
using Allabex.DWH2.WinViews.UI;

namespace Allabex.DWH2.Testing.WinViews
{
    public class NsiLogListViewTest
    {
        private const string TOOLBUTTONREFRESH = "Обновить";

        private NSILogListView _form;

        public bool Opened
        {
            get
            {
                var frm = TestingUtils.GetOpenForms(new List<System.Type>() { typeof(NSILogListView), typeof(ChooseForm), typeof(ExceptionMessageBoxForm2) });
                if (frm is ChooseForm)
                {
                    // The chooser is closed directly here rather than through SynchronizeClose, so
                    // it returns false and a later call to Opened checks again.
                    frm.Close();
                    return false;
                }

                if (frm is ExceptionMessageBoxForm2)
                {
                    TestingUtils.FindErrorForm();
                    return false;
                }

                if (frm is NSILogListView)
                {
                    var res = frm as NSILogListView;

                    // At most 60 sleeps of 500 ms, about thirty seconds; FindErrorForm is called
                    // on every pass while the host stays fogged. When the attempts run out, the
                    // form is accepted anyway.
                    var attempts = 60;
                    while (res.HostContainer.IsFogged)
                    {
                        TestingUtils.FindErrorForm();

                        if (attempts-- <= 0) break;
                        Thread.Sleep(500);
                    }
                    
                    _form = res;
                    // Records the form's handle and type in TestingForms, with the addition run
                    // through Synchronize.
                    TestingUtils.Synchronize(d => TestingForms.Add(new StructForm(_form.Handle, _form.GetType())));
                    return true;
                }

                return false;
            }
        }

        public DwhGrid DwhGrid
        {
            get { return _form.DwhGridQa; }
        }

        public void Close()
        {
            TestingUtils.SynchronizeClose(_form);
        }

        public bool Refresh()
        {
            // Reports whether the toolbar tool with the TOOLBUTTONREFRESH caption was found on the
            // form and clicked.
            return Click(TOOLBUTTONREFRESH);
        }

        private bool Click(string toolName)
        {
            try
            {
                // Returns false either when no tool with that name is found or when Clicking
                // reports failure; true only when both succeed.
                var tool = TestingUtils.Find(_form, toolName);
                if (tool != null)
                {
                    if (TestingUtils.Clicking(tool) == false) return false;
                    return true;
                }
                return false;
            }
            catch (Exception exc)
            {
                // Any exception from finding or clicking the tool is thrown again with the tool
                // name in its message, and the original is kept as the inner exception.
                throw new Exception("Возникло исключение во время нажатия на кнопку \"" + toolName + "\" на форме \"" + typeof(MainForm).Name + "\"", exc);
            }
        }
    }
}
