/*
 * Detects an open ChangePasswordView among three form kinds, registers it in TestingForms on
 * success and keeps it so Close can shut it. A choice dialog found instead is closed and an error
 * box is passed to FindErrorForm. Opened then returns false, as it does when nothing matches.
 */
using System;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.WinViews.UI.Password;

namespace Allabex.DWH2.Testing.WinViews
{
    public class ChangePasswordViewTest
    {
        private ChangePasswordView _form;

        public bool Opened
        {
            get
            {
                System.Windows.Forms.Form form = TestingUtils.GetOpenForms(new System.Collections.Generic.List<Type>
                                                                               {
                                                                                   typeof (ChangePasswordView),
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

                // The view is registered at once, with no wait loop before storing it.
                if (form is ChangePasswordView)
                {
                    _form = form as ChangePasswordView;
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
            // Closes the stored view through TestingUtils; _form is null until Opened has
            // succeeded.
            TestingUtils.SynchronizeClose(_form);
        }
    }
}
