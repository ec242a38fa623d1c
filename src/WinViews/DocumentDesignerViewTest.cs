/*
 * Wraps the document designer view for tests. Opened finds it, waits for it to unfog and registers
 * it; the properties hand out its code and name editors, attribute property grid and structure
 * tree; Save and Include act on it. A choice dialog or error box open in its place is closed or
 * passed to FindErrorForm, and Opened then returns false. Everything after Opened reads _form, so
 * the view must have been found first.
 */
using System;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.WinViews.UI;
using Allabex.DWH2.WinViews.Controls;
using Allabex.DWH2.WinViews.Controls.Designers.DocumentDesigner;
using Allabex.DWH2.WinViews.UI;

namespace Allabex.DWH2.Testing.WinViews
{
    public class DocumentDesignerViewTest
    {
        /// <summary>
        /// Passed to TestingUtils.Find as one string, pipe included; Save returns false when no
        /// tool matches it.
        /// </summary>
        private const string TOOLBUTTONSAVE = "Сохранить...|Сохранить...";
        
        private DocumentDesignerView _form;

        public bool Opened
        {
            get
            {
                System.Windows.Forms.Form form = TestingUtils.GetOpenForms(new System.Collections.Generic.List<Type>
                {
                    typeof (DocumentDesignerView),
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

                if (form is DocumentDesignerView)
                {
                    var view = form as DocumentDesignerView;

                    // Allows at most 60 half-second sleeps, about 30 seconds, then the view is
                    // stored and registered even if still fogged. Each pass first looks for an
                    // error box.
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

        public LabelTextEditor TextCode
        {
            get
            {
                return _form.TextCodeQa;
            }
        }

        public MultilineTextEditor TextName
        {
            get
            {
                return _form.TextNameQa;
            }
        }

        public KSStyledPropertyGrid AttributePropertyGrid
        {
            get
            {
                return _form.AttributePropertyGridQa;
            }
        }

        public DocumentStructureTree StructureTree
        {
            get
            {
                return _form.StructureTreeQa;
            }
        }

        public void Close()
        {
            TestingUtils.SynchronizeClose(_form);
        }

        public void WaitUnFog()
        {
            // Unlike the list view wrapper, no pauses are added around the wait.
            TestingUtils.WaitUnFog(_form);
        }

        /// <summary>
        /// Looks the tool up on the stored view and clicks it, returning false when it is missing
        /// or Clicking fails and true otherwise. Exceptions are rethrown wrapped, with the tool
        /// caption in the message.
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
                                     typeof(MainForm).Name + @"""", exception);
            }
        }

        public bool Save()
        {
            return Click(TOOLBUTTONSAVE);
        }

        /// <summary>
        /// Delegates to the structure tree's own Include for the given node and returns its result.
        /// StructureTree reads _form, so Opened must have succeeded.
        /// </summary>
        public bool Include(Infragistics.Win.UltraWinTree.UltraTreeNode node)
        {
            return StructureTree.Include(node);
        }
    }
}
