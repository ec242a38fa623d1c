/*
 * Test accessor for an ElementItemView. Opened checks which of three form types is open. A
 * ChooseForm is closed and an error box is passed to FindErrorForm, both returning false.
 * Otherwise the item view is given time to unfog, then saved in _form and added to TestingForms
 * via Synchronize. Close closes the saved form and therefore requires a prior true from Opened.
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
	using Allabex.DWH2.WinViews.UI;

	/// <summary>
	/// Класс предоставляет тестовый доступ корректному заполнению формы <see cref="ElementItemView"/>.
	/// </summary>
	public class ElementItemViewTest
	{
		private ElementItemView _form;

		#region Properties

		public bool Opened
		{
			get
			{
				var form = TestingUtils.GetOpenForms(new List<Type>() { typeof(ElementItemView), typeof(ChooseForm), typeof(ExceptionMessageBoxForm2) });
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
				if (form is ElementItemView)
				{
					var viewForm = form as ElementItemView;

					// Polls up to 60 times at 500 ms intervals (≈30 s), checking for error forms
					// each time. It breaks out after that and returns true even if the view is
					// still fogged.
					var retries = 60;
					while (viewForm.HostContainer.IsFogged)
					{
						TestingUtils.FindErrorForm();
						if (retries <= 0)
						{
							break;
						}
						retries--;
						System.Threading.Thread.Sleep(500);
					}

					_form = viewForm;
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
