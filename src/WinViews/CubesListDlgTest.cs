/*
 * Detects an open CubesListDlg, registers it in TestingForms and keeps it so a test can close it.
 * Opened closes a choice dialog or hands an error box to FindErrorForm if either is open instead,
 * and returns false then and when nothing matches. No wait for loading is made before
 * registration.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.Core.WinViews.Forms;
using Allabex.DWH2.WinViews.RDL.MdxEditor;

namespace Allabex.DWH2.Testing.WinViews
{
    public class CubesListDlgTest
    {
        private CubesListDlg _form;


        public bool Opened
        {
            get
            {
                Form form = TestingUtils.GetOpenForms(new List<Type>
                                                          {
                                                              typeof (CubesListDlg),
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

                if (form is CubesListDlg)
                {
                    // _form is assigned before Synchronize because the registration delegate reads
                    // the field.
                    _form = form as CubesListDlg;
                    TestingUtils.Synchronize(delegate
                                                 {
                                                     TestingForms.Add(new StructForm(_form.Handle, _form.GetType()));
                                                 }
                        );
                    return true;
                }

                return false;
            }
        }

        public void Close()
        {
            // Needs a dialog stored by a successful Opened.
            TestingUtils.SynchronizeClose(_form);
        }
    }
}
