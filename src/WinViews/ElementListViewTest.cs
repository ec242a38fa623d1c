/*
 * Gives tests access to an ElementListView. Opened finds and stores the view after waiting for its
 * fog. DwhGrid, WaitUnFog, Close and Create then all work on that stored form. Create presses the
 * toolbar button whose caption is TOOLBUTTONCREATE through the private Click helper.
 */
namespace Allabex.DWH2.Testing.WinViews
{
	using TestingUtils = Allabex.DWH2.Testing.TestingUtils;
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using Infragistics.Shared;
	using Infragistics.Win.UltraWinToolbars;

	using Allabex.Core.DomainModels.Framework;
	using Allabex.Core.Testing;
	using Allabex.Core.Testing.Data.UI.Tools.Properties;
	using Allabex.Core.Testing.Tools;
	using Allabex.Core.WinViews.Forms;
	using Allabex.Core.WinViews.UI;
	using Allabex.Core.WinViews.UI.Abstract;
	using Allabex.Core.WinViews.UI.Tools;
	using Allabex.Core.WinViews.UI.Views.Filter;
	using Allabex.DWH2.Designer.Controls;
	using Allabex.DWH2.WinViews.UI;

	using StructForm = Allabex.Core.Testing.Data.UI.Tools.Properties.StructForm;

	/// <summary>
	/// Класс предоставляет тестовый доступ корректному заполнению формы <see cref="ElementListView"/>.
	/// </summary>
	public class ElementListViewTest
	{
		private ElementListView _form;

		/// <summary>
		/// The ellipsis is part of the caption passed to TestingUtils.Find.
		/// </summary>
		private const string TOOLBUTTONCREATE = "Создать...";

		#region Properties

		public bool Opened
		{
			get
			{
				var form = TestingUtils.GetOpenForms(new List<Type>() { typeof(ElementListView), typeof(ChooseForm), typeof(ExceptionMessageBoxForm2) });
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
				if (form is ElementListView)
				{
					var viewForm = form as ElementListView;

					// At most 60 half-second sleeps (about 30 s). Afterwards the view is accepted
					// regardless of its fog state.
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

		public DwhGrid DwhGrid
		{
			get
			{
				return _form.DwhGridQa;
			}
		}
		#endregion

		#region Methods
		public void Close()
		{
			TestingUtils.SynchronizeClose(_form);
		}

		public void WaitUnFog()
		{
			// The 500 ms pauses before and after TestingUtils.WaitUnFog add about one second to
			// each call.
			System.Threading.Thread.Sleep(500);
			TestingUtils.WaitUnFog(_form);
			System.Threading.Thread.Sleep(500);
		}
		/// <summary>
		/// Returns false if the button is not found or Clicking returns false. Exceptions are
		/// wrapped with the caption in the message, and the original is kept as the inner
		/// exception.
		/// </summary>
		private bool Click(string toolName)
		{
			try
			{
				var toolButton = TestingUtils.Find(_form, toolName);
				if (toolButton != null)
				{
					if (!TestingUtils.Clicking(toolButton))
					{
						return false;
					}
					return true;
				}
				return false;
			}
			catch (Exception ex)
			{
				throw new Exception("Возникло исключение во время нажатия на кнопку \"" + toolName + "\" на форме \"" + typeof(MainForm).Name + "\"", ex);
			}
		}


		public bool Create()
		{
			return Click(TOOLBUTTONCREATE);
		}
		#endregion
	}
}
