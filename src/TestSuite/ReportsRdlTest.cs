/*
 * Runs UI verification scenarios for RDL report templates in the desktop client, one public static
 * method per operation: create designer or pivot, clone, delete, print, export, import, view, add
 * to navigator, access rights and refresh. Every method follows the same chain: open a log
 * section, check the main form wrapper's Opened flag, open the report template list, then move to
 * the next step only when the next wrapper reports Opened, so a window that is not reported open
 * skips everything that depends on it. Progress is sent through ProcessUtils.SendProcessInfo at
 * each step. The methods share one piece of state, the OutputPath folder: export empties it and
 * writes into it, and import reads its first file and then deletes it, so import has input only
 * when export ran earlier. Each method ends by closing leftover forms, clearing TestingForms and
 * ending the log section.
 */
using Allabex.Core.Testing;
using Allabex.Core.Testing.Data.UI.Tools;
using Allabex.Core.Testing.Tools;
using Allabex.DWH2.Testing.WinViews;
using System.ComponentModel;
using Allabex.Core.WinViews.Abstract.WinHostContainer;
using Allabex.DWH2.WinViews.UI;
using System.IO;

using Allabex.Core.Testing.Data.UI.Tools.Properties;

namespace Allabex.DWH2.Testing.TestSuite
{
	/// <summary>
    /// Верификация отчетов RDL
    /// </summary>
    [Description("Верификация отчетов RDL")]
    public static class ReportsRdlTest
    {
        #region Константы

        /// <summary>
        /// Folder shared by the export and import scenarios. ExportReportsRdlVerification recreates
        /// it empty and points the export dialog at it. ImportReportsRdlVerification imports its
        /// first file and then removes the whole folder. Because it is a fixed absolute path,
        /// Directory.CreateDirectory throws when that drive is not present on the machine running
        /// the tests.
        /// </summary>
        private const string OutputPath = @"D:\Export";

        #endregion // Константы


        /// <summary>
        /// Создание отчета (Дизайнер отчетов) 
        /// </summary>

        [Description("Проверка создания \"Дизайнер отчетов\"")]
        public static void CreateDesignerReportsRdlVerification()
        {
            // LogTool.Begin opens a section that LogTool.End closes at the bottom. Both calls sit
            // outside every Opened check, so the pair stays balanced on every path that does not
            // throw, including when the main form is not found.
            LogTool.Begin("Верификация процедуры создания отчетов RDL.");

            ProcessUtils.SendProcessInfo(string.Format("Подготовка к верификации процедуры создания отчетов RDL."));

            // The main form wrapper's Opened flag gates the whole scenario. When it is false,
            // nothing is opened and control goes straight to the cleanup at the end of the method.
            MainFormTest mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo(string.Format("Открываем список \"Шаблоны отчетов\"."));
                // Asks the main form to open the template list. The scenario continues only if the
                // ReportListViewTest built next reports Opened.
                mainForm.OpenReports();

                ReportListViewTest reportListView = new ReportListViewTest();
                if (reportListView.Opened)
                {
                    ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" открыт."));

                    ProcessUtils.SendProcessInfo(string.Format("Открываем форму создания \"Дизайнер отчетов\"."));

                    // Starts a new designer report from the list. No report has to be selected
                    // first, unlike the clone, delete, print and similar scenarios below.
                    reportListView.CreateDesigner();

                    // The designer wrapper is built right after CreateDesigner. If it does not
                    // report Opened at that moment, the designer close is skipped and the method
                    // still goes on to close the list.
                    RdlDesignerViewTest rDesignerView = new RdlDesignerViewTest();

                    if (rDesignerView.Opened)
                    {
                        ProcessUtils.SendProcessInfo(string.Format("Форма редактирования \"Дизайнер отчетов\" открыта."));
                        ProcessUtils.SendProcessInfo(string.Format("Закрываем форму \"Дизайнер отчетов\"."));
                        // The designer is closed before the list, undoing the opens in reverse
                        // order.
                        rDesignerView.Close();
                    }
                    ProcessUtils.SendProcessInfo(string.Format("Закрываем список \"Шаблоны отчетов\"."));
                    reportListView.Close();
                    ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" закрыт."));
                }
            }
			// Cleanup runs whether or not the main form or the list was found. CloseOpenForms
			// comes first, then TestingForms.Clear, then the log section opened by Begin is ended.
			Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            TestingForms.Clear();
			LogTool.End();

        }

        /// <summary>
        /// Создание отчета (Сводная таблица) 
        /// </summary>

        [Description("Проверка создания \"Сводная таблица\"")]
        public static void CreateTableReportsRdlVerification()
        {
            LogTool.Begin("Верификация процедуры создания отчетов RDL.");

            ProcessUtils.SendProcessInfo(string.Format("Подготовка к верификации процедуры создания отчетов RDL."));

            MainFormTest mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo(string.Format("Открываем список \"Шаблоны отчетов\"."));
                mainForm.OpenReports();

                ReportListViewTest reportListView = new ReportListViewTest();
                if (reportListView.Opened)
                {
                    ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" открыт."));

                    ProcessUtils.SendProcessInfo(string.Format("Открываем форму создания \"Сводная таблица\"."));

                    // CreateTable is the pivot counterpart of CreateDesigner. The rest of this
                    // method mirrors the designer scenario, apart from the cube dialog step that
                    // follows.
                    reportListView.CreateTable();


                    // After CreateTable the scenario looks for a cube list dialog. If that dialog
                    // reports Opened, it is closed without selecting anything.
                    CubesListDlgTest cubesListView = new CubesListDlgTest();
                    if (cubesListView.Opened)
                    {
                        cubesListView.Close();
                    }


                    // The pivot designer is looked for whether or not the cube dialog appeared, so
                    // both orders are handled: a designer that opens directly, and one that opens
                    // after the dialog is dismissed.
                    PivotDesignerViewTest pDesignerView = new PivotDesignerViewTest();

                    if (pDesignerView.Opened)
                    {
                        ProcessUtils.SendProcessInfo(string.Format("Форма редактирования \"Сводная таблица\" открыта."));
                        ProcessUtils.SendProcessInfo(string.Format("Закрываем форму \"Сводная таблица\"."));
                        pDesignerView.Close();
                    }
                    ProcessUtils.SendProcessInfo(string.Format("Закрываем список \"Шаблоны отчетов\"."));
                    reportListView.Close();
                    ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" закрыт."));
                }
            }
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End();

        }

        /// <summary>
        /// Клонирование отчета
        /// </summary>

        [Description("Проверка клонирования отчетов RDL")]
        public static void CloneReportsRdlVerification()
        {
            LogTool.Begin("Верификация процедуры клонирования отчетов RDL.");

            ProcessUtils.SendProcessInfo(string.Format("Подготовка к верификации процедуры клонирования отчетов RDL."));

            MainFormTest mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo(string.Format("Открываем список \"Шаблоны отчетов\"."));
                mainForm.OpenReports();

                ReportListViewTest reportListView = new ReportListViewTest();
                if (reportListView.Opened)
                {
                    ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" открыт."));
                    // SelectRandomReport returning false leads to the else branch, which logs that
                    // the list is empty. All per-report steps run only on true, so a database with
                    // no templates goes straight to closing the list.
                    if (reportListView.SelectRandomReport())
                    {
                        ProcessUtils.SendProcessInfo(string.Format("Открываем форму клонирования отчетов RDL."));
                        // Clone acts on the report picked at random just above, so the cloned
                        // template can differ from one run to the next.
                        reportListView.Clone();

                        // The tree, grid and button steps below run only when the clone view
                        // reports Opened. Otherwise the method falls through to closing the list.
                        CloneObjectViewTest cloneObjectView = new CloneObjectViewTest();

                        if (cloneObjectView.Opened)
                        {
                            ProcessUtils.SendProcessInfo(string.Format("Форма клонирования отчетов RDL открыта."));

                            // Every node in the tree's Nodes collection is first clicked and then
                            // checked, so all objects offered there are marked for cloning. Only
                            // that collection is walked; child nodes are not visited by this loop.
                            foreach (var node in cloneObjectView.CloneObjectTree.Nodes)
                            {
                                Allabex.Core.Testing.Tools.TestingUtils.TreeNodeClick(cloneObjectView.CloneObjectTree, node, false);
                                Allabex.Core.Testing.Tools.TestingUtils.TreeNodeCheck(cloneObjectView.CloneObjectTree, node);

                                ProcessUtils.SendProcessInfo(string.Format("Выделяем элемент \"{0}\" в дереве.", node.Text));
                            }

                            ProcessUtils.SendProcessInfo(string.Format("Заполняем поле \"Код\" произвольным текстом."));

                            // The code and name cells are found by their displayed Russian
                            // captions, so this lookup depends on those exact labels in the
                            // properties grid. Each cell gets its own GenerateText call.
                            TestingUtils.SetCellValue(cloneObjectView.PropertiesGrid, "Код", TestingUtils.GenerateText());

                            ProcessUtils.SendProcessInfo(string.Format("Заполняем поле \"Наименование\" произвольным текстом."));

                            TestingUtils.SetCellValue(cloneObjectView.PropertiesGrid, "Наименование", TestingUtils.GenerateText());


                            ProcessUtils.SendProcessInfo(string.Format("Закрываем форму клонирования отчетов RDL."));

                            // Continue starts the clone. Up to two follow-up windows are then
                            // handled in a fixed order: a confirmation answered with Yes, then an
                            // HTML form closed through its button. Each is handled only if its
                            // wrapper reports Opened.
                            TestingUtils.Clicking(cloneObjectView.UltraButtonContinue);

                            ChooseFormTest chooseForm = new ChooseFormTest();

                            if (chooseForm.Opened)
                            {
                                chooseForm.YesClick();
                            }

                            HtmlFormTest htmlForm = new HtmlFormTest();

                            if (htmlForm.Opened)
                            {
                                TestingUtils.Clicking(htmlForm.BtnClose);
                            }

                            // The clone view is closed only after both follow-up windows have been
                            // handled.
                            cloneObjectView.Close();
                            ProcessUtils.SendProcessInfo(string.Format("Форма клонирования отчетов RDL закрыта."));
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" пуст."));
                    }

                    ProcessUtils.SendProcessInfo(string.Format("Закрываем список \"Шаблоны отчетов\"."));
                    reportListView.Close();
                    ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" закрыт."));
                }
            }
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End();

        }

        /// <summary>
        /// Удаление отчета 
        /// </summary>

        [Description("Проверка удаления")]
        public static void DeleteReportsRdlVerification()
        {
            LogTool.Begin("Верификация процедуры удаления отчетов RDL.");

            ProcessUtils.SendProcessInfo(string.Format("Подготовка к верификации процедуры удаления отчетов RDL."));

            MainFormTest mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo(string.Format("Открываем список \"Шаблоны отчетов\"."));
                mainForm.OpenReports();

                ReportListViewTest reportListView = new ReportListViewTest();
                if (reportListView.Opened)
                {
                    ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" открыт."));
                    if (reportListView.SelectRandomReport())
                    {
                        ProcessUtils.SendProcessInfo(string.Format("Удаляем выбранный отчет."));
                        // Delete acts on the randomly selected report, so the template that is
                        // removed can differ between runs.
                        reportListView.Delete();

                        // After Delete, the HTML form is checked first. The confirmation dialog is
                        // looked for only when the HTML form is not reported Opened, so when the
                        // HTML form is present, no Yes is sent in this method.
                        HtmlFormTest htmlForm = new HtmlFormTest();

                        if (htmlForm.Opened)
                        {
                            TestingUtils.Clicking(htmlForm.BtnClose);
                        }
                        else
                        {
                            ChooseFormTest chooseForm = new ChooseFormTest();

                            if (chooseForm.Opened)
                            {
                                // Yes answers the confirmation that follows Delete.
                                chooseForm.YesClick();
                            }
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" пуст."));
                    }

                    ProcessUtils.SendProcessInfo(string.Format("Закрываем список \"Шаблоны отчетов\"."));
                    reportListView.Close();
                    ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" закрыт."));
                }
            }
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End();

        }

        /// <summary>
        /// Печать отчета 
        /// </summary>

        [Description("Проверка печати")]
        public static void PrintReportsRdlVerification()
        {
            LogTool.Begin("Верификация процедуры печати отчетов RDL.");

            ProcessUtils.SendProcessInfo(string.Format("Подготовка к верификации процедуры печати отчетов RDL."));

            MainFormTest mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo(string.Format("Открываем список \"Шаблоны отчетов\"."));
                mainForm.OpenReports();

                ReportListViewTest reportListView = new ReportListViewTest();
                if (reportListView.Opened)
                {
                    ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" открыт."));
                    if (reportListView.SelectRandomReport())
                    {
                        ProcessUtils.SendProcessInfo(string.Format("Запускаем процедуру печати."));
                        // Print is followed only by an optional HTML form, closed through its
                        // button. No printed output is inspected in this method.
                        reportListView.Print();

                        HtmlFormTest htmlForm = new HtmlFormTest();

                        if (htmlForm.Opened)
                        {
                            TestingUtils.Clicking(htmlForm.BtnClose);
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" пуст."));
                    }

                    ProcessUtils.SendProcessInfo(string.Format("Закрываем список \"Шаблоны отчетов\"."));
                    reportListView.Close();
                    ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" закрыт."));
                }
            }
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End();

        }

        /// <summary>
        /// Экспорт отчетов 
        /// </summary>

        [Description("Проверка экспорта")]
        public static void ExportReportsRdlVerification()
        {
            LogTool.Begin("Верификация процедуры экспорта отчетов RDL.");

            ProcessUtils.SendProcessInfo(string.Format("Подготовка к верификации процедуры экспорта отчетов RDL."));

            MainFormTest mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo(string.Format("Открываем список \"Шаблоны отчетов\"."));
                mainForm.OpenReports();

                ReportListViewTest reportListView = new ReportListViewTest();
                if (reportListView.Opened)
                {
                    ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" открыт."));
                    if (reportListView.SelectRandomReport())
                    {
                        ProcessUtils.SendProcessInfo(string.Format("Открываем форму экспорта."));
                        // Export acts on the randomly selected report, and the export dialog
                        // wrapper is checked next.
                        reportListView.Export();

                        // Folder preparation happens only after the export view reports Opened. A
                        // run in which the view never appears therefore leaves any earlier export
                        // files in place, and a later import will use them.
                        ExportObjectsViewTest exportObjectView = new ExportObjectsViewTest();

                        if (exportObjectView.Opened)
                        {
                            //Создание папки для экспорта
                            if (Directory.Exists(OutputPath))
                            {
                                // A recursive delete followed by a recreate leaves the folder
                                // empty. After the export finishes, any file in it therefore came
                                // from this run, which is what the import scenario relies on when
                                // it takes the first file.
                                Directory.Delete(OutputPath, true);
                                Directory.CreateDirectory(OutputPath);
                            }
                            else
                            {
                                Directory.CreateDirectory(OutputPath);
                            }

                            // This is the same click-then-check pass as in cloning, marking every
                            // node in ExportObjectsTree.Nodes. No per-node progress message is
                            // sent here.
                            foreach (var node in exportObjectView.ExportObjectsTree.Nodes)
                            {
                                Allabex.Core.Testing.Tools.TestingUtils.TreeNodeClick(exportObjectView.ExportObjectsTree, node, false);
                                Allabex.Core.Testing.Tools.TestingUtils.TreeNodeCheck(exportObjectView.ExportObjectsTree, node);
                            }

                            ProcessUtils.SendProcessInfo(string.Format("Заполняем поле \"Код\" произвольным текстом."));

                            // The grid cells are located by the same captions as in the clone grid
                            // and filled the same way, before the path is set.
                            TestingUtils.SetCellValue(exportObjectView.PropertiesGrid, "Код", TestingUtils.GenerateText());

                            ProcessUtils.SendProcessInfo(string.Format("Заполняем поле \"Наименование\" произвольным текстом."));

                            TestingUtils.SetCellValue(exportObjectView.PropertiesGrid, "Наименование", TestingUtils.GenerateText());

                            ProcessUtils.SendProcessInfo(string.Format("Указываем путь \"{0}\" для выгрузки.", OutputPath));

                            // The folder path is typed into the dialog's path box, so the export
                            // writes to the folder that was just emptied above.
                            Allabex.Core.Testing.Tools.TestingUtils.Write(exportObjectView.TextBoxForPath, OutputPath);

                            ProcessUtils.SendProcessInfo(string.Format("Запускаем процедуру экспорта."));

                            TestingUtils.Clicking(exportObjectView.UltraButtonContinue);

                            // Up to two dialogs after Continue are handled in order: the first is
                            // answered with Yes, then a fresh ChooseFormTest wrapper is built for
                            // a second dialog, which is answered with OK. Each step runs only when
                            // its own wrapper reports Opened.
                            ChooseFormTest chooseForm = new ChooseFormTest();

                            if (chooseForm.Opened)
                            {
                                chooseForm.YesClick();
                            }

                            chooseForm = new ChooseFormTest();

                            if (chooseForm.Opened)
                            {
                                chooseForm.OkClick();
                            }

                            ProcessUtils.SendProcessInfo(string.Format("Закрываем форму экпорта."));

                            // The export view is closed after both dialog checks, once the export
                            // has been started.
                            exportObjectView.Close();

                            ProcessUtils.SendProcessInfo(string.Format("Форма экпорта закрыта."));
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" пуст."));
                    }

                    ProcessUtils.SendProcessInfo(string.Format("Закрываем список \"Шаблоны отчетов\"."));
                    reportListView.Close();
                    ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" закрыт."));
                }
            }
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End();
        }

        /// <summary>
        /// Импорт отчетов 
        /// </summary>

        [Description("Проверка импорта")]
        public static void ImportReportsRdlVerification()
        {
            // The log section opens before the folder check, so it is begun and ended even when
            // there is nothing to import.
            LogTool.Begin("Верификация процедуры импорта отчетов RDL.");

            // Import needs a file left by an earlier export. If the folder is missing or holds no
            // files, the method only logs that there is nothing to import and skips the UI
            // entirely, including the main form check.
            if (Directory.Exists(OutputPath))
            {
                if (Directory.GetFiles(OutputPath).Length > 0)
                {

                    // Takes the first entry returned by Directory.GetFiles. After a single export
                    // that wrote one file, that file is used. With several files, the choice
                    // follows GetFiles ordering, which is not guaranteed to be sorted.
                    string fileToImport = Directory.GetFiles(OutputPath)[0];

                    // This preparation message is sent only after a file to import has been found.
                    ProcessUtils.SendProcessInfo(string.Format("Подготовка к верификации процедуры импорта отчетов RDL."));

                    MainFormTest mainForm = new MainFormTest();
                    if (mainForm.Opened)
                    {
                        ProcessUtils.SendProcessInfo(string.Format("Открываем список \"Шаблоны отчетов\"."));
                        mainForm.OpenReports();

                        ReportListViewTest reportListView = new ReportListViewTest();
                        if (reportListView.Opened)
                        {
                            ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" открыт."));

                            ProcessUtils.SendProcessInfo(string.Format("Открываем форму импорта."));

                            reportListView.Import();

                            ImportObjectsViewTest importObjectView = new ImportObjectsViewTest();

                            if (importObjectView.Opened)
                            {
                                ProcessUtils.SendProcessInfo(string.Format("Форма импорта открыта."));

                                ProcessUtils.SendProcessInfo(string.Format("Указываем файл \"{0}\".", fileToImport));

                                // The file is set through the ImportPath property, not typed into
                                // a text box as the export path is.
                                importObjectView.ImportPath = fileToImport;


                                ProcessUtils.SendProcessInfo(string.Format("Запускаем процедуру импорта"));

                                // OkClick starts the import. No dialog after OK is handled in this
                                // method, and the import view itself is not closed here before the
                                // list is closed.
                                importObjectView.OkClick();

                            }


                            ProcessUtils.SendProcessInfo(string.Format("Закрываем список \"Шаблоны отчетов\"."));
                            reportListView.Close();
                            ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" закрыт."));
                        }
                    }
                }
                else
                {
                    ProcessUtils.SendProcessInfo(string.Format("Отсутствуют файлы для импорта."));
                }
            }
            else
            {
                ProcessUtils.SendProcessInfo(string.Format("Отсутствуют файлы для импорта."));
            }

            // The folder is removed whether or not the import ran. A second import run without a
            // fresh export therefore finds no folder and logs that nothing is available, so export
            // must run again first.
            if (Directory.Exists(OutputPath))
            {
                Directory.Delete(OutputPath, true);
            }

            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End();

        }

        /// <summary>
        /// Просмотр отчетов 
        /// </summary>

        [Description("Проверка просмотра")]
        public static void ViewReportsRdlVerification()
        {
            LogTool.Begin("Верификация процедуры просмотра отчетов RDL.");

            ProcessUtils.SendProcessInfo(string.Format("Подготовка к верификации процедуры просмотра отчетов RDL."));

            MainFormTest mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo(string.Format("Открываем список \"Шаблоны отчетов\"."));
                mainForm.OpenReports();

                ReportListViewTest reportListView = new ReportListViewTest();
                if (reportListView.Opened)
                {
                    ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" открыт."));
                    if (reportListView.SelectRandomReport())
                    {
                        ProcessUtils.SendProcessInfo(string.Format("Запускаем процедуру просмотра."));
                        // After View, the scenario looks for the same RdlDesignerViewTest wrapper
                        // used by the designer creation scenario. If it reports Opened, it is
                        // closed at once, with no check of the report's content.
                        reportListView.View();

                        RdlDesignerViewTest rDesignerView = new RdlDesignerViewTest();

                        if (rDesignerView.Opened)
                        {
                            rDesignerView.Close();
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" пуст."));
                    }

                    ProcessUtils.SendProcessInfo(string.Format("Закрываем список \"Шаблоны отчетов\"."));
                    reportListView.Close();
                    ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" закрыт."));
                }
            }
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End();

        }

        /// <summary>
        /// Добавление в навигатор
        /// </summary>

        [Description("Проверка добавления в навигатор")]
        public static void ReportsRdlAddToNavigatorVerification()
        {
            LogTool.Begin("Верификация процедуры добавления отчетов RDL в навигатор.");

            ProcessUtils.SendProcessInfo(string.Format("Подготовка к верификации процедуры добавления отчетов RDL в навигатор."));

            MainFormTest mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo(string.Format("Открываем список \"Шаблоны отчетов\"."));
                mainForm.OpenReports();

                ReportListViewTest reportListView = new ReportListViewTest();
                if (reportListView.Opened)
                {
                    ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" открыт."));

                    if (reportListView.SelectRandomReport())
                    {

                        ProcessUtils.SendProcessInfo(string.Format("Открываем форму добавления в навигатор."));
                        reportListView.AddToNavigator();

                        ObjectToNavigatorViewTest objectToNavigatorView = new ObjectToNavigatorViewTest();

                        if (objectToNavigatorView.Opened)
                        {
                            ProcessUtils.SendProcessInfo(string.Format("Форма добавления в навигатор открыта."));
                            // The folder navigator lives inside a host container on the
                            // add-to-navigator view. If the container is null, its NestedForm is
                            // null, or the as cast yields null because the nested form is of
                            // another type, node selection is skipped and Add is pressed with
                            // whatever is currently selected.
                            FolderNavigatorView folderNav = null;
                            WinHostContainer folderNavhostContainer = objectToNavigatorView.FolderNavHostContainer;

                            if (folderNavhostContainer != null && folderNavhostContainer.NestedForm != null)
                            {
                                folderNav = folderNavhostContainer.NestedForm as FolderNavigatorView;
                            }

                            if (folderNav != null)
                            {
                                ProcessUtils.SendProcessInfo(string.Format("Выделяем узел \"Отчеты\" в навигаторе."));
                                // Finds the node captioned "Отчеты" in MainTreeQA and clicks it,
                                // passing CheckState.Unchecked to TreeNodeClick.
                                var node = TestingUtils.FindNodeByText(folderNav.MainTreeQA, "Отчеты");
                                Allabex.Core.Testing.Tools.TestingUtils.TreeNodeClick(folderNav.MainTreeQA, node, false, System.Windows.Forms.CheckState.Unchecked);
                            }

                            ProcessUtils.SendProcessInfo(string.Format("Добавляем объект в навигатор."));
                            // Add is pressed first. An information dialog that follows is
                            // acknowledged with OK when present, and ButtonOk is pressed
                            // afterwards to confirm the view.
                            TestingUtils.Clicking(objectToNavigatorView.ButtonAdd);

                            ChooseFormTest chooseTest = new ChooseFormTest();
                            if (chooseTest.Opened)
                            {
                                chooseTest.OkClick();
                            }

                            TestingUtils.Clicking(objectToNavigatorView.ButtonOk);

                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo(string.Format("Список отчетов пуст."));
                    }
                }

                ProcessUtils.SendProcessInfo(string.Format("Закрываем список \"Шаблоны отчетов\"."));
                reportListView.Close();
                ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" закрыт."));
            }
            TestingForms.Clear();
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            LogTool.End();

        }

        /// <summary>
        /// Проверка прав доступа
        /// </summary>

        [Description("Проверка прав доступа")]
        public static void AccessReportsRdlVerification()
        {
            LogTool.Begin("Верификация процедуры доступа отчетов RDL.");

            ProcessUtils.SendProcessInfo(string.Format("Подготовка к верификации процедуры доступа отчетов RDL."));

            MainFormTest mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo(string.Format("Открываем список \"Шаблоны отчетов\"."));
                mainForm.OpenReports();

                ReportListViewTest reportListView = new ReportListViewTest();
                if (reportListView.Opened)
                {
                    ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" открыт."));
                    if (reportListView.SelectRandomReport())
                    {
                        ProcessUtils.SendProcessInfo(string.Format("Открываем форму прав доступа."));
                        // Access opens the rights view for the selected report. The scenario only
                        // checks that this view reports Opened, then closes it without changing
                        // any rights.
                        reportListView.Access();

                        EntityAccessViewTest entityAccessView = new EntityAccessViewTest();

                        if (entityAccessView.Opened)
                        {
                            ProcessUtils.SendProcessInfo(string.Format("Форма настроек прав доступа открыта."));
                            ProcessUtils.SendProcessInfo(string.Format("Закрываем форму настроек прав доступа."));
                            entityAccessView.Close();
                            ProcessUtils.SendProcessInfo(string.Format("Форма настроек прав доступа закрыта."));
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" пуст."));
                    }

                    ProcessUtils.SendProcessInfo(string.Format("Закрываем список \"Шаблоны отчетов\"."));
                    reportListView.Close();
                    ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" закрыт."));
                }
            }
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End();

        }

        /// <summary>
        /// Обновление отчетов 
        /// </summary>

        [Description("Проверка обновления")]
        public static void RefreshReportsRdlVerification()
        {
            LogTool.Begin("Верификация процедуры обновления отчетов RDL.");

            ProcessUtils.SendProcessInfo(string.Format("Подготовка к верификации процедуры обновления отчетов RDL."));

            MainFormTest mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo(string.Format("Открываем список \"Шаблоны отчетов\"."));
                mainForm.OpenReports();

                ReportListViewTest reportListView = new ReportListViewTest();
                if (reportListView.Opened)
                {
                    ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" открыт."));
                    ProcessUtils.SendProcessInfo(string.Format("Запускаем процедуру обновления."));
                    // Refresh needs no selected report, so this scenario has no SelectRandomReport
                    // step. WaitUnFog sits between Refresh and Close, so the list is closed only
                    // after that call returns.
                    reportListView.Refresh();
                    reportListView.WaitUnFog();
                    ProcessUtils.SendProcessInfo(string.Format("Закрываем список \"Шаблоны отчетов\"."));
                    reportListView.Close();
                    ProcessUtils.SendProcessInfo(string.Format("Список \"Шаблоны отчетов\" закрыт."));
                }
            }
            TestingForms.Clear();
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
            LogTool.End();
        }
    }
}
