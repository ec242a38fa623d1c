/*
 * Drives an open choice dialog from a test: Opened finds it and registers its handle, and NoClick,
 * OkClick and YesClick press a button by its caption. Each click method runs on the main thread
 * through MainThreadSynchronizationContext.Send and scans the dialog's button panel. It sends a
 * left mouse click to the centre of every button whose text equals the wanted caption, then waits
 * 300 ms and checks for an error box. All three click methods use _form, so Opened must have
 * returned true before any of them is called.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Allabex.Core.Multithreading.SynchronizationContexts;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.Core.WinViews.Forms;

namespace Allabex.DWH2.Testing.WinViews
{
    public class ChooseFormTest
    {
        /// <summary>
        /// Set only when Opened finds a ChooseForm; the click methods read it without a null check.
        /// </summary>
        private ChooseForm _form;

        public bool Opened
        {
            get
            {
                // The as cast yields null when the returned form is not a ChooseForm, and Opened
                // then returns false without changing _form.
                var form = TestingUtils.GetOpenForm(10) as ChooseForm;
                if (form == null)
                    return false;

                // Registration reads Handle and so is sent to the main thread. An exception there
                // is discarded and the dialog is still stored.
                MainThreadSynchronizationContext.Send(delegate
                                                          {
                                                              try
                                                              {
                                                                  TestingForms.Add(
                                                                      new StructForm(form.Handle, form.GetType()));
                                                              }
                                                              catch (Exception)
                                                              {
                                                              }
                                                          }, null);

                _form = form;

                return true;
            }
        }

        /// <summary>
        /// Clicks the button captioned "Нет", the same caption AnyFormTest uses for
        /// ChooseButtonsTest.No.
        /// </summary>
        public void NoClick()
        {
            MainThreadSynchronizationContext.Send(delegate
                                                      {
                                                          // The panel's controls are enumerated on the main
                                                          // thread because WinForms controls belong to the
                                                          // thread that created them. Controls that are not
                                                          // buttons are skipped.
                                                          foreach (object control in _form.Panelbutton.Controls)
                                                          {
                                                              if (control is Button &&
                                                                  (control as Button).Text == @"Нет")
                                                              {
                                                                  // The click point is the button's centre in screen
                                                                  // coordinates: the origin converted by PointToScreen
                                                                  // plus half the width and height. For example,
                                                                  // origin (10,5) with a 100x30 button gives (60,20).
                                                                  var point = (control as Button).PointToScreen(new Point());
                                                                  point.X += (control as Button).Width / 2;
                                                                  point.Y += (control as Button).Height / 2;

                                                                  // A mouse click is simulated at that point rather
                                                                  // than calling the button's handler. If two buttons
                                                                  // share the caption, both are clicked.
                                                                  TestingUtils.MouseClick(point,
                                                                                          MouseButtons.Left,
                                                                                          false);
                                                              }
                                                          }
                                                      }, null
            );

            // The pause lets the dialog process the click before FindErrorForm looks for an error
            // box the choice may have raised.
            Thread.Sleep(300);

            TestingUtils.FindErrorForm();
        }

        /// <summary>
        /// Same steps as NoClick, matching the caption "ОК".
        /// </summary>
        public void OkClick()
        {
            MainThreadSynchronizationContext.Send(delegate
                                                      {
                                                          foreach (object control in _form.Panelbutton.Controls)
                                                          {
                                                              if (control is Button &&
                                                                  (control as Button).Text == @"ОК")
                                                              {
                                                                  var point = (control as Button).PointToScreen(new Point());
                                                                  point.X += (control as Button).Width / 2;
                                                                  point.Y += (control as Button).Height / 2;

                                                                  TestingUtils.MouseClick(point,
                                                                                          MouseButtons.Left,
                                                                                          false);
                                                              }
                                                          }
                                                      }, null
            );

            Thread.Sleep(300);

            TestingUtils.FindErrorForm();
        }

        /// <summary>
        /// Same steps as NoClick, matching the caption "Да".
        /// </summary>
        public void YesClick()
        {
            MainThreadSynchronizationContext.Send(delegate
                                                      {
                                                          foreach (object control in _form.Panelbutton.Controls)
                                                          {
                                                              if (control is Button &&
                                                                  (control as Button).Text == @"Да")
                                                              {
                                                                  var point = (control as Button).PointToScreen(new Point());
                                                                  point.X += (control as Button).Width / 2;
                                                                  point.Y += (control as Button).Height / 2;

                                                                  TestingUtils.MouseClick(point,
                                                                                          MouseButtons.Left,
                                                                                          false);
                                                              }
                                                          }
                                                      }, null
            );

            // If no button carries the caption, no click happens and only the pause and the error
            // check run.
            Thread.Sleep(300);

            TestingUtils.FindErrorForm();
        }
    }
}
