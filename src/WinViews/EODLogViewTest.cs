/*
 * Detects and closes an open EODLogView for UI tests. Opened asks for open forms of three types.
 * It dismisses a ChooseForm or passes an error box to FindErrorForm, and returns false for both.
 * For the log view it polls the fog flag, then keeps the form and adds it to TestingForms. Close
 * later closes that same form, so it depends on an earlier successful Opened.
 */
namespace Allabex.DWH2.Testing.WinViews
{
	using TestingUtils = Allabex.DWH2.Testing.TestingUtils;
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using Allabex.Core.Testing;
	using Allabex.Core.Testing.Data.UI.Tools.Properties;
	using Allabex.Core.Testing.Tools;
	using Allabex.Core.WinViews.Forms;
	using Allabex.Core.WinViews.UI.Abstract;
	using Allabex.Core.WinViews.UI.Tools;
	using Allabex.DWH2.WinViews.UI;

	/// <summary>
	/// Класс предоставляет тестовый доступ корректному заполнению формы <see cref="EODLogView"/>.
	/// </summary>
	public class EODLogViewTest
	{
		private EODLogView _form;

		#region Properties

		public bool Opened
		{
			get
			{
				var form = TestingUtils.GetOpenForms(new List<Type>() { typeof(EODLogView), typeof(ChooseForm), typeof(ExceptionMessageBoxForm2) });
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
				if (form is EODLogView)
				{
					var viewForm = form as EODLogView;

					// At most 60 half-second pauses, roughly 30 s. The form is accepted even if
					// fog remains after them.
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
