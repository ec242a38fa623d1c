/*
 * Test wrapper that finds the templates view once it has opened, waits for it to become usable,
 * registers it, and then gives tests its grid and button. Opened must have returned true before
 * Close, Grid or NextButton are used, because they all read the form that Opened stores.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.Core.WinViews.Forms;
using Allabex.DWH2.WinViews.UI;

namespace Allabex.DWH2.Testing.WinViews
{
    public class EodImportTemplatesViewTest
    {
        private EodImportTemplatesView _form;

        public bool Opened
        {
            get
            {
                // Looks for any of three form types at once: the view itself, a chooser dialog, or
                // an error box.
                var frm = TestingUtils.GetOpenForms(new List<System.Type>() { typeof(EodImportTemplatesView), typeof(ChooseForm), typeof(ExceptionMessageBoxForm2) });
                if (frm is ChooseForm)
                {
                    // A chooser dialog showing instead of the view is closed, and the view counts
                    // as not open yet.
                    TestingUtils.SynchronizeClose(frm);
                    return false;
                }

                if (frm is ExceptionMessageBoxForm2)
                {
                    TestingUtils.FindErrorForm();
                    return false;
                }

                if (frm is EodImportTemplatesView)
                {
                    var res = frm as EodImportTemplatesView;

                    // Sixty waits of 500 ms give about thirty seconds, with FindErrorForm called
                    // on each pass. When the waits run out the loop ends and the form is still
                    // accepted.
                    var attempts = 60;
                    while (res.HostContainer.IsFogged)
                    {
                        TestingUtils.FindErrorForm();
                        if (attempts-- <= 0) break;
                        Thread.Sleep(500);
                    }

                    _form = res;
                    // The form's handle is added to TestingForms through Synchronize, so the
                    // addition runs on the UI thread.
                    TestingUtils.Synchronize(d => TestingForms.Add(new StructForm(_form.Handle, _form.GetType())));
                    return true;
                }

                return false;
            }
        }

        public void Close()
        {
            TestingUtils.SynchronizeClose(_form);
        }

        public UltraGrid Grid
        {
            get { return _form.gridQa; }
        }

        public UltraButton NextButton
        {
            get { return _form.ultraButton2Qa; }
        }
    }
}
