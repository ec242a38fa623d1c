/*
 * Gives tests a handle on an open DocumentEditView. The Opened getter looks among the open forms
 * for this view, a ChooseForm or an ExceptionMessageBoxForm2. It closes a ChooseForm or hands an
 * error box to FindErrorForm, and in either case returns false. If it finds the view, it waits for
 * the view's fog to lift, stores the view in _form and registers it in TestingForms. Close acts on
 * that stored form, so Opened must have returned true first.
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
	/// Класс предоставляет тестовый доступ корректному заполнению формы <see cref="DocumentEditView"/>.
	/// </summary>
	public class DocumentEditViewTest
	{
		private DocumentEditView _form;

		#region Properties

		public bool Opened
		{
			get
			{
				var form = TestingUtils.GetOpenForms(new List<Type>() { typeof(DocumentEditView), typeof(ChooseForm), typeof(ExceptionMessageBoxForm2) });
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
				if (form is DocumentEditView)
				{
					var viewForm = form as DocumentEditView;

					// The wait allows 60 sleeps of 500 ms, about 30 seconds, checking for error
					// forms each time. After that the loop breaks, and true is still returned even
					// if the view is fogged.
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
				// Reached when none of the three form types was found.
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
