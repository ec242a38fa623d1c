/*
 * Wraps whichever of three dialog kinds is currently open (an HTML page form, a choice dialog or
 * an error message box), so a test can detect it, read its HTML text and close it in the way that
 * suits its kind. Opened must be read first: it finds the form, registers its handle in
 * TestingForms on the main thread and stores it in _form. GetHtmlText, Close and the private
 * button-click helper all use that stored form. Close picks its action by the runtime type of
 * _form, then pauses and checks again for an error form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Allabex.Core.Multithreading.SynchronizationContexts;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.Core.WinViews.Forms;

namespace Allabex.DWH2.Testing.WinViews
{
    public class AnyFormTest
    {
        /// <summary>
        /// Set only by Opened and stays null until a matching form has been found; every other
        /// member reads it.
        /// </summary>
        private Form _form;

        public bool Opened
        {
            get
            {
                // The list names the only form types searched for. Null means none of them is
                // open, and Opened then returns false without touching _form.
                Form form = TestingUtils.GetOpenForms(new List<Type>
                {
                    typeof (HtmlForm),
                    typeof (ChooseForm),
                    typeof (ExceptionMessageBoxForm2)
                });

                if (form == null)
                    return false;

                // Registration runs synchronously on the main thread because it reads the form's
                // Handle. Any exception there is swallowed, so Opened still reports true and keeps
                // the form.
                MainThreadSynchronizationContext.Send(delegate
                {
                    try
                    {
                        TestingForms.Add(new StructForm(form.Handle, form.GetType()));
                    }
                    catch (Exception)
                    {
                    }
                }, null);

                _form = form;

                return true;
            }
        }

        public string GetHtmlText()
        {
            var result = string.Empty;

            TestingUtils.Synchronize(delegate
            {
                // The initial empty string is returned when the stored form is a choice dialog, an
                // error box or null.
                var htmlform = _form as HtmlForm;
                if (htmlform != null)
                {
                    result = TestingUtils.ReadHtmlText(htmlform.HtmlBrowser.TestingFileName);
                }
            });

            return result;
        }

        /// <summary>
        /// Clicks each button on the choice dialog's button panel whose caption is in the set
        /// chosen for button; it does nothing when _form is not a ChooseForm.
        /// </summary>
        private void ChooseFormButtonClick(ChooseButtonsTest button)
        {
            if (_form is ChooseForm)
            {
                var chooseForm = _form as ChooseForm;

                var listbuttons = new List<string>();

                // Combined values list several captions so one call works whichever of those
                // buttons the dialog shows. If several are shown, each one is clicked in panel
                // order.
                switch (button)
                {
                    case ChooseButtonsTest.Yes:
                        listbuttons.Add(@"Да");
                        break;

                    case ChooseButtonsTest.No:
                        listbuttons.Add(@"Нет");
                        break;

                    case ChooseButtonsTest.Cancel:
                        listbuttons.Add(@"Отмена");
                        break;

                    case ChooseButtonsTest.OkOrYes:
                        listbuttons.Add(@"ОК");
                        listbuttons.Add(@"Да");
                        break;

                    case ChooseButtonsTest.OkOrNo:
                        listbuttons.Add(@"ОК");
                        listbuttons.Add(@"Нет");
                        break;

                    case ChooseButtonsTest.OkOrCancel:
                        listbuttons.Add(@"ОК");
                        listbuttons.Add(@"Отмена");
                        break;

                    case ChooseButtonsTest.Ok:
                        listbuttons.Add(@"ОК");
                        break;

                    case ChooseButtonsTest.NoOrOkOrCancel:
                        listbuttons.Add(@"Нет");
                        listbuttons.Add(@"ОК");
                        listbuttons.Add(@"Отмена");
                        break;

                    default:
                        listbuttons.Add(@"Отмена");
                        break;
                }

                MainThreadSynchronizationContext.Send(delegate
                {
                    foreach (object control in chooseForm.Panelbutton.Controls)
                    {
                        if (control is Button && listbuttons.Contains(((Button) control).Text))
                        {
                            // PointToScreen of the origin gives the button's top-left corner in
                            // screen coordinates, and half the size is added to reach its centre.
                            // For example, an 80x24 button at (200,300) is clicked at (240,312).
                            var point = (control as Button).PointToScreen(new Point());
                            point.X += (control as Button).Width/2;
                            point.Y += (control as Button).Height/2;

                            TestingUtils.MouseClick(point,
                                                    MouseButtons.Left,
                                                    false);
                        }
                    }
                }, null);
            }
        }

        /// <summary>
        /// Only the ChooseForm path uses button. An error box is handed to FindErrorForm and an
        /// HTML form is closed directly.
        /// </summary>
        public void Close(ChooseButtonsTest button)
        {
            if (_form is ExceptionMessageBoxForm2)
                TestingUtils.FindErrorForm();

            if (_form is HtmlForm)
                TestingUtils.SynchronizeClose(_form);

            if (_form is ChooseForm)
                ChooseFormButtonClick(button);

            // The pause gives the clicked or closed form time to react before FindErrorForm looks
            // for any error box the close raised. For an error box this is its second
            // FindErrorForm call.
            Thread.Sleep(300);

            TestingUtils.FindErrorForm();
        }

        /// <summary>
        /// Each value selects the captions ChooseFormButtonClick looks for: Yes, No, Cancel and Ok
        /// map to one caption each, and the Or values map to two or three.
        /// </summary>
        public enum ChooseButtonsTest
        {
            Yes,
            No,
            Cancel,
            Ok,
            OkOrYes,
            OkOrNo,
            OkOrCancel,
            NoOrOkOrCancel
        }
    }
}
