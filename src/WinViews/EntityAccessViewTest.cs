/*
 * Checks for and closes an EntityAccessView in UI tests. Opened looks for this view, a ChooseForm
 * or an ExceptionMessageBoxForm2 among open forms. It closes a ChooseForm or calls FindErrorForm
 * on an error box, returning false for both. If the access view is found, it waits while its host
 * container is fogged, then stores it in _form and records it in TestingForms. Close relies on
 * that stored form, so call it only after Opened returned true.
 */
namespace Allabex.DWH2.Testing.WinViews
{
	using TestingUtils = Allabex.DWH2.Testing.TestingUtils;
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using System.Windows.Forms;

	using Infragistics.Shared;
	using Infragistics.Win.UltraWinTree;

	using Allabex.Core.DomainModels.Framework;
	using Allabex.Core.Testing;
	using Allabex.Core.Testing.Data.UI.Tools.Properties;
	using Allabex.Core.Testing.Tools;
	using Allabex.Core.Testing.Tools.Grid;
	using Allabex.Core.WinViews.Forms;
	using Allabex.Core.WinViews.UI.Abstract;
	using Allabex.Core.WinViews.UI.Tools;
	using Allabex.DWH2.WinViews.UI;

	using StructForm = Allabex.Core.Testing.Data.UI.Tools.Properties.StructForm;

	/// <summary>
	/// Класс предоставляет тестовый доступ корректному заполнению формы <see cref="EntityAccessView"/>.
	/// </summary>
	public class EntityAccessViewTest
	{
		private EntityAccessView _form;

		#region Properties

		public bool Opened
		{
			get
			{
				var form = TestingUtils.GetOpenForms(new List<Type>() { typeof(EntityAccessView), typeof(ChooseForm), typeof(ExceptionMessageBoxForm2) });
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
				if (form is EntityAccessView)
				{
					var viewForm = form as EntityAccessView;

					// The wait is bounded at 60 × 500 ms ≈ 30 s. When retries are used up the loop
					// breaks, and true is returned even if fog remains.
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
