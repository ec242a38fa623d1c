/*
 * Lets tests detect and close a FormConfigurationEdit2. Unlike the other views, Opened does not
 * wait for a fog to clear: it stores the form and registers it in TestingForms at once. A
 * ChooseForm is closed and an error box goes to FindErrorForm, each giving false. Close depends on
 * the form kept by a successful Opened.
 */
namespace Allabex.DWH2.Testing.WinViews
{
	using TestingUtils = Allabex.DWH2.Testing.TestingUtils;
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using Allabex.Core.DomainModels.Framework;
	using Allabex.Core.Testing;
	using Allabex.Core.Testing.Data.UI.Tools.Properties;
	using Allabex.Core.Testing.Tools;
	using Allabex.Core.WinViews.Forms;
	using Allabex.Core.WinViews.UI.Abstract;
	using Allabex.Framework.DomainModels;
	using Allabex.Meta.WinViews.UI;

	/// <summary>
	/// Класс предоставляет тестовый доступ корректному заполнению формы <see cref="FormConfigurationEdit2"/>.
	/// </summary>
	public class FormConfigurationEdit2Test
	{
		private FormConfigurationEdit2 _form;

		#region Properties

		public bool Opened
		{
			get
			{
				var form = TestingUtils.GetOpenForms(new List<Type>() { typeof(FormConfigurationEdit2), typeof(ChooseForm), typeof(ExceptionMessageBoxForm2) });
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
				if (form is FormConfigurationEdit2)
				{
					// No fog polling here, so true may be returned while the form is still
					// loading.
					_form = form as FormConfigurationEdit2;
					TestingUtils.Synchronize(d => TestingForms.Add(new StructForm(_form.Handle, _form.GetType())));
					return true;
				}
				return false;
			}
		}
		#endregion

		public void Close()
		{
			TestingUtils.SynchronizeClose(_form);
		}
	}
}
