/*
 * Drives an EODTemplatesListView from tests. Opened finds the view among open forms, waits for its
 * fog to clear and keeps it in _form. The members that act on the view all use that stored form,
 * so Opened must succeed before them. These members are the toolbar wrappers, DwhGrid, WaitUnFog,
 * SelectRandomTemplate and Close. Each toolbar wrapper passes one caption constant to Click, which
 * finds the button by that text and presses it.
 */
namespace Allabex.DWH2.Testing.WinViews
{
	using TestingUtils = Allabex.DWH2.Testing.TestingUtils;
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using Infragistics.Shared;
	using Infragistics.Win.UltraWinToolbars;

	using Allabex.Core.Testing;
	using Allabex.Core.Testing.Data.UI.Tools.Properties;
	using Allabex.Core.Testing.Tools;
	using Allabex.Core.WinViews.Forms;
	using Allabex.Core.WinViews.UI;
	using Allabex.Core.WinViews.UI.Abstract;
	using Allabex.Core.WinViews.UI.Tools;
	using Allabex.DWH2.Designer.Controls;
	using Allabex.DWH2.WinViews.UI;

	using ProcessUtils = Allabex.Core.Testing.Tools.ProcessUtils;

	/// <summary>
	/// Класс предоставляет тестовый доступ корректному заполнению формы <see cref="EODTemplatesListView"/>.
	/// </summary>
	public class EODTemplatesListViewTest
	{
		private EODTemplatesListView _form;
		/// <summary>
		/// Button captions are passed unchanged to TestingUtils.Find, so they must match the
		/// toolbar text exactly.
		/// </summary>
		private const string TOOLBUTTONCREATE = "Создать";
		private const string TOOLBUTTONEDIT = "Редактировать";
		private const string TOOLBUTTONCLONE = "Клонировать";
		private const string TOOLBUTTONDELETE = "Удалить";
		private const string TOOLBUTTONPRINT = "Печать";
		private const string TOOLBUTTONEXPORT = "Экспорт";
		private const string TOOLBUTTONIMPORT = "Импорт";
		private const string TOOLBUTTONRUN = "Запустить";
		private const string TOOLBUTTONLOG = "Лог";
		private const string TOOLBUTTONREFRESH = "Обновить";

		#region Properties

		public bool Opened
		{
			get
			{
				var form = TestingUtils.GetOpenForms(new List<Type>() { typeof(EODTemplatesListView), typeof(ChooseForm), typeof(ExceptionMessageBoxForm2) });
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
				if (form is EODTemplatesListView)
				{
					var viewForm = form as EODTemplatesListView;

					// 60 retries × 500 ms gives about 30 s of waiting. After the last retry the
					// loop breaks, and the view is still reported as opened.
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
		/// <summary>
		/// Exposes the view's grid through DwhGridQa. It reads _form, so it is usable only after
		/// Opened returned true.
		/// </summary>
		public DwhGrid DwhGrid
		{
			get
			{
				return _form.DwhGridQa;
			}
		}
		#endregion

		public void Close()
		{
			TestingUtils.SynchronizeClose(_form);
		}

		/// <summary>
		/// Returns false when no tool with the caption is found or when Clicking reports failure,
		/// and true otherwise. Any exception is rethrown with the caption in the message and the
		/// original kept as the inner exception.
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
		public bool Edit()
		{
			return Click(TOOLBUTTONEDIT);
		}
		public bool Clone()
		{
			return Click(TOOLBUTTONCLONE);
		}
		public bool Delete()
		{
			return Click(TOOLBUTTONDELETE);
		}
		public bool Print()
		{
			return Click(TOOLBUTTONPRINT);
		}
		public bool Export()
		{
			return Click(TOOLBUTTONEXPORT);
		}
		public bool Import()
		{
			return Click(TOOLBUTTONIMPORT);
		}
		public bool Run()
		{
			return Click(TOOLBUTTONRUN);
		}
		public bool LogView()
		{
			return Click(TOOLBUTTONLOG);
		}
		public bool Refresh()
		{
			return Click(TOOLBUTTONREFRESH);
		}
		public void WaitUnFog()
		{
			TestingUtils.WaitUnFog(_form);
		}

		/// <summary>
		/// Picks a random row in DwhGrid. On success it reports the chosen template's name through
		/// ProcessUtils.SendProcessInfo and returns true. It returns false when SelectRandomItem
		/// fails.
		/// </summary>
		public bool SelectRandomTemplate()
		{
			string name;
			if (TestingUtils.SelectRandomItem(DwhGrid, out name))
			{
				Core.Testing.Tools.ProcessUtils.SendProcessInfo("Выбираем произвольный шаблон ЭОД " + name + ".");
				return true;
			}
			return false;
		}
	}
}
