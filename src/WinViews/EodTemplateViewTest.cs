/*
 * Lets tests detect and close an EodTemplateView. Opened checks the open forms, closes a
 * ChooseForm or hands an error box to FindErrorForm, and returns false in both cases. When the
 * view itself is open, it waits for the fog to clear, keeps the form in _form and adds it to
 * TestingForms on the UI thread. Close closes the kept form and needs a previous true from Opened.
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
	/// Класс предоставляет тестовый доступ корректному заполнению формы <see cref="EodTemplateView"/>.
	/// </summary>
	public class EodTemplateViewTest
	{
		private EodTemplateView _form;
		#region Properties

		public bool Opened
		{
			get
			{
				var form = TestingUtils.GetOpenForms(new List<Type>() { typeof(EodTemplateView), typeof(ChooseForm), typeof(ExceptionMessageBoxForm2) });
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
				if (form is EodTemplateView)
				{
					var viewForm = form as EodTemplateView;

					// 60 checks with 500 ms sleeps cap the wait at about 30 s. The loop then
					// breaks, and the view still counts as opened.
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
