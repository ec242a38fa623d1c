/*
 * Test access to an EntityGenerateView. Opened locates the view and waits for it to unfog, keeping
 * it in _form. The tree properties, WaitUnFog, Generate and Close all read that field, so Opened
 * must succeed first. Generate presses the button captioned TOOLBUTTONGENERATE through Click.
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
	using Allabex.Core.Testing.Views.AutoGenerate;
	using Allabex.Core.WinViews.DataBind;
	using Allabex.Core.WinViews.Forms;
	using Allabex.Core.WinViews.UI;
	using Allabex.Core.WinViews.UI.Abstract;
	using Allabex.DWH2.Designer.Controls;
	using Allabex.DWH2.WinViews.Controls.Designers;
	using Allabex.DWH2.WinViews.UI;

	using StructForm = Allabex.Core.Testing.Data.UI.Tools.Properties.StructForm;

	/// <summary>
	/// Класс предоставляет тестовый доступ корректному заполнению формы <see cref="EntityGenerateView"/>.
	/// </summary>
	public class EntityGenerateViewTest
	{
		private const string TOOLBUTTONGENERATE = "Сгенерировать структуру макета";

		private EntityGenerateView _form;

		#region Properties

		public bool Opened
		{
			get
			{
				var form = TestingUtils.GetOpenForms(new List<Type>() { typeof(EntityGenerateView), typeof(ChooseForm), typeof(ExceptionMessageBoxForm2) });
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
				if (form is EntityGenerateView)
				{
					var viewForm = form as EntityGenerateView;

					// Up to 60 sleeps of 500 ms (≈30 s). The view is then reported as opened even
					// if it is still fogged.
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

		public DynamicStructureTree DynamicStructureTree
		{
			get { return _form.DynamicStructureTreeQa; }
		}
		/// <summary>
		/// Returns the same object as DynamicStructureTree, DynamicStructureTreeQa, typed as
		/// StyledTree.
		/// </summary>
		public StyledTree LogicalStructureTree
		{
			get
			{
				return _form.DynamicStructureTreeQa;
			}
		}

		#endregion

		public void Close()
		{
			TestingUtils.SynchronizeClose(_form);

		}

		/// <summary>
		/// Uses WaitUnFogLong rather than the WaitUnFog that the other list views call.
		/// </summary>
		public void WaitUnFog()
		{
			TestingUtils.WaitUnFogLong(_form);
		}
		/// <summary>
		/// Returns false when no button with the caption exists or Clicking fails. Exceptions are
		/// rethrown with the caption in the message and the original as the inner exception.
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
		public bool Generate()
		{
			return Click(TOOLBUTTONGENERATE);
		}
	}
}
