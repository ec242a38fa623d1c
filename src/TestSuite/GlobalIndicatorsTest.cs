/*
 * Runs UI scenarios against the global indicators list of a desktop application, one public method
 * per action: create, clone, edit, delete, print, export, import and refresh. Each scenario opens
 * the main form, opens the list from it, and goes a step further only while the wrapper object for
 * the form it expects reports Opened. Optional dialogs (ChooseFormTest confirmations and
 * HtmlFormTest windows) are answered only when they turn out to be open. Every scenario ends with
 * the same three calls, which sit outside all Opened checks and so run on any path:
 * CloseOpenForms, clearing Properties.TestingForms, and LogTool.End, paired with the LogTool.Begin
 * at its start. The only state carried from one scenario to another is the folder named by
 * OutputPath, which export fills and import reads and then removes.
 */
#region Использование директив

using System.ComponentModel;
using Infragistics.Win.UltraWinTree;
using Allabex.Core.Testing.Data.UI.Tools;
using Allabex.Core.Testing.Tools;
using Allabex.DWH2.Testing.WinViews;
using System.IO;
using System.Windows.Forms;
using Task = Allabex.Core.Testing.Data.UI.Tools.Task;
using Properties = Allabex.Core.Testing.Data.UI.Tools.Properties;

#endregion

namespace Allabex.DWH2.Testing.TestSuite
{
	/// <summary>
	/// Класс для верификации сценариев работы с глобальными показателями. 
	/// </summary>
	[Description("Верификация глобальных показателей")]
	public static class GlobalIndicatorsTest
	{
		#region Константы

        /// <summary>
        /// Путь для сохранения выгружаемых глобальных показателей.
        /// </summary>
        const string OutputPath = @"D:\Export";

        #endregion

		#region Методы

		/// <summary>
		/// Тестовый сценарий верификации создания глобальных показателей.
		/// </summary>
		[Description("Проверка создания")]
		public static void CreateVerification()
		{
			// LogTool.Begin opens a log section that the LogTool.End at the bottom closes. Because
			// the cleanup is outside every if, the pair stays balanced even when the main form
			// never opens.
			LogTool.Begin(@"Верификация процедуры создания глобальных показателей.");
			ProcessUtils.SendProcessInfo(@"Подготовка к верификации процедуры создания глобальных показателей.");
			// Each wrapper is constructed right after the action that should show its form, and
			// its Opened flag is tested at once. When the flag is false, control falls through to
			// the cleanup at the end, and nothing after that point runs.
			MainFormTest mainForm = new MainFormTest();
			if (mainForm.Opened)
			{
				ProcessUtils.SendProcessInfo("Открываем список \"Глобальные показатели\".");
				mainForm.OpenGlobalIndicators();
				EntityMeasureListViewTest measureList = new EntityMeasureListViewTest();
				if (measureList.Opened)
				{
					ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" открыт.");
					ProcessUtils.SendProcessInfo("Открываем форму редактирования \"Глобальные показатели\".");
					// Create is called on the list, and then a MeasureItemViewTest is built for
					// the editor that this call should show. The same editor wrapper is used by
					// EditVerification.
					measureList.Create();
					MeasureItemViewTest measureItem = new MeasureItemViewTest();
					if (measureItem.Opened)
					{
						ProcessUtils.SendProcessInfo("Форма редактирования \"Глобальные показатели\" открыта.");
						ProcessUtils.SendProcessInfo("Заполняем поле \"Код\" произвольным текстом.");
						// Code and name get the same second argument, 3000, here and in
						// EditVerification. The clone scenario instead fills grid cells with
						// GenerateText(3000).
						TestingUtils.Write(measureItem.TextCode, 3000);
						ProcessUtils.SendProcessInfo("Заполняем поле \"Наименование\" произвольным текстом.");
						TestingUtils.Write(measureItem.TextName, 3000);
						ProcessUtils.SendProcessInfo("Открываем форму типа атрибута.");
						// Clicking the type field is how the attribute type form is reached. If
						// AttributeTypeFormTest does not report Opened, the type form is skipped
						// and the item is still saved.
						TestingUtils.Clicking(measureItem.TextType);
						
						AttributeTypeFormTest atypeForm = new AttributeTypeFormTest();
						if (atypeForm.Opened)
						{
							ProcessUtils.SendProcessInfo("Форма типа атрибута открыта.");
							// FindRandomNode can return null, as the check below shows. In that
							// case no type is clicked, but ButtonOk is still pressed.
							var node = TestingUtils.FindRandomNode(atypeForm.TypesTree);
							if(node != null)
							{
							// Here the node is clicked with CheckState.Unchecked and no
							// TreeNodeCheck follows. The clone and export trees pass Checked and
							// then also call TreeNodeCheck.
							Allabex.Core.Testing.Tools.TestingUtils.TreeNodeClick(atypeForm.TypesTree, node, false, CheckState.Unchecked);
							ProcessUtils.SendProcessInfo(string.Format("Выбранный тип \"{0}\".", node.Text));
							}
							TestingUtils.Clicking(atypeForm.ButtonOk);
							ProcessUtils.SendProcessInfo("Закрываем форму типа атрибута.");
						}
						// This message is sent after the if, so it is logged even when the type
						// form never opened.
						ProcessUtils.SendProcessInfo("Форма типа атрибута закрыта.");
						ProcessUtils.SendProcessInfo("Сохраняем изменения в форме \"Глобальные показатели\".");
						// After Save, an HTML form is looked for, and its close button is clicked
						// if it is open. This happens before the editor itself is closed.
						measureItem.Save();
						
						var htmlForm = new HtmlFormTest();
						if(htmlForm.Opened)
						{
							TestingUtils.Clicking(htmlForm.BtnClose);
						}
						
						ProcessUtils.SendProcessInfo("Закрываем форму \"Глобальные показатели\".");
						// The editor is closed only inside its own Opened branch. The list, by
						// contrast, is closed whenever it opened, whatever happened to the editor.
						measureItem.Close();
					}
					ProcessUtils.SendProcessInfo("Закрываем список \"Глобальные показатели\".");
					measureList.Close();
					ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" закрыт.");
				}
			}
			// CloseOpenForms takes care of whatever an early exit left on screen. Clearing the
			// shared Properties.TestingForms collection afterwards means the next scenario starts
			// with it empty.
			Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
			Properties.TestingForms.Clear();
			LogTool.End();
		}

		/// <summary>
		/// Тестовый сценарий верификации клонирования глобальных показателей.
		/// </summary>
		[Description("Проверка клонирования")]
		public static void CloneVerification()
		{
			LogTool.Begin(@"Верификация процедуры клонирования глобальных показателей.");
			ProcessUtils.SendProcessInfo(@"Подготовка к верификации процедуры клонирования глобальных показателей.");
			MainFormTest mainForm = new MainFormTest();
			if (mainForm.Opened)
			{
				ProcessUtils.SendProcessInfo("Открываем список \"Глобальные показатели\".");
				mainForm.OpenGlobalIndicators();
				EntityMeasureListViewTest measureList = new EntityMeasureListViewTest();
				if (measureList.Opened)
				{
					ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" открыт.");
					// When SelectRandomMeasure returns false, the scenario only logs, closes the
					// list and cleans up. The same rule holds in edit, delete, print and export.
					if (measureList.SelectRandomMeasure())
					{
						ProcessUtils.SendProcessInfo("Открываем форму клонирования глобальных показателей.");
						measureList.Clone();
						CloneObjectViewTest cloneObjectView = new CloneObjectViewTest();
						if (cloneObjectView.Opened)
						{
							ProcessUtils.SendProcessInfo("Форма клонирования глобальных показателей открыта.");
							
							// Only the top-level Nodes of the clone tree are visited, not their
							// children. Each node is clicked with Checked, and TreeNodeCheck then
							// sets it to Checked.
							foreach (UltraTreeNode node in cloneObjectView.CloneObjectTree.Nodes)
							{
								Allabex.Core.Testing.Tools.TestingUtils.TreeNodeClick(cloneObjectView.CloneObjectTree, node, false, CheckState.Checked);
								Allabex.Core.Testing.Tools.TestingUtils.TreeNodeCheck(cloneObjectView.CloneObjectTree, node, CheckState.Checked);
								ProcessUtils.SendProcessInfo(string.Format("Выделяем элемент \"{0}\" в дереве.", node.Text));							
							}
							
							ProcessUtils.SendProcessInfo("Заполняем поле \"Код\" произвольным текстом.");
							// Grid cells are found by the captions "Код" and "Наименование". These
							// strings have to match the PropertiesGrid columns, and the export
							// scenario uses the same two captions.
							TestingUtils.SetCellValue(cloneObjectView.PropertiesGrid, "Код", TestingUtils.GenerateText(3000));
							ProcessUtils.SendProcessInfo("Заполняем поле \"Наименование\" произвольным текстом.");
							TestingUtils.SetCellValue(cloneObjectView.PropertiesGrid, "Наименование", TestingUtils.GenerateText(3000));
							ProcessUtils.SendProcessInfo("Закрываем форму клонирования глобальных показателей.");
							// After UltraButtonContinue, up to two dialogs are handled in order. A
							// confirmation, if open, is answered Yes, and then an HTML form, if
							// open, is closed.
							TestingUtils.Clicking(cloneObjectView.UltraButtonContinue);
							
							var chooseForm = new ChooseFormTest();
							if(chooseForm.Opened)
							{
								chooseForm.YesClick();
							}
							
							var htmlForm = new HtmlFormTest();
							if(htmlForm.Opened)
							{
								TestingUtils.Clicking(htmlForm.BtnClose);
							}
							
							// The clone form is closed explicitly only after both optional dialogs
							// have been dealt with.
							cloneObjectView.Close();
							ProcessUtils.SendProcessInfo("Форма клонирования глобальных показателей закрыта.");
						}
					}
					else
					{
						ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" пуст.");
					}
					ProcessUtils.SendProcessInfo("Закрываем список \"Глобальные показатели\".");
					measureList.Close();
					ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" закрыт.");
				}
			}
			Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
			Properties.TestingForms.Clear();
			LogTool.End();
		}

		/// <summary>
		/// Тестовый сценарий верификации редактирования глобальных показателей.
		/// </summary>
		[Description("Проверка редактирования")]
		public static void EditVerification()
		{
			LogTool.Begin(@"Верификация процедуры редактирования глобальных показателей.");
			ProcessUtils.SendProcessInfo(@"Подготовка к верификации процедуры редактирования глобальных показателей.");
			MainFormTest mainForm = new MainFormTest();
			if (mainForm.Opened)
			{
				ProcessUtils.SendProcessInfo("Открываем список \"Глобальные показатели\".");
				mainForm.OpenGlobalIndicators();
				EntityMeasureListViewTest measureList = new EntityMeasureListViewTest();
				if (measureList.Opened)
				{
					ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" открыт.");
					if (measureList.SelectRandomMeasure())
					{
						ProcessUtils.SendProcessInfo("Открываем форму редактирования глобальных показателей.");
						// Edit opens the same MeasureItemViewTest editor as create, this time for
						// the measure picked at random above.
						measureList.Edit();
						MeasureItemViewTest measureItem = new MeasureItemViewTest();
						if (measureItem.Opened)
						{
							ProcessUtils.SendProcessInfo("Форма редактирования глобальных показателей открыта.");
							ProcessUtils.SendProcessInfo("Вводим произвольный набор символов в текстовое поле \"Код\".");
							TestingUtils.Write(measureItem.TextCode, 3000);
							ProcessUtils.SendProcessInfo("Вводим произвольный набор символов в текстовое поле \"Наименование\".");
							TestingUtils.Write(measureItem.TextName, 3000);
							ProcessUtils.SendProcessInfo("Открываем форму типа атрибута.");
							TestingUtils.Clicking(measureItem.TextType);

							AttributeTypeFormTest atypeForm = new AttributeTypeFormTest();
							if (atypeForm.Opened)
							{
								ProcessUtils.SendProcessInfo("Форма типа атрибута открыта.");
                                // Unlike CreateVerification, this path waits before picking a node
                                // and waits again after the click. It also checks for an error
                                // form before pressing OK.
                                TestingUtils.Wait();
								var node = TestingUtils.FindRandomNode(atypeForm.TypesTree);
								if(node != null)
								{
									Allabex.Core.Testing.Tools.TestingUtils.TreeNodeClick(atypeForm.TypesTree, node, false, CheckState.Unchecked);
									ProcessUtils.SendProcessInfo(string.Format("Выбранный тип \"{0}\".",node.Text));
								}
                                TestingUtils.Wait();
                                // FindErrorForm runs after the type has been picked but before
                                // ButtonOk closes the type form.
                                Allabex.Core.Testing.Tools.TestingUtils.FindErrorForm();
                                ProcessUtils.SendProcessInfo("Закрываем форму типа атрибута.");
								TestingUtils.Clicking(atypeForm.ButtonOk);
                            }
                            // Like in create, this message is sent whether or not the type form
                            // opened.
                            ProcessUtils.SendProcessInfo("Форма типа атрибута закрыта.");
							ProcessUtils.SendProcessInfo("Сохраняем изменения в форме редактирования глобальных показателей.");
							measureItem.Save();
							
							var htmlForm = new HtmlFormTest();
							if(htmlForm.Opened)
							{
								TestingUtils.Clicking(htmlForm.BtnClose);
							}

                            ProcessUtils.SendProcessInfo("Закрываем форму редактирования глобальных показателей.");
                            measureItem.Close();
                            ProcessUtils.SendProcessInfo("Форма редактирования глобальных показателей закрыта.");
                        }
					}
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" пуст.");
                    }
					ProcessUtils.SendProcessInfo("Закрываем список \"Глобальные показатели\".");
					measureList.Close();
					ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" закрыт.");
				}
			}
			Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
			Properties.TestingForms.Clear();
			LogTool.End();
		}

		/// <summary>
		/// Тестовый сценарий верификации удаления глобальных показателей.
		/// </summary>
		[Description("Проверка удаления")]
		public static void DeleteVerification()
		{
			LogTool.Begin(@"Верификация процедуры удаления глобальных показателей.");
			ProcessUtils.SendProcessInfo(@"Подготовка к верификации процедуры удаления глобальных показателей.");
			MainFormTest mainForm = new MainFormTest();
			if (mainForm.Opened)
			{
				ProcessUtils.SendProcessInfo("Открываем список \"Глобальные показатели\".");
				mainForm.OpenGlobalIndicators();
				EntityMeasureListViewTest measureList = new EntityMeasureListViewTest();
				if (measureList.Opened)
				{
					ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" открыт.");
					if (measureList.SelectRandomMeasure())
					{
						ProcessUtils.SendProcessInfo("Удаляем выбранный показатель.");
						// After Delete, only one dialog path is taken. If an HTML form is open it
						// is closed; only when none is open is a ChooseFormTest looked for and
						// answered Yes.
						measureList.Delete();
						var htmlForm = new HtmlFormTest();
						if(htmlForm.Opened)
						{
							TestingUtils.Clicking(htmlForm.BtnClose);
						}
						else 
						{
							ChooseFormTest chooseForm = new ChooseFormTest();
							if(chooseForm.Opened)
							{
								chooseForm.YesClick();
							}
						}
					}
					else
					{
						ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" пуст.");
					}
					ProcessUtils.SendProcessInfo("Закрываем список \"Глобальные показатели\".");
					measureList.Close();
					ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" закрыт.");
				}
			}
			Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
			Properties.TestingForms.Clear();
			LogTool.End();
		}

		/// <summary>
		/// Тестовый сценарий верификации печати глобальных показателей.
		/// </summary>
		[Description("Проверка печати")]
		public static void PrintVerification()
		{
			LogTool.Begin(@"Верификация процедуры печати глобальных показателей.");
			ProcessUtils.SendProcessInfo(@"Подготовка к верификации процедуры печати глобальных показателей.");
			MainFormTest mainForm = new MainFormTest();
			if (mainForm.Opened)
			{
				ProcessUtils.SendProcessInfo("Открываем список \"Глобальные показатели\".");
				mainForm.OpenGlobalIndicators();
				EntityMeasureListViewTest measureList = new EntityMeasureListViewTest();
				if (measureList.Opened)
				{
					ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" открыт.");
					if (measureList.SelectRandomMeasure())
					{
						ProcessUtils.SendProcessInfo("Запускаем процедуру печати.");
						// The only follow-up handled after Print is an HTML form, closed if open.
						// Any other window is left to CloseOpenForms at the end.
						measureList.Print();
						var htmlForm = new HtmlFormTest();
						if(htmlForm.Opened)
						{
							TestingUtils.Clicking(htmlForm.BtnClose);
						}
					}
					else
					{
						ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" пуст.");
					}
					ProcessUtils.SendProcessInfo("Закрываем список \"Глобальные показатели\".");
					measureList.Close();
					ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" закрыт.");
				}
			}
			Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
			Properties.TestingForms.Clear();
			LogTool.End();
		}

        /// <summary>
        /// Тестовый сценарий верификации экспорта глобальных показателей.
        /// </summary>
        [Description("Проверка экспорта макета глобальных показателей")]
        public static void ExportGlobalIndicatorsVerification()
        {
            LogTool.Begin(@"Верификация процедуры экспорта глобальных показателей.");
            ProcessUtils.SendProcessInfo(@"Подготовка к верификации процедуры экспорта глобальных показателей.");
            MainFormTest mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Глобальные показатели\".");
                mainForm.OpenGlobalIndicators();
                EntityMeasureListViewTest measureList = new EntityMeasureListViewTest();
                if (measureList.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" открыт.");
                    if (measureList.SelectRandomMeasure())
                    {
                        ProcessUtils.SendProcessInfo("Открываем форму экспорта.");
                        measureList.Export();
                        ExportObjectsViewTest exportForm = new ExportObjectsViewTest();
                        if (exportForm.Opened)
                        {
                            // Whichever branch runs, OutputPath exists and is empty after this
                            // block, because an existing folder is deleted recursively and then
                            // recreated. Files from an earlier export therefore never reach the
                            // import scenario.
                            if (Directory.Exists(OutputPath))
                            {
                                Directory.Delete(OutputPath, true);
                                Directory.CreateDirectory(OutputPath);
                            }
                            else
                            {
                                Directory.CreateDirectory(OutputPath);
                            }
                            // As in the clone tree, only top-level nodes are visited, each clicked
                            // and then checked with Checked.
                            foreach (UltraTreeNode node in exportForm.ExportObjectsTree.Nodes)
                            {
                                Allabex.Core.Testing.Tools.TestingUtils.TreeNodeClick(exportForm.ExportObjectsTree, node, false, CheckState.Checked);
                                Allabex.Core.Testing.Tools.TestingUtils.TreeNodeCheck(exportForm.ExportObjectsTree, node, CheckState.Checked);
                            }
                            ProcessUtils.SendProcessInfo("Заполняем поле \"Код\" произвольным текстом.");
                            // Export passes 1000 to GenerateText, where the clone scenario passes
                            // 3000.
                            TestingUtils.SetCellValue(exportForm.PropertiesGrid, "Код", TestingUtils.GenerateText(1000));
                            ProcessUtils.SendProcessInfo("Заполняем поле \"Наименование\" произвольным текстом.");
                            TestingUtils.SetCellValue(exportForm.PropertiesGrid, "Наименование", TestingUtils.GenerateText(1000));
                            // The logged message spells out the path literally, while the value
                            // typed into the box comes from OutputPath. If the constant changes,
                            // the message has to change with it.
                            ProcessUtils.SendProcessInfo("Указываем путь \"D:\\Export\" для выгрузки.");
                            Allabex.Core.Testing.Tools.TestingUtils.Write(exportForm.TextBoxForPath, OutputPath);
                            ProcessUtils.SendProcessInfo("Запускаем процедуру экспорта.");
                            TestingUtils.Clicking(exportForm.UltraButtonContinue);
                            // Two confirmation lookups are made one after the other. The first is
                            // answered with YesClick and the second with OkClick; each is skipped
                            // if its form is not open, so either, both or neither may be handled.
                            var chooseForm = new ChooseFormTest();
                            if (chooseForm.Opened)
                            {
                                chooseForm.YesClick();
                            }
                            chooseForm = new ChooseFormTest();
                            if (chooseForm.Opened)
                            {
                                chooseForm.OkClick();
                            }
                            ProcessUtils.SendProcessInfo("Закрываем форму экпорта.");
                            // The export form is closed only inside its Opened branch, after both
                            // confirmation lookups.
                            exportForm.Close();
                            ProcessUtils.SendProcessInfo("Форма экпорта закрыта.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Глобальные показатели\".");
                    measureList.Close();
                    ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" закрыт.");
                }
            }
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            Properties.TestingForms.Clear();
            LogTool.End();
        }

        /// <summary>
        /// Тестовый сценарий верификации импорта глобальных показателей.
        /// </summary>
        [Description("Проверка импорта глобальных показателей")]
        public static void ImportGlobalIndicatorsVerification()
        {
            // Import uses the folder that ExportGlobalIndicatorsVerification fills, so this
            // scenario has something to do only if export ran first. With no folder, or an empty
            // one, it logs that there are no files between LogTool.Begin and LogTool.End.
            LogTool.Begin(@"Верификация процедуры импорта глобальных показателей.");
            if (Directory.Exists(OutputPath))
            {
                // GetFiles returns only files directly in the folder, not in subfolders. The order
                // of the array is not guaranteed, so the file taken is whichever comes first.
                if (Directory.GetFiles(OutputPath).Length > 0)
                {
                    // Only one file is imported per run, even if export produced several.
                    string filePath = Directory.GetFiles(OutputPath)[0];
                    ProcessUtils.SendProcessInfo(@"Подготовка к верификации процедуры импорта глобальных показателей.");
                    // From here the flow matches the other scenarios: main form, list, then the
                    // import wrapper, each gated by Opened.
                    MainFormTest mainForm = new MainFormTest();
                    if (mainForm.Opened)
                    {
                        ProcessUtils.SendProcessInfo("Открываем список \"Глобальные показатели\".");
                        mainForm.OpenGlobalIndicators();
                        EntityMeasureListViewTest measureList = new EntityMeasureListViewTest();
                        if (measureList.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" открыт.");
                            ProcessUtils.SendProcessInfo("Открываем форму импорта.");
                            // Import needs no selected measure, so no SelectRandomMeasure check
                            // comes before it.
                            measureList.Import();
                            ImportObjectsViewTest importMeasure = new ImportObjectsViewTest();
                            if(importMeasure.Opened)
                            {
                                ProcessUtils.SendProcessInfo("Форма импорта открыта.");
                                ProcessUtils.SendProcessInfo(string.Format("Указываем файл \"{0}\".",filePath));
                                // The file path is set through the ImportPath property of the
                                // wrapper, whereas export types its folder path into
                                // TextBoxForPath.
                                importMeasure.ImportPath = filePath;
                                ProcessUtils.SendProcessInfo("Запускаем процедуру импорта");
                                // No confirmation or HTML form is handled after OkClick. Anything
                                // still open is left to CloseOpenForms.
                                importMeasure.OkClick();
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список \"Глобальные показатели\".");
                            measureList.Close();
                            ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" закрыт.");
                        }
                    }
                }
                else
                {
                    ProcessUtils.SendProcessInfo("Отсутствуют файлы для импорта.");
                }
                
            }
            else
            {
                ProcessUtils.SendProcessInfo("Отсутствуют файлы для импорта.");
            }
            // The folder is removed whether or not the import ran. A second import without a fresh
            // export will therefore log that no files are present.
            if (Directory.Exists(OutputPath))
            {
                Directory.Delete(OutputPath, true);
            }
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            Properties.TestingForms.Clear();
            LogTool.End();
        }

        /// <summary>
        /// Тестовый сценарий верификации обновления глобальных показателей.
        /// </summary>
        [Description("Проверка обновления")]
        public static void RefreshVerification()
        {
            LogTool.Begin(@"Верификация процедуры обновления глобальных показателей.");
            ProcessUtils.SendProcessInfo(@"Подготовка к верификации процедуры обновления глобальных показателей.");
            MainFormTest mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Глобальные показатели\".");
                mainForm.OpenGlobalIndicators();
                EntityMeasureListViewTest measureList = new EntityMeasureListViewTest();
                if (measureList.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" открыт.");
                    ProcessUtils.SendProcessInfo("Запускаем процедуру обновления.");
                    // Refresh works on the whole list and needs no selection. WaitUnFog runs
                    // before Close, so the list is closed only after that wait returns.
                    measureList.Refresh();
                    measureList.WaitUnFog();
                    ProcessUtils.SendProcessInfo("Закрываем список \"Глобальные показатели\".");
                    measureList.Close();
                    ProcessUtils.SendProcessInfo("Список \"Глобальные показатели\" закрыт.");
                }
            }
            // The same cleanup sequence as in every other scenario, run whether or not the main
            // form and list opened.
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            Properties.TestingForms.Clear();
            LogTool.End();
        }

	    #endregion
	}
}
