/*
 * Lets a test wait for a DocumentListView to open and then close it. Opened checks the open forms:
 * a ChooseForm is closed and an error box goes to FindErrorForm, and both give false. The list
 * view itself is waited on until its host container stops being fogged. It is then kept in _form
 * and recorded in TestingForms on the UI thread through Synchronize. Close uses the kept form and
 * needs a prior true from Opened.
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
	/// Класс предоставляет тестовый доступ корректному заполнению формы <see cref="DocumentListView"/>.
	/// </summary>
	public class DocumentListViewTest
	{
		private DocumentListView _form;

		#region Properties

		public bool Opened
		{
			get
			{
				var form = TestingUtils.GetOpenForms(new List<Type>() { typeof(DocumentListView), typeof(ChooseForm), typeof(ExceptionMessageBoxForm2) });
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
				if (form is DocumentListView)
				{
					var viewForm = form as DocumentListView;

					// Bounded polling: 60 × 500 ms ≈ 30 s. When retries reaches 0 the loop exits,
					// and the view is accepted as opened whatever its fog state.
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
