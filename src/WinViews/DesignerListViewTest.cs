/*
 * Drives the designer's list of forms: it locates the DesignerListView, waits for it to unfog,
 * presses its toolbar tools by caption and picks a random row of its grid. The constructor already
 * looks the view up, and Opened looks it up again and replaces _form, handling a choice dialog or
 * error box found instead. Each public toolbar method passes one caption constant to Click. Click
 * finds the tool through TestingUtils.Find and reports whether it exists and was clicked.
 */
using System;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.WinViews.UI;
using Allabex.DWH2.Designer.Controls;
using Allabex.DWH2.WinViews.UI;

namespace Allabex.DWH2.Testing.WinViews
{
    public class DesignerListViewTest
    {
        /// <summary>
        /// Captions of the toolbar tools. Click passes them to TestingUtils.Find unchanged, so they
        /// have to match the tool captions exactly.
        /// </summary>
        private const string TOOLBUTTONCREATE = "Создать...";

        private const string TOOLBUTTONEDIT = "Редактировать";

        private const string TOOLBUTTONDELETE = "Удалить";

        private const string TOOLBUTTONCLONE = "Клонировать";

        private const string TOOLBUTTONDEFAULT = "Форма по умолчанию";

        private const string TOOLBUTTONREFRESH = "Обновить";

        private const string TOOLBUTTONACCESS = "Доступ к формам";

        private DesignerListView _form;

        public DesignerListViewTest()
        {
            try
            {
                // A lookup that returns another type or null leaves _form null without an
                // exception. Only an exception from FindOpenForm is wrapped with the view's type
                // name.
                _form = TestingUtils.FindOpenForm(typeof (DesignerListView)) as DesignerListView;
            }
            catch (Exception exception)
            {
                throw new Exception("Не найдена форма \"" + typeof (DesignerListView).Name +
                                     "\"", exception);
            }
        }
        public bool Opened
        {
            get
            {
                System.Windows.Forms.Form form = TestingUtils.GetOpenForms(new System.Collections.Generic.List<Type>
                {
                    typeof (DesignerListView),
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

                if (form is DesignerListView)
                {
                    var view = form as DesignerListView;

                    // Allows up to 60 sleeps of 500 ms, about 30 seconds, with an error-box check
                    // on every pass. The view is registered even if it is still fogged when the
                    // count runs out.
                    var unfogedCycle = 60;

                    while (view.HostContainer.IsFogged)
                    {
                        TestingUtils.FindErrorForm();

                        if (unfogedCycle <= 0)
                            break;
                        unfogedCycle--;
                        System.Threading.Thread.Sleep(500);
                    }

                    _form = view;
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

        public DwhGrid DwhGrid
        {
            get
            {
                return _form.DwhGridQa;
            }
        }

        public void Close()
        {
            TestingUtils.SynchronizeClose(_form);
        }

        /// <summary>
        /// Adds a 500 ms pause before and after TestingUtils.WaitUnFog, one second in all on top of
        /// the wait itself.
        /// </summary>
        public void WaitUnFog()
        {
            System.Threading.Thread.Sleep(500);

            TestingUtils.WaitUnFog(_form);

            System.Threading.Thread.Sleep(500);
        }

        /// <summary>
        /// Returns false when no tool has the caption or Clicking reports failure, and true only
        /// when the click succeeded. Any exception is rethrown wrapped, with the tool caption in
        /// the message.
        /// </summary>
        private bool Click(string toolName)
        {
            try
            {
                ToolBase toolBase = TestingUtils.Find(_form, toolName);

                if (toolBase != null)
                {
                    if (!TestingUtils.Clicking(toolBase))
                        return false;

                    return true;
                }

                return false;
            }
            catch (Exception exception)
            {
                throw new Exception(@"Возникло исключение во время нажатия на кнопку """ + toolName + @""" на форме """ +
                                     typeof (MainForm).Name + @"""", exception);
            }
        }

        public bool Create()
        {
            return Click(TOOLBUTTONCREATE);
        }

        public bool Edit()
        {
            return Click(TOOLBUTTONEDIT);
        }

        public bool Delete()
        {
            return Click(TOOLBUTTONDELETE);
        }

        public bool Clone()
        {
            return Click(TOOLBUTTONCLONE);
        }

        public bool Default()
        {
            return Click(TOOLBUTTONDEFAULT);
        }

        public bool Refresh()
        {
            return Click(TOOLBUTTONREFRESH);
        }

        public bool Access()
        {
            return Click(TOOLBUTTONACCESS);
        }

        public bool SelectRandomForm()
        {
            string caption;
            // caption is used only when an item was selected; it is reported through
            // ProcessUtils.SendProcessInfo before returning true.
            if (TestingUtils.SelectRandomItem(DwhGrid, out caption))
            {
                ProcessUtils.SendProcessInfo(@"Выделяем произвольную форму " + caption + @".");
                return true;
            }

            return false;
        }
    }
}
