/*
 * Finds an open AttributeTypeForm, registers it in TestingForms and exposes its editors, tree and
 * OK button to tests through the form's QA members. Opened repeats the form search a few times. If
 * a choice dialog or an error box is found instead, it closes the dialog or hands the box to
 * FindErrorForm, and it stores only an AttributeTypeForm. The control properties and Close all
 * read _form, so Opened must have returned true first, otherwise they dereference null.
 */
using System;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.DWH2.Designer.Controls;
using Allabex.DWH2.WinViews.Forms;
using Allabex.Core.WinViews.Forms;
using Infragistics.Win.Misc;

namespace Allabex.DWH2.Testing.WinViews
{
    public class AttributeTypeFormTest
    {
        private AttributeTypeForm _form;

        public bool Opened
        {
            get
            {
                System.Windows.Forms.Form form;
                // The search runs at most four times back to back with no pause. After the first
                // miss, cycle goes 3, 2, 1, 0, and the miss seen at 0 ends the loop with form
                // still null.
                var cycle = 3;
                while (true)
                {
                    form = TestingUtils.GetOpenForms(new System.Collections.Generic.List<Type>
                                                         {
                                                             typeof (AttributeTypeForm),
                                                             typeof (ChooseForm),
                                                             typeof (ExceptionMessageBoxForm2)
                                                         });
                    if (form != null)
                        break;

                    if (cycle <= 0)
                        break;
                    cycle--;
                }

                // A null form matches none of the type tests below, so the getter falls through to
                // false.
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

                if (form is AttributeTypeForm)
                {
                    _form = form as AttributeTypeForm;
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

        public StyledTree TypesTree
        {
            get
            {
                // These properties return the form's controls as they are and read _form on each
                // call, so after another successful Opened they refer to the new form.
                return _form.TypesTreeQA;
            }
        }

        public UltraComboEditor ComboDataType
        {
            get
            {
                return _form.ComboDataTypeQA;
            }
        }

        public UltraOptionSet OptionLength
        {
            get
            {
                return _form.OptionLengthQA;
            }
        }

        public UltraNumericEditor NumericFract
        {
            get
            {
                return _form.NumericFractQA;
            }
        }

        public UltraNumericEditor NumericWhole
        {
            get
            {
                return _form.NumericWholeQA;
            }
        }

        public UltraButton ButtonOk
        {
            get
            {
                return _form.ButtonOKQA;
            }
        }

        public void Close()
        {
            TestingUtils.SynchronizeClose(_form);
        }
    }
}
