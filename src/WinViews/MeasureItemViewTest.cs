/*
 * Test wrapper for the measure item form. Opened finds the form, waits for it to stop being fogged
 * and stores it. The text editor properties, Save and Close then work on the stored form. Save
 * clicks the save tool through Click, which reports false when the tool is missing or the click
 * fails.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.Core.WinViews.Forms;
using Allabex.DWH2.WinViews.Controls;
using Allabex.DWH2.WinViews.UI;

#endregion

namespace Allabex.DWH2.Testing.WinViews
{
    public class MeasureItemViewTest
    {
        #region Константы

        /// <summary>
        /// The menu part and the item part of this path are the same caption.
        /// </summary>
        private const string TOOLBUTTONSAVE = "Сохранить...|Сохранить...";

        #endregion

        #region Поля

        /// <summary>
        ///     Класс формы
        /// </summary>
        private MeasureItemView _form;

        #endregion

        /// <summary>
        ///     Открыта ли форма?
        /// </summary>
        public bool Opened
        {
            get
            {
                Form form;
                // Up to four lookups with no pause, as i counts down from 3.
                var i = 3;
                do
                {
                    form = TestingUtils.GetOpenForms(new List<Type>
                    {
                        typeof(MeasureItemView),
                        typeof(ChooseForm),
                        typeof(ExceptionMessageBoxForm2)
                    });
                } while (form == null && i-- > 0);

                if (form is ChooseForm)
                {
                    // Here the choice dialog is closed by calling Form.Close directly on the
                    // calling thread, not through SynchronizeClose.
                    form.Close();
                    return false;
                }

                if (form is ExceptionMessageBoxForm2)
                {
                    TestingUtils.FindErrorForm();
                    return false;
                }

                if (form is MeasureItemView)
                {
                    var view = form as MeasureItemView;
                    // Fog wait: each pass checks for an error form and then sleeps 500 ms, for at
                    // most 60 sleeps, about 30 seconds. After that the loop breaks, and the form
                    // is stored and reported as open even if it is still fogged.
                    i = 60;
                    while (view.HostContainer.IsFogged)
                    {
                        TestingUtils.FindErrorForm();
                        if (i <= 0) break;
                        i--;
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
        ///     Cодержимое
        /// </summary>
        public MultilineTextEditor TextName
        {
            get
            {
                // TextName, TextType and TextCode all read _form, so they need an earlier true
                // result from Opened.
                return _form.TextNameQA;
            }
        }

        /// <summary>
        ///     Содержимое
        /// </summary>
        public LabelTextEditor TextType
        {
            get
            {
                return _form.TextTypeQA;
            }
        }

        /// <summary>
        ///     Содержимое
        /// </summary>
        public LabelTextEditor TextCode
        {
            get
            {
                return _form.TextCodeQA;
            }
        }

        /// <summary>
        ///     Закрыть форму
        /// </summary>
        public void Close()
        {
            // Closes the form stored by the last successful Opened.
            TestingUtils.SynchronizeClose(_form);
        }

        /// <summary>
        ///     Клик по кнопке контрола
        /// </summary>
        private bool Click(string toolName)
        {
            try
            {
                // Returns false when the tool is not found or Clicking fails. Exceptions are
                // rethrown wrapped with the tool path.
                var tool = TestingUtils.Find(_form, toolName);
                if (tool != null)
                {
                    if (!TestingUtils.Clicking(tool))
                        return false;

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                throw new Exception("Возникло исключение во время нажатия на кнопку \"" + toolName +
                                    "\" на форме \"" + "MainForm" + "\"", ex);
            }
        }
        /// <summary>
        ///     Сохранить
        /// </summary>
        public bool Save()
        {
            return Click(TOOLBUTTONSAVE);
        }
    }
}
