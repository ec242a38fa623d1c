using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.Testing.Tools;
using Allabex.DWH2.DataModel.Data.VirtualObjects;
using Allabex.DWH2.WinViews.UI;
using Allabex.Core.Testing.Data.UI.Tools.Properties;

namespace Allabex.DWH2.Testing.WinViews
{
    /// <summary>
    /// Test wrapper for the HTML message form, which exposes its Ignore and Close buttons.
    /// </summary>
    public class HtmlFormTest
    {
        #region Поля и константы

        /// <summary>
        /// Форма.
        /// </summary>
        private Core.WinViews.Forms.HtmlForm _form;

        #endregion Поля и константы

        /// <summary>
        /// Проверка, что форма открыта.
        /// </summary>
        public bool Opened
        {
            get
            {
                // Проверка на наличие выбора достижений / типов показателей среди открытых форм
                var form = TestingUtils.GetOpenForms(new List<Type>
                {
                    typeof(Core.WinViews.Forms.HtmlForm),
                    typeof(ChooseForm),
                    typeof(ExceptionMessageBoxForm2),
                });

                // A choice dialog is closed, and the HTML form is reported as not open.
                if (form is ChooseForm)
                {
                    TestingUtils.SynchronizeClose(form);
                    return false;
                }

                // An error box goes to FindErrorForm, and Opened returns false.
                if (form is ExceptionMessageBoxForm2)
                {
                    TestingUtils.FindErrorForm();
                    return false;
                }

                if (form is Core.WinViews.Forms.HtmlForm)
                {
                    // HTML-форма
                    // Unlike the view wrappers, this one does not wait for fog. The form is
                    // registered as soon as it is found.
                    _form = (Core.WinViews.Forms.HtmlForm)form;
                    TestingUtils.Synchronize(d =>
                        TestingForms.Add(new StructForm(_form.Handle, _form.GetType())));

                    return true;
                }

                return false;
            }
        }

        public UltraButton BtnIgnore
        {
            get { return _form.btnIgnoreQA;}
        }

        public UltraButton BtnClose
        {
            get { return _form.btnCloseQA; }
        }

        /// <summary>
        /// Закрыть.
        /// </summary>
        public void Close()
        {
            TestingUtils.SynchronizeClose(_form);
        }
    }
}
