/*
 * Drives the data-source layout screens of the running application through UI test wrappers, with
 * one public static routine per scenario. Each routine opens a logging scope with LogTool.Begin,
 * reaches the main form and opens the layout list, then goes deeper (object list, form list,
 * element list) only while each wrapper reports Opened, answering any confirmation or HTML message
 * window that turns up. Every routine ends by closing leftover forms, clearing TestingForms and
 * calling LogTool.End. The export routines write into the OutputPath directory, which the import
 * routines read from and then delete, so an import run finds files only after an export run.
 */
namespace Allabex.DWH2.Testing.TestSuite
{
    using TestingUtils = Allabex.DWH2.Testing.TestingUtils;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Core.Testing.Data;
    using Core.Testing.Tools;
    using DWH2.WinViews.EntityItem.TreeBuilding;
    using DWH2.WinViews.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinTree;
    using Allabex.Core.Testing;
    using Allabex.Core.Testing.Data.UI.Tools.Properties;
    using Allabex.Core.Testing.Data.UI.Tools;
    using Allabex.DWH2.Dynamic.Core.Data;
    using Allabex.DWH2.WinViews.EntityItem;
    using Allabex.DWH2.WinViews.UI;
    using WinViews;

    /// <summary>
    /// Верификация макетов источников данных
    /// </summary>
    [Description("Верификация макетов источников данных")]
    public static class DocumentsTest
    {
        /// <summary>
        /// Путь экспорта документов
        /// </summary>
        private const string OutputPath = @"D:\Export";
        #region Макеты источников данных

        /// <summary>
        /// Проверка генерации структуры
        /// </summary>
        [Description("Проверка генерации структуры")]
        public static void GenerateMaketDocumentVerification()
        {
            // Structure generation works on a layout picked by SelectRandomEntity, so each run may
            // touch a different record. When the list yields nothing to select, the else branch
            // below only logs the empty state, and control goes on to close the list.
            LogTool.Begin("Верификация процедуры генерации структуры в макетах источников данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры генерации структуры в макетах источников данных.");

            // Each wrapper is constructed only after the action that should bring its window up,
            // and every later step sits behind that wrapper's Opened flag. A false Opened skips
            // the whole nested block rather than ending the routine, and control drops through to
            // the shared cleanup at the bottom.
            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                // OpenDocuments runs before EntityListViewTest is constructed, so the list wrapper
                // is created after the call that should open the layout list.
                main.OpenDocuments();

                var list = new EntityListViewTest();
                if (list.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    // SelectRandomEntity returns false when there is nothing to pick. Generation
                    // is only attempted on a true result.
                    if (list.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем форму генерации структуры.");
                        list.Generate();

                        // The generation view wrapper is built after list.Generate(), so its
                        // Opened check refers to the window that this call should have produced.
                        var generate = new EntityGenerateViewTest();
                        if (generate.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Форма генерации структуры открыта.");

                            ProcessUtils.SendProcessInfo("Запускаем процедуру генерации структуры.");
                            generate.Generate();

                            // Generation may or may not raise a confirmation. The ChooseFormTest
                            // probe is created right after Generate and answered Yes only when a
                            // dialog is open; otherwise the flow goes straight on to closing the
                            // generation view.
                            var choose = new ChooseFormTest();
                            if (choose.Opened)
                            {
                                choose.YesClick();
                            }

                            ProcessUtils.SendProcessInfo("Закрываем форму генерации структуры.");
                            // The generation view is closed before the list, keeping the
                            // inner-window-first order that all routines here follow when backing
                            // out.
                            generate.Close();
                            ProcessUtils.SendProcessInfo("Форма генерации структуры закрыта.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    // The list is closed whether or not an entity was selected, because this call
                    // sits outside the SelectRandomEntity branch but inside the list's Opened
                    // check.
                    list.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }
            // Cleanup sits outside the Opened checks and outside any try/finally. It runs on every
            // path that returns normally, including when the main form or list never opened. An
            // exception from a step above skips it and leaves LogTool.End uncalled.
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();

            // LogTool.End closes the scope opened by LogTool.Begin at the top. Every routine in
            // this class pairs the two in the same way, with the same arguments at both ends.
            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка создания макета
        /// </summary>
        [Description("Проверка создания макета")]
        public static void CreateMaketDocumentVerification()
        {
            // Creating a layout needs no existing record, so unlike the generate and clone
            // routines there is no SelectRandomEntity call. The list only has to be open before
            // list.Create() is sent.
            LogTool.Begin("Верификация процедуры создания макета источников данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры создания макета источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var list = new EntityListViewTest();
                if (list.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");

                    ProcessUtils.SendProcessInfo("Открываем форму создания макета источников данных.");
                    list.Create();

                    // EntityItemViewTest is the same wrapper the layout edit routine uses after
                    // list.Edit(), so the create and edit screens are driven through one set of
                    // members.
                    var item = new EntityItemViewTest();
                    if (item.Opened)
                    {
                        ProcessUtils.SendProcessInfo("Форма создания макета источников данных открыта.");

                        ProcessUtils.SendProcessInfo("Заполянем поле \"Код\" произвольным текстов.");
                        // The code and name boxes are filled through TestingUtils.Write with the
                        // argument 3000 exactly as passed. Both boxes are filled before the check
                        // editors and the tree are touched.
                        TestingUtils.Write(item.TextCode, 3000);

                        ProcessUtils.SendProcessInfo("Заполянем поле \"Наименование\" произвольным текстов.");
                        TestingUtils.Write(item.TextName, 3000);

                        ProcessUtils.SendProcessInfo("Устанавливаем аналитический признак.");
                        // SetStateCheck with true forces the analytic and signature check editors
                        // into the checked state before the attribute tree is edited.
                        TestingUtils.SetStateCheck(item.UceStatused, true);

                        ProcessUtils.SendProcessInfo("Устанавливаем признак электронной подписи.");
                        TestingUtils.SetStateCheck(item.UceSigned, true);

                        ProcessUtils.SendProcessInfo("Добавляем новый атрибут.");
                        // The add-attribute tool is located by the key string given to FindTool2
                        // and clicked. The next line then looks up the new node by its full path
                        // under the logical structure root, so that lookup depends on the add step
                        // having created a node with exactly that caption.
                        item.ToolbarTreeControl.FindTool2("Добавить...|Атрибут").Clicking();

                        var node = item.LogicalStructureTree.FindNodeByFullPath(@"Логическая структура\Новый атрибут", true);
                        // The new node is clicked before any PropertyAttribute cell is set. The
                        // property grid edits below therefore follow the node selection made here.
                        item.LogicalStructureTree.TreeNodeClick(node, false, CheckState.Unchecked, true);

                        ProcessUtils.SendProcessInfo("Заполняем поле \"Наименование\".");
                        // Grid cells are addressed by their displayed captions. The name cell gets
                        // a string from GenerateName, called with the argument 1000.
                        item.PropertyAttribute.SetCellValue("Наименование", TestingUtils.GenerateName(1000));

                        ProcessUtils.SendProcessInfo("Устанавливаем признак в поле \"Обязательный\".");
                        // The three flag cells receive the literal text "Да" rather than a
                        // boolean, so the grid is driven with the value as it is displayed.
                        item.PropertyAttribute.SetCellValue("Обязательный", "Да");

                        ProcessUtils.SendProcessInfo("Устанавливаем признак в поле \"Ключевой\".");
                        item.PropertyAttribute.SetCellValue("Ключевой", "Да");

                        ProcessUtils.SendProcessInfo("Устанавливаем признак в поле \"Протокол\".");
                        item.PropertyAttribute.SetCellValue("Протокол", "Да");

                        ProcessUtils.SendProcessInfo("Заполняем поле \"Протокол\".");
                        // The comment cell is filled with GenerateText output, called with the
                        // argument 1000.
                        item.PropertyAttribute.SetCellValue("Комментарий", TestingUtils.GenerateText(1000));

                        // Activating the data type cell comes last among the grid steps. The next
                        // check looks for an AttributeTypeForm that the activation should have
                        // opened.
                        item.PropertyAttribute.ActivateCell("Тип данных");

                        // FindOpenForm is checked with a type pattern. If no AttributeTypeForm is
                        // open, the whole type step is skipped and saving goes ahead without a
                        // type chosen in this routine.
                        if (TestingUtils.FindOpenForm(typeof(AttributeTypeForm)) is AttributeTypeForm attrTypeForm)
                        {
                            // A random node of the type tree is picked, clicked and confirmed with
                            // OK. Its Text is logged only afterwards, so the log records the type
                            // that was actually chosen.
                            var nodeType = TestingUtils.FindRandomNode(attrTypeForm.TypesTreeQA);

                            attrTypeForm.TypesTreeQA.TreeNodeClick(nodeType, false, CheckState.Unchecked, true);

                            attrTypeForm.ButtonOKQA.Clicking();

                            ProcessUtils.SendProcessInfo($"Устанавливаем тип данных \"{nodeType.Text}\"");
                        }

                        ProcessUtils.SendProcessInfo("Сохраняем макет источников данных.");
                        // Save may be followed by an HTML message window. It is closed through
                        // BtnClose when present, and item.Close() follows either way.
                        item.Save();

                        var html = new HtmlFormTest();
                        if (html.Opened)
                        {
                            TestingUtils.Clicking(html.BtnClose);
                        }

                        ProcessUtils.SendProcessInfo("Закрываем форму создания макета источников данных.");

                        // The item view is closed before the list, and the list close below runs
                        // even if the item view never opened.
                        item.Close();
                        ProcessUtils.SendProcessInfo("Форма создания макета источников данных закрыта.");
                    }

                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    list.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            // Here CloseOpenForms runs before TestingForms.Clear. Some routines further down use
            // the opposite order, but each routine calls each of the two exactly once.
            TestingUtils.CloseOpenForms();

            TestingForms.Clear();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка клонирования макета 
        /// </summary>
        [Description("Проверка клонирования макета")]
        public static void CloneMaketDocumentVerification()
        {
            // Cloning needs a source record, so SelectRandomEntity has to succeed before
            // list.Clone() is sent. An empty list only logs and moves on to closing the list.
            LogTool.Begin("Верификация процедуры клонирования макета источников данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры клонирования макета источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var list = new EntityListViewTest();
                if (list.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (list.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем форму клонирования макета источников данных.");
                        list.Clone();

                        var clone = new CloneObjectViewTest();
                        if (clone.Opened)
                        {
                            // Each node in the clone tree's Nodes collection goes through
                            // TreeNodeClick and then TreeNodeCheck, both with CheckState.Checked.
                            // Later routines do the same job with the
                            // TestingUtils.TreeNodeAllCheck helper.
                            foreach (var node in clone.CloneObjectTree.Nodes)
                            {
                                clone.CloneObjectTree.TreeNodeClick(node, false, CheckState.Checked, true);
                                clone.CloneObjectTree.TreeNodeCheck(node, CheckState.Checked);
                            }

                            ProcessUtils.SendProcessInfo("Заполняем поле \"Код\" произвольным текстом.");
                            // The copy gets its code and name through the properties grid's own
                            // SetCellValue, each filled with GenerateText output called with the
                            // argument 1000.
                            clone.PropertiesGrid.SetCellValue("Код", TestingUtils.GenerateText(1000));

                            ProcessUtils.SendProcessInfo("Заполняем поле \"Наименование\" произвольным текстом.");
                            clone.PropertiesGrid.SetCellValue("Наименование", TestingUtils.GenerateText(1000));

                            ProcessUtils.SendProcessInfo("Запускаем процедуру клонирования.");
                            // Continue starts the clone. After it, a confirmation is answered Yes
                            // if one is open, and only then is a result message window looked for
                            // and closed. Swapping the two probes would look for the message
                            // before the confirmation had been answered.
                            TestingUtils.Clicking(clone.UltraButtonContinue);

                            var choose = new ChooseFormTest();
                            if (choose.Opened)
                            {
                                choose.YesClick();
                            }

                            var html = new HtmlFormTest();
                            if (html.Opened)
                            {
                                TestingUtils.Clicking(html.BtnClose);
                            }

                            ProcessUtils.SendProcessInfo("Закрываем форму клонирования макета источников данных.");
                            // The clone view is closed without a log line saying it is closed,
                            // unlike the generation view in the first routine.
                            clone.Close();
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    list.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingUtils.CloseOpenForms();

            TestingForms.Clear();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// 		Проверка редактирования макета источников данных
        /// </summary>
        [Description("Проверка редактирования макета источников данных")]
        public static void EditMaketDocumentVerification()
        {
            // Editing works on a layout picked by SelectRandomEntity. The edit view is the same
            // EntityItemViewTest used for creation, opened here through list.Edit().
            LogTool.Begin("Верификация процедуры редактирования макета источников данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры редактирования макета источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var list = new EntityListViewTest();
                if (list.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (list.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем форму редактирования.");
                        list.Edit();

                        var item = new EntityItemViewTest();
                        if (item.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Форма редактирования открыта.");

                            ProcessUtils.SendProcessInfo("Заполняем поле \"Код\" произвольным текстом.");
                            // Code and name are overwritten with new text in the same way as at
                            // creation, and both flags are then forced to checked, whatever state
                            // the selected layout had.
                            TestingUtils.Write(item.TextCode, 3000);

                            ProcessUtils.SendProcessInfo("Заполняем поле \"Наименование\" произвольным текстом.");
                            TestingUtils.Write(item.TextName, 3000);

                            ProcessUtils.SendProcessInfo("Устанавливаем аналитический признак.");
                            TestingUtils.SetStateCheck(item.UceStatused, true);

                            ProcessUtils.SendProcessInfo("Устанавливаем признак подписи.");
                            TestingUtils.SetStateCheck(item.UceSigned, true);

                            // The loop removes at most one attribute. Example: with nodes [a node
                            // whose Tag is another type, a system attribute, user attribute U1,
                            // user attribute U2], the first two are skipped by the continue
                            // checks, U1 is clicked, deleted and confirmed, and the break ends the
                            // loop, so U2 stays.
                            foreach (UltraTreeNode node in item.LogicalStructureTree.FindEntityAllNodes())
                            {
                                // Nodes whose Tag is not an EntityItemAttributeTag are skipped
                                // before the casts below, so those casts only ever see that tag
                                // type.
                                if (!(node.Tag is EntityItemAttributeTag))
                                {
                                    continue;
                                }
                                // Only tags flagged IsAttribute whose attribute has
                                // SystemType.User qualify. Any other system type is skipped, so
                                // those attributes are never offered for deletion.
                                if (!((EntityItemAttributeTag)node.Tag).IsAttribute
                                    || ((EntityItemAttributeTag)node.Tag).EntityItemAttribute.SystemType !=
                                       SystemType.User)
                                {
                                    continue;
                                }

                                ProcessUtils.SendProcessInfo($"Удаляем атрибут \"{node.Text}\"");
                                // The qualifying node is clicked first so that the delete tool on
                                // the next line acts on it.
                                item.LogicalStructureTree.TreeNodeClick(node, false, CheckState.Unchecked, true);
                                item.ToolbarTreeControl.FindTool2("Удалить атрибут").Clicking();

                                var choose = new ChooseFormTest();
                                // When no confirmation dialog appears, the loop also ends. Both
                                // this branch and the one after the Yes click break, so control
                                // leaves the loop after the first qualifying node either way.
                                if (!choose.Opened)
                                {
                                    break;
                                }

                                choose.YesClick();

                                break;
                            }

                            ProcessUtils.SendProcessInfo("Сохраняем макет.");
                            // Save runs whether or not an attribute was removed. A layout with no
                            // user attributes is still saved with the new code, name and flags.
                            item.Save();

                            // As in the create routine, a message window shown after Save is
                            // closed before the edit view is closed.
                            var html = new HtmlFormTest();
                            if (html.Opened)
                            {
                                TestingUtils.Clicking(html.BtnClose);
                            }

                            ProcessUtils.SendProcessInfo("Закрываем форму редактирования.");
                            item.Close();
                            ProcessUtils.SendProcessInfo("Форма редактирования закрыта.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    list.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            // In this routine TestingForms.Clear runs before CloseOpenForms, the reverse of the
            // create and clone routines above.
            TestingForms.Clear();

            TestingUtils.CloseOpenForms();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка удаления макета источников данных
        /// </summary>
        [Description("Проверка удаления макета источников данных")]
        public static void DeleteMaketDocumentVerification()
        {
            // Deletion needs a selected layout. On an empty list nothing is deleted and only the
            // empty state is logged.
            LogTool.Begin("Верификация процедуры удаления макета источников данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры удаления макета источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var list = new EntityListViewTest();
                if (list.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (list.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Запускаем процедуру удаления.");

                        list.Delete();

                        // After Delete, the routine looks for an HTML message first. If one is
                        // shown, it is closed and no confirmation is looked for. Only when no
                        // message is open is a confirmation dialog checked and answered Yes, so at
                        // most one of the two windows is handled.
                        var verification = new HtmlFormTest();
                        if (verification.Opened)
                        {
                            TestingUtils.Clicking(verification.BtnClose);
                        }
                        else
                        {
                            var choose = new ChooseFormTest();
                            if (choose.Opened)
                            {
                                choose.YesClick();
                            }
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    // The list is closed without a refresh, so whatever the list shows after the
                    // deletion is not checked here.
                    list.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingForms.Clear();

            TestingUtils.CloseOpenForms();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка печати списка макетов источников данных
        /// </summary>
        [Description("Проверка печати списка макетов источников данных")]
        public static void PrintListMaketDocumentVerification()
        {
            // Printing the list is gated on SelectRandomEntity as well. An empty list skips
            // PrintList entirely and only logs its empty state.
            LogTool.Begin("Верификация процедуры печати списка макетов источников данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры печати списка макетов источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var list = new EntityListViewTest();
                if (list.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (list.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Запускаем процедуру печати.");

                        list.PrintList();

                        // A result window from PrintList, if open, is dismissed through BtnClose.
                        // No confirmation dialog is looked for here.
                        var verification = new HtmlFormTest();
                        if (verification.Opened)
                        {
                            TestingUtils.Clicking(verification.BtnClose);
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    list.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingForms.Clear();

            TestingUtils.CloseOpenForms();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка экспорта макета источников данных 
        /// </summary>
        [Description("Проверка экспорта макета источников данных")]
        public static void ExportMaketDocumentVerification()
        {
            // Export works on a selected layout. This routine and the source export further down
            // are the only ones that write into OutputPath.
            LogTool.Begin("Верификация процедуры экспорта макета источников данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры экспорта макета источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var list = new EntityListViewTest();
                if (list.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (list.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем форму экспорта.");
                        list.Export();

                        var export = new ExportObjectsViewTest();
                        if (export.Opened)
                        {
                            // The export tree is marked with the same click-then-check pairing
                            // over its Nodes collection that the layout clone routine uses.
                            foreach (var node in export.ExportObjectsTree.Nodes)
                            {
                                export.ExportObjectsTree.TreeNodeClick(node, false, CheckState.Checked, true);
                                export.ExportObjectsTree.TreeNodeCheck(node, CheckState.Checked);
                            }

                            ProcessUtils.SendProcessInfo("Заполняем поле \"Код\" произвольным текстом.");
                            // The export's code and name come from GenerateText, called with the
                            // argument 1000, through the grid's own SetCellValue.
                            export.PropertiesGrid.SetCellValue("Код", TestingUtils.GenerateText(1000));

                            ProcessUtils.SendProcessInfo("Заполняем поле \"Наименование\" произвольным текстом.");
                            export.PropertiesGrid.SetCellValue("Наименование", TestingUtils.GenerateText(1000));

                            ProcessUtils.SendProcessInfo("Указываем путь \"D:\\Export\" для выгрузки.");
                            // The path box receives the OutputPath constant, the same value the
                            // import routines list and later delete, which keeps the export target
                            // and the import source in step.
                            TestingUtils.Write(export.TextBoxForPath, OutputPath);

                            ProcessUtils.SendProcessInfo("Запускаем процедуру экспорта.");
                            TestingUtils.Clicking(export.UltraButtonContinue);

                            // Two dialogs can follow Continue. The first, if open, is answered
                            // Yes. The variable is then reassigned to a newly built ChooseFormTest
                            // so that the second check is made after the first answer, and that
                            // dialog gets OK.
                            var choose = new ChooseFormTest();
                            if (choose.Opened)
                            {
                                choose.YesClick();
                            }

                            choose = new ChooseFormTest();
                            if (choose.Opened)
                            {
                                choose.OkClick();
                            }

                            ProcessUtils.SendProcessInfo("Закрываем форму экпорта.");
                            // The export view is closed after both dialog probes, so a dialog
                            // still open at this point would be left for the final CloseOpenForms
                            // call.
                            export.Close();
                            ProcessUtils.SendProcessInfo("Форма экпорта закрыта.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    list.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingForms.Clear();

            TestingUtils.CloseOpenForms();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка импорта макета источников данных 
        /// </summary>
        [Description("Проверка импорта макета источников данных")]
        public static void ImportMaketDocumentVerification()
        {
            // Nothing in the UI is touched unless OutputPath exists and holds at least one file. A
            // missing directory and an empty directory both log the same message and go straight
            // to cleanup.
            LogTool.Begin("Верификация процедуры импорта макета источников данных.", true, -1);

            if (System.IO.Directory.Exists(OutputPath))
            {
                if (System.IO.Directory.GetFiles(OutputPath).Length != 0)
                {
                    // Only the first entry returned by GetFiles is imported. Directory.GetFiles
                    // does not promise any order, so with several exported files the one chosen
                    // depends on the file system. The listing is taken twice, once for the count
                    // and once for the path.
                    var file = System.IO.Directory.GetFiles(OutputPath)[0];

                    ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры импорта макета источников данных.");

                    var main = new MainFormTest();
                    if (main.Opened)
                    {
                        ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                        main.OpenDocuments();

                        var entity = new EntityListViewTest();
                        if (entity.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");

                            ProcessUtils.SendProcessInfo("Открываем форму импорта.");
                            // Import needs no selected layout, so Import is called right after the
                            // list opens, with no SelectRandomEntity step.
                            entity.Import();

                            var import = new ImportObjectsViewTest();
                            if (import.Opened)
                            {
                                ProcessUtils.SendProcessInfo("Форма импорта открыта.");

                                // The file path is assigned to ImportPath directly rather than
                                // typed into a control, and OkClick then starts the import. No
                                // confirmation or message window is handled afterwards.
                                ProcessUtils.SendProcessInfo($"Указываем файл \"{file}\".");
                                import.ImportPath = file;

                                ProcessUtils.SendProcessInfo("Запускаем процедуру импорта");
                                import.OkClick();
                            }

                            ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                            // The list is closed straight after OkClick, without any wait call in
                            // between.
                            entity.Close();
                            ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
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

            // The export directory is deleted recursively whenever it exists, whichever branch ran
            // and whether or not the import happened. A later import therefore finds no files
            // until an export recreates the directory.
            if (System.IO.Directory.Exists(OutputPath))
            {
                System.IO.Directory.Delete(OutputPath, true);
            }

            TestingForms.Clear();

            TestingUtils.CloseOpenForms();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка обновления макета источников данных 
        /// </summary>
        [Description("Проверка обновления макета источников данных")]
        public static void RefreshMaketDocumentVerification()
        {
            // Refresh needs no selection, so the routine goes from an opened list straight to
            // entity.Refresh().
            LogTool.Begin("Верификация процедуры обновления макета источников данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры обновления макета источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var entity = new EntityListViewTest();
                if (entity.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");

                    ProcessUtils.SendProcessInfo("Запускаем процедуру обновления.");

                    entity.Refresh();
                    // WaitUnFog runs between Refresh and Close, so the close is held back until
                    // that wait returns.
                    entity.WaitUnFog();

                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    entity.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingForms.Clear();

            TestingUtils.CloseOpenForms();

            LogTool.End(string.Empty);
        }
        #endregion Макеты источников данных

        #region Источники источников данных

        /// <summary>
        /// Проверка создания документа 
        /// </summary>
        [Description("Проверка создания документа")]
        public static void CreateDocumentVerification()
        {
            // Documents sit one level below layouts: a random layout is selected, its object list
            // is opened with ListObjects, and WaitUnFog is called before any action on that list.
            LogTool.Begin("Верификация процедуры создания документа.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры создания источника источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var entity = new EntityListViewTest();
                if (entity.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (entity.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список объектов.");
                        entity.ListObjects();

                        var list = new EntityObjectListViewTest();
                        if (list.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Список объектов открыт.");
                            // The wait comes before CreateDocument. Creating a document needs no
                            // selected object, so there is no SelectRandomObject call here.
                            list.WaitUnFog();

                            ProcessUtils.SendProcessInfo("Открываем форму создания документа.");
                            list.CreateDocument();

                            var designer = new DocumentDesignerViewTest();
                            if (designer.Opened)
                            {
                                ProcessUtils.SendProcessInfo("Форма создания документа открыта.");

                                ProcessUtils.SendProcessInfo("Заполняем поле \"Наименование\" произвольным текстом.");
                                // In the designer the name is written before the code, the reverse
                                // of the layout item view. Both use TestingUtils.Write with the
                                // argument 3000.
                                TestingUtils.Write(designer.TextName, 3000);

                                ProcessUtils.SendProcessInfo("Заполняем поле \"Код\" произвольным текстом.");
                                TestingUtils.Write(designer.TextCode, 3000);

                                // DocumentTestingUtils.AttributesVerification receives the
                                // designer after name and code are written and before Save, so
                                // whatever it changes is part of what gets saved.
                                DocumentTestingUtils.AttributesVerification(designer);

                                ProcessUtils.SendProcessInfo("Сохраняем документ.");
                                // Save is followed directly by Close, with no message window probe
                                // or wait call between them.
                                designer.Save();

                                ProcessUtils.SendProcessInfo("Закрываем форму создания документа.");
                                designer.Close();
                                ProcessUtils.SendProcessInfo("Форма создания документа закрыта.");
                            }

                            // The object list is closed here without the open and closed log lines
                            // that the other levels emit.
                            list.Close();
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\"");
                    entity.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingUtils.CloseOpenForms();
            TestingForms.Clear();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка клонирования источника данных
        /// </summary>
        [Description("Проверка клонирования источника данных")]
        public static void CloneDocumentVerification()
        {
            // Cloning a document takes two random choices: a layout with SelectRandomEntity and
            // then an object inside it with SelectRandomObject. A false result at either level
            // logs an empty-list message and skips to closing that level.
            LogTool.Begin("Верификация процедуры клонирования источника данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры создания источника источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var entity = new EntityListViewTest();
                if (entity.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (entity.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список объектов.");
                        entity.ListObjects();

                        var list = new EntityObjectListViewTest();
                        if (list.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Список объектов открыт.");
                            list.WaitUnFog();

                            // SelectRandomObject is called only after WaitUnFog, so the pick is
                            // made once the wait on the object list has returned.
                            if (list.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Открываем форму клонирования.");
                                list.Clone();

                                var clone = new CloneObjectViewTest();
                                if (clone.Opened)
                                {
                                    ProcessUtils.SendProcessInfo("Форма клонирования открыта.");
                                    // TreeNodeAllCheck marks the whole clone tree in one call, in
                                    // place of the explicit per-node loop used when cloning a
                                    // layout.
                                    TestingUtils.TreeNodeAllCheck(clone.CloneObjectTree);

                                    ProcessUtils.SendProcessInfo("Заполянем поле \"Код\" произвольным текстом.");
                                    // Cells are set here through TestingUtils.SetCellValue with
                                    // the grid passed in, rather than through the grid's own
                                    // SetCellValue method. Both code and name use GenerateText
                                    // with the argument 1000.
                                    TestingUtils.SetCellValue(clone.PropertiesGrid, "Код", TestingUtils.GenerateText(1000));

                                    ProcessUtils.SendProcessInfo("Заполянем поле \"Наименование\" произвольным текстом.");
                                    TestingUtils.SetCellValue(clone.PropertiesGrid, "Наименование", TestingUtils.GenerateText(1000));

                                    // Continue is clicked before the confirmation probe, then a
                                    // result message is closed if shown, following the same order
                                    // as the layout clone.
                                    TestingUtils.Clicking(clone.UltraButtonContinue);

                                    ProcessUtils.SendProcessInfo("Запускаем процедуру клонирования.");
                                    var choose = new ChooseFormTest();
                                    if (choose.Opened)
                                    {
                                        choose.YesClick();
                                    }

                                    var message = new HtmlFormTest();
                                    if (message.Opened)
                                    {
                                        TestingUtils.Clicking(message.BtnClose);
                                    }

                                    ProcessUtils.SendProcessInfo("Закрываем форму клонирования.");
                                    clone.Close();
                                    ProcessUtils.SendProcessInfo("Форма клонирования закрыта.");
                                }
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список объектов пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список объектов.");
                            // The object list is closed before the layout list. Each level is
                            // closed inside the Opened check of that same level.
                            list.Close();
                            ProcessUtils.SendProcessInfo("Список объектов закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    entity.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingUtils.CloseOpenForms();
            TestingForms.Clear();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка редактирования источника данных
        /// </summary>
        [Description("Проверка редактирования источника данных")]
        public static void EditDocumentVerification()
        {
            // Editing a document needs a selected object. An empty object list logs and skips to
            // closing the list without opening the designer.
            LogTool.Begin("Верификация процедуры редактирования документа.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры создания источника источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var entity = new EntityListViewTest();

                if (entity.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (entity.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список объектов.");
                        entity.ListObjects();

                        var list = new EntityObjectListViewTest();

                        if (list.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Список объектов открыт.");
                            list.WaitUnFog();

                            if (list.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Открываем форму редактирования.");
                                // Edit opens the same DocumentDesignerViewTest that creation uses,
                                // so the name and code steps below match the create routine.
                                list.Edit();

                                var designer = new DocumentDesignerViewTest();
                                if (designer.Opened)
                                {
                                    ProcessUtils.SendProcessInfo("Форма редактирования открыта.");

                                    ProcessUtils.SendProcessInfo("Заполняем поле \"Наименование\" произвольным текстом.");
                                    TestingUtils.Write(designer.TextName, 3000);

                                    ProcessUtils.SendProcessInfo("Заполняем поле \"Код\" произвольным текстом.");
                                    TestingUtils.Write(designer.TextCode, 3000);

                                    ProcessUtils.SendProcessInfo("Сохраняем документ.");
                                    designer.Save();
                                    // WaitUnFog after Save holds Close back until that wait
                                    // returns. The create routine has no such wait.
                                    designer.WaitUnFog();

                                    ProcessUtils.SendProcessInfo("Закрываем форму редактирования.");
                                    designer.Close();
                                    ProcessUtils.SendProcessInfo("Форма редактирования закрыта.");
                                }
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список объектов пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список объектов.");
                            list.Close();
                            ProcessUtils.SendProcessInfo("Список объектов закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    entity.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingUtils.CloseOpenForms();
            TestingForms.Clear();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка удаления источника данных
        /// </summary>
        [Description("Проверка удаления источника данных")]
        public static void DeleteDocumentVerification()
        {
            // Deletion of a document runs one level below the layout list, after a random layout
            // is chosen and its object list has been waited on.
            LogTool.Begin("Верификация процедуры удаления источника данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры удаления источника источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var entity = new EntityListViewTest();
                

                if (entity.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (entity.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список объектов.");
                        entity.ListObjects();

                        var list = new EntityObjectListViewTest();
                        

                        if (list.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Список объектов открыт.");
                            list.WaitUnFog();

                            ProcessUtils.SendProcessInfo("Запускаем процедуру удаления.");
                            // Delete is followed by two independent probes: a confirmation
                            // answered Yes, then an HTML message closed through BtnClose. Both run
                            // in this order, unlike the layout delete, where only one of the two
                            // is handled.
                            list.Delete();

                            var choose = new ChooseFormTest();
                            if (choose.Opened)
                            {
                                choose.YesClick();
                            }

                            var html = new HtmlFormTest();
                            if (html.Opened)
                            {
                                TestingUtils.Clicking(html.BtnClose);
                            }

                            ProcessUtils.SendProcessInfo("Закрываем список объектов.");
                            list.Close();
                            ProcessUtils.SendProcessInfo("Список объектов закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    entity.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingUtils.CloseOpenForms();
            TestingForms.Clear();

            LogTool.End(string.Empty);
        }

        #endregion Источники источников данных

        #region Формы редактирования

        /// <summary>
        /// Проверка создания формы редактирования источников данных
        /// </summary>
        [Description("Проверка создания формы редактирования источников данных")]
        public static void CreateFormEditDocumentVerification()
        {
            // Edit forms hang below objects: a random layout, then a random object, then ListForms
            // opens the form list, and Create opens a FormDesignerViewTest.
            LogTool.Begin("Верификация процедуры создания формы редактирования источников данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры создания формы редактирования источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var entity = new EntityListViewTest();

                if (entity.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (entity.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список объектов.");
                        entity.ListObjects();

                        var list = new EntityObjectListViewTest();

                        if (list.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Список объектов открыт.");
                            list.WaitUnFog();

                            if (list.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Открываем список форм редактирования.");
                                list.ListForms();

                                var designer = new DesignerListViewTest();

                                if (designer.Opened)
                                {
                                    ProcessUtils.SendProcessInfo("Список список форм редактирования открыт.");

                                    ProcessUtils.SendProcessInfo("Открываем форму создания формы редактирования.");
                                    // Create needs no selected form, so the form list only has to
                                    // be open.
                                    designer.Create();

                                    var form = new FormDesignerViewTest();
                                    if (form.Opened)
                                    {
                                        ProcessUtils.SendProcessInfo("Форма создания формы редактирования открыта.");

                                        ProcessUtils.SendProcessInfo("Закрываем форму создания формы редактирования.");
                                        // The new form designer is closed right away without any
                                        // edits. A prompt that appears after closing is answered
                                        // No.
                                        form.Close();
                                        ProcessUtils.SendProcessInfo("Форма создания формы редактирования закрыта.");

                                        var choose = new ChooseFormTest();
                                        if (choose.Opened)
                                        {
                                            choose.NoClick();
                                        }
                                    }

                                    ProcessUtils.SendProcessInfo("Закрываем список форм редактирования.");
                                    // The form list is closed inside its own Opened check, before
                                    // the object list and the layout list are closed in turn.
                                    designer.Close();
                                    ProcessUtils.SendProcessInfo("Список форм редактирования закрыта.");
                                }
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список объектов пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список объектов.");
                            list.Close();
                            ProcessUtils.SendProcessInfo("Список объектов закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    entity.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingUtils.CloseOpenForms();
            TestingForms.Clear();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка редактирования формы редактирования источников данных
        /// </summary>
        [Description("Проверка редактирования формы редактирования источников данных")]
        public static void EditFormEditDocumentVerification()
        {
            // Editing a form follows the same chain as creation but requires SelectRandomForm to
            // succeed. An empty form list logs and skips to closing that list.
            LogTool.Begin("Верификация процедуры редактирования формы редактирования источников данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры редактирования формы редактирования источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var entity = new EntityListViewTest();

                if (entity.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (entity.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список объектов.");
                        entity.ListObjects();

                        var list = new EntityObjectListViewTest();

                        if (list.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Список объектов открыт.");
                            list.WaitUnFog();

                            if (list.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Открываем список форм редактирования.");
                                list.ListForms();

                                var designer = new DesignerListViewTest();
                                if (designer.Opened)
                                {
                                    ProcessUtils.SendProcessInfo("Cписок форм редактирования открыт.");

                                    if (designer.SelectRandomForm())
                                    {
                                        ProcessUtils.SendProcessInfo("Открываем форму редактирования.");
                                        designer.Edit();

                                        var form = new FormDesignerViewTest();
                                        if (form.Opened)
                                        {
                                            ProcessUtils.SendProcessInfo("Форма редактирования открыта.");

                                            ProcessUtils.SendProcessInfo("Закрываем форму редактирования.");
                                            // The form designer is opened and closed without
                                            // changes, and any prompt after closing gets No.
                                            form.Close();
                                            ProcessUtils.SendProcessInfo("Форма редактирования закрыта.");

                                            var choose = new ChooseFormTest();
                                            if (choose.Opened)
                                            {
                                                choose.NoClick();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        ProcessUtils.SendProcessInfo("Cписок форм редактирования пуст.");
                                    }

                                    ProcessUtils.SendProcessInfo("Закрываем список форм редактирования.");
                                    designer.Close();
                                    ProcessUtils.SendProcessInfo("Cписок форм редактирования закрыт.");
                                }
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список объектов пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список объектов.");
                            list.Close();
                            ProcessUtils.SendProcessInfo("Список объектов закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    entity.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingUtils.CloseOpenForms();
            TestingForms.Clear();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка удаления формы редактирования источников данных
        /// </summary>
        [Description("Проверка удаления формы редактирования источников данных")]
        public static void DeleteFormEditDocumentVerification()
        {
            // Deleting a form follows the layout, object and form chain, and Delete is sent only
            // after SelectRandomForm succeeds.
            LogTool.Begin("Верификация процедуры удаления формы редактирования источников данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры удаления формы редактирования источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var entity = new EntityListViewTest();

                if (entity.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (entity.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список объектов.");
                        entity.ListObjects();

                        var list = new EntityObjectListViewTest();

                        if (list.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Список объектов открыт.");
                            list.WaitUnFog();

                            if (list.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Открываем список форм.");
                                list.ListForms();

                                var designer = new DesignerListViewTest();

                                if (designer.Opened)
                                {
                                    ProcessUtils.SendProcessInfo("Список форм открыт.");

                                    if (designer.SelectRandomForm())
                                    {
                                        ProcessUtils.SendProcessInfo("Запускаем процедуру удаления.");
                                        designer.Delete();

                                        // Up to three windows are handled after Delete, in order:
                                        // a confirmation answered Yes, an HTML message closed
                                        // through BtnClose, and then a second confirmation found
                                        // through a newly built ChooseFormTest and answered OK.
                                        var choose = new ChooseFormTest();
                                        if (choose.Opened)
                                        {
                                            choose.YesClick();
                                        }

                                        var verification = new HtmlFormTest();
                                        if (verification.Opened)
                                        {
                                            TestingUtils.Clicking(verification.BtnClose);
                                        }

                                        // The reassignment creates a new probe after the message
                                        // window step, so this check is made after the first
                                        // confirmation and the message have been handled.
                                        choose = new ChooseFormTest();
                                        if (choose.Opened)
                                        {
                                            choose.OkClick();
                                        }
                                    }
                                    else
                                    {
                                        ProcessUtils.SendProcessInfo("Список форм пуст.");
                                    }

                                    ProcessUtils.SendProcessInfo("Закрываем список форм.");
                                    designer.Close();
                                    ProcessUtils.SendProcessInfo("Список форм закрыт.");
                                }
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список объектов пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список объектов.");
                            list.Close();
                            ProcessUtils.SendProcessInfo("Список объектов закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    entity.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingUtils.CloseOpenForms();
            TestingForms.Clear();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка клонирования формы редактирования источников данных
        /// </summary>
        [Description("Проверка клонирования формы редактирования источников данных")]
        public static void CloneFormEditDocumentVerification()
        {
            // Cloning a form runs on a randomly selected form inside a randomly selected object of
            // a randomly selected layout. Any empty level logs and closes what is open.
            LogTool.Begin("Верификация процедуры клонирования формы редактирования источников данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры клонирования формы редактирования источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var entity = new EntityListViewTest();

                if (entity.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (entity.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список объектов.");
                        entity.ListObjects();

                        var list = new EntityObjectListViewTest();

                        if (list.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Список объектов открыт.");
                            list.WaitUnFog();

                            if (list.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Открываем список форм.");
                                list.ListForms();

                                var designer = new DesignerListViewTest();

                                if (designer.Opened)
                                {
                                    ProcessUtils.SendProcessInfo("Список форм открыт.");

                                    if (designer.SelectRandomForm())
                                    {
                                        ProcessUtils.SendProcessInfo("Открываем форму клонирования.");
                                        designer.Clone();

                                        var clone = new CloneObjectViewTest();
                                        if (clone.Opened)
                                        {
                                            ProcessUtils.SendProcessInfo("Форма клонирования открыта.");
                                            // The clone tree is marked with TreeNodeAllCheck, and
                                            // code and name are set through
                                            // TestingUtils.SetCellValue, as in the document clone
                                            // routine.
                                            TestingUtils.TreeNodeAllCheck(clone.CloneObjectTree);

                                            ProcessUtils.SendProcessInfo("Заполняем поле \"Код\" произвольным текстом.");
                                            TestingUtils.SetCellValue(clone.PropertiesGrid, "Код", TestingUtils.GenerateText(1000));

                                            ProcessUtils.SendProcessInfo("Заполняем поле \"Наименование\" произвольным текстом.");
                                            TestingUtils.SetCellValue(clone.PropertiesGrid, "Наименование", TestingUtils.GenerateText(1000));

                                            // Continue is clicked without a log line before it.
                                            // The confirmation and message probes follow in the
                                            // same order as in the other clone routines.
                                            TestingUtils.Clicking(clone.UltraButtonContinue);

                                            var choose = new ChooseFormTest();
                                            if (choose.Opened)
                                            {
                                                choose.YesClick();
                                            }

                                            var verification = new HtmlFormTest();
                                            if (verification.Opened)
                                            {
                                                TestingUtils.Clicking(verification.BtnClose);
                                            }

                                            ProcessUtils.SendProcessInfo("Закрываем форму клонирования.");
                                            clone.Close();
                                            ProcessUtils.SendProcessInfo("Форма клонирования закрыта.");
                                        }
                                    }
                                    else
                                    {
                                        ProcessUtils.SendProcessInfo("Список форм пуст.");
                                    }

                                    ProcessUtils.SendProcessInfo("Закрываем список форм.");
                                    designer.Close();
                                    ProcessUtils.SendProcessInfo("Список форм закрыт.");
                                }
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список объектов пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список объектов.");
                            list.Close();
                            ProcessUtils.SendProcessInfo("Список объектов закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    entity.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingUtils.CloseOpenForms();
            TestingForms.Clear();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка установки формы редактирования источников данных по умолчанию
        /// </summary>
        [Description("Проверка установки формы редактирования источников данных по умолчанию")]
        public static void DefaultFormEditDocumentVerification()
        {
            // Setting the default form needs a selected form. Nothing is opened in between:
            // Default acts directly on the selected row.
            LogTool.Begin("Верификация процедуры установки формы редактирования источников данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры установки формы редактирования источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var entity = new EntityListViewTest();

                if (entity.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (entity.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список объектов.");
                        entity.ListObjects();

                        var list = new EntityObjectListViewTest();

                        if (list.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Список объектов открыт.");
                            list.WaitUnFog();

                            if (list.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Открываем список форм.");
                                list.ListForms();

                                var designer = new DesignerListViewTest();

                                if (designer.Opened)
                                {
                                    ProcessUtils.SendProcessInfo("Список форм открыт.");

                                    if (designer.SelectRandomForm())
                                    {
                                        ProcessUtils.SendProcessInfo("Устанавливаем выбранную форму по умолчанию.");
                                        // No dialog or message window is checked after Default.
                                        // Anything it raises is left to the final CloseOpenForms
                                        // call.
                                        designer.Default();
                                    }
                                    else
                                    {
                                        ProcessUtils.SendProcessInfo("Список форм пуст.");
                                    }

                                    ProcessUtils.SendProcessInfo("Закрываем список форм.");
                                    designer.Close();
                                    ProcessUtils.SendProcessInfo("Список форм закрыт.");
                                }
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список объектов пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список объектов.");
                            list.Close();
                            ProcessUtils.SendProcessInfo("Список объектов закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    entity.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingUtils.CloseOpenForms();
            TestingForms.Clear();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка обновления формы редактирования источников данных по умолчанию
        /// </summary>
        [Description("Проверка обновления формы редактирования источников данных по умолчанию")]
        public static void RefreshFormEditDocumentVerification()
        {
            // Refreshing the form list needs no form selection, but it still requires a selected
            // object, because ListForms is only reached through SelectRandomObject.
            LogTool.Begin("Верификация процедуры обновления формы редактирования источников данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры обновления формы редактирования источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var entity = new EntityListViewTest();

                if (entity.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (entity.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список объектов.");
                        entity.ListObjects();

                        var list = new EntityObjectListViewTest();

                        if (list.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Список объектов открыт.");

                            list.WaitUnFog();

                            if (list.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Открываем список форм.");
                                list.ListForms();

                                var designer = new DesignerListViewTest();

                                if (designer.Opened)
                                {
                                    ProcessUtils.SendProcessInfo("Список форм открыт.");

                                    // WaitUnFog runs both before Refresh and after it, so the
                                    // refresh is sent after the first wait returns and the close
                                    // after the second.
                                    designer.WaitUnFog();

                                    ProcessUtils.SendProcessInfo("Запускаем процедуру обновления.");
                                    designer.Refresh();
                                    designer.WaitUnFog();

                                    ProcessUtils.SendProcessInfo("Закрываем список форм.");
                                    designer.Close();
                                    ProcessUtils.SendProcessInfo("Список форм закрыт.");
                                }
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список объектов пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список объектов.");
                            list.Close();
                            ProcessUtils.SendProcessInfo("Список объектов закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    entity.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingUtils.CloseOpenForms();
            TestingForms.Clear();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка доступа формы редактирования источников данных
        /// </summary>
        [Description("Проверка доступа формы редактирования источников данных")]
        public static void AccessFormEditDocumentVerification()
        {
            // The access check opens the access settings view for a random form and closes it at
            // once, without changing anything in it.
            LogTool.Begin("Верификация процедуры доступа формы редактирования источников данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры доступа формы редактирования источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var entity = new EntityListViewTest();

                if (entity.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (entity.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список объектов.");
                        entity.ListObjects();

                        var list = new EntityObjectListViewTest();

                        if (list.Opened)
                        {
                            // In this routine the wait on the object list comes before the
                            // "opened" log line rather than after it. The order of the UI calls is
                            // the same as elsewhere.
                            list.WaitUnFog();

                            ProcessUtils.SendProcessInfo("Список объектов открыт.");

                            if (list.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Открываем список форм.");
                                list.ListForms();

                                var designer = new DesignerListViewTest();

                                if (designer.Opened)
                                {
                                    ProcessUtils.SendProcessInfo("Список форм открыт.");

                                    designer.WaitUnFog();

                                    if (designer.SelectRandomForm())
                                    {
                                        ProcessUtils.SendProcessInfo("Открываем форму настроек прав доступа.");
                                        designer.Access();

                                        // EntityAccessViewTest is constructed after
                                        // designer.Access(), and its Close runs only when it
                                        // reports Opened.
                                        var access = new EntityAccessViewTest();
                                        if (access.Opened)
                                        {
                                            ProcessUtils.SendProcessInfo("Форма настроек прав доступа открыта.");

                                            ProcessUtils.SendProcessInfo("Закрываем форму настроек прав доступа.");
                                            access.Close();
                                            ProcessUtils.SendProcessInfo("Форма настроек прав доступа закрыта.");
                                        }
                                    }
                                    else
                                    {
                                        ProcessUtils.SendProcessInfo("Список форм пуст.");
                                    }

                                    ProcessUtils.SendProcessInfo("Закрываем список форм.");
                                    designer.Close();
                                    ProcessUtils.SendProcessInfo("Список форм закрыт.");
                                }
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список объектов пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список объектов.");
                            list.Close();
                            ProcessUtils.SendProcessInfo("Список объектов закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    entity.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingUtils.CloseOpenForms();
            TestingForms.Clear();

            LogTool.End(string.Empty);
        }
        #endregion Формы редактирования

        #region Документы редактирования

        /// <summary>
        /// Проверка создания элемента источников данных 
        /// </summary>
        [Description("Проверка создания элемента источников данных")]
        public static void CreateDocumentElementVerification()
        {
            // Creating an element goes layout, object, ListDocuments, then Create on the element
            // list, which opens a chooser grid rather than the element form directly.
            LogTool.Begin("Верификация процедуры создания элемента источников данных.", true, -1);
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры создания элемента источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var entity = new EntityListViewTest();

                if (entity.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (entity.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список объектов.");
                        entity.ListObjects();

                        var list = new EntityObjectListViewTest();

                        if (list.Opened)
                        {
                            list.WaitUnFog();

                            ProcessUtils.SendProcessInfo("Список объектов открыт.");

                            if (list.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Открываем список документов.");
                                // ListDocuments is reached only through SelectRandomObject. There
                                // is no else branch here, so an empty object list produces no log
                                // message and goes straight to list.Close().
                                list.ListDocuments();

                                var document = new ElementListViewTest();

                                if (document.Opened)
                                {
                                    ProcessUtils.SendProcessInfo("Список документов открыт.");

                                    // The wait on the element list comes before Create, so Create
                                    // is sent after that wait returns.
                                    document.WaitUnFog();

                                    ProcessUtils.SendProcessInfo("Открываем форму создания документа.");
                                    document.Create();

                                    var form = new ChooseItemListViewTest();
                                    if (form.Opened)
                                    {
                                        ProcessUtils.SendProcessInfo("Форма создания документа открыта.");

                                        // DoubleClickFirstDocument is given the chooser's grid, so
                                        // the entry picked from the chooser is the first one the
                                        // helper finds, not a random one.
                                        TestingUtils.DoubleClickFirstDocument(form.DwhGrid);
                                    }

                                    // The element view check runs whether or not the chooser was
                                    // found. When the view is open it is closed straight away, and
                                    // a prompt that follows gets No.
                                    var item = new ElementItemViewTest();
                                    if (item.Opened)
                                    {
                                        item.Close();

                                        var choose = new ChooseFormTest();
                                        if (choose.Opened)
                                        {
                                            choose.NoClick();
                                        }
                                    }

                                    // The element list is closed without log lines, and the object
                                    // list close below likewise has none.
                                    document.Close();
                                }
                            }

                            list.Close();
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }

                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    entity.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingUtils.CloseOpenForms();
            TestingForms.Clear();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка печати источников данных 
        /// </summary>
        [Description("Проверка печати источников данных")]
        public static void PrintDocumentVerification()
        {
            // Printing runs on the object list without selecting an object first. Only the layout
            // level goes through a random selection.
            LogTool.Begin("Верификация процедуры печати источников данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры печати источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var entity = new EntityListViewTest();

                if (entity.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (entity.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список объектов.");
                        entity.ListObjects();

                        var list = new EntityObjectListViewTest();

                        if (list.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Cписок объектов открыт.");

                            ProcessUtils.SendProcessInfo("Запускаем процедуру печати.");
                            list.WaitUnFog();
                            // Print is sent after the wait on the object list. A window shown
                            // afterwards is dismissed with BtnIgnore, the only place in this class
                            // that uses that button instead of BtnClose.
                            list.Print();

                            var verification = new HtmlFormTest();
                            if (verification.Opened)
                            {
                                TestingUtils.Clicking(verification.BtnIgnore);
                            }

                            ProcessUtils.SendProcessInfo("Закрываем список объектов.");
                            list.Close();
                            ProcessUtils.SendProcessInfo("Cписок объектов закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    entity.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingUtils.CloseOpenForms();
            TestingForms.Clear();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка экспорта источников данных 
        /// </summary>
        [Description("Проверка экспорта источников данных")]
        public static void ExportDocumentVerification()
        {
            // Exporting documents goes through the object list's Export, not through a selected
            // object. The layout is still chosen at random.
            LogTool.Begin("Верификация процедуры экспорта источников данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры экспорта источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var entity = new EntityListViewTest();

                if (entity.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (entity.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список объектов.");
                        entity.ListObjects();

                        var list = new EntityObjectListViewTest();

                        if (list.Opened)
                        {
                            list.WaitUnFog();

                            ProcessUtils.SendProcessInfo("Cписок объектов открыт.");

                            ProcessUtils.SendProcessInfo("Открываем форму экспорта.");
                            list.Export();

                            var export = new ExportObjectsViewTest();
                            if (export.Opened)
                            {
                                // TreeNodeAllCheck marks every node of the export tree before code
                                // and name are set through TestingUtils.SetCellValue.
                                TestingUtils.TreeNodeAllCheck(export.ExportObjectsTree);

                                ProcessUtils.SendProcessInfo("Заполняем поле \"Код\" произвольным текстом.");
                                TestingUtils.SetCellValue(export.PropertiesGrid, "Код", TestingUtils.GenerateText(1000));

                                ProcessUtils.SendProcessInfo("Заполняем поле \"Наименование\" произвольным текстом.");
                                TestingUtils.SetCellValue(export.PropertiesGrid, "Наименование", TestingUtils.GenerateText(1000));

                                ProcessUtils.SendProcessInfo("Указываем путь \"D:\\Export\" для выгрузки.");
                                // The same OutputPath constant as the layout export is used, so
                                // either export routine can supply the file that whichever import
                                // routine runs next will pick up.
                                TestingUtils.Write(export.TextBoxForPath, OutputPath);

                                ProcessUtils.SendProcessInfo("Запускаем процедуру экспорта.");
                                TestingUtils.Clicking(export.UltraButtonContinue);

                                // The Yes and then OK dialog handling matches the layout export,
                                // with the variable reassigned to a new probe between the two
                                // checks.
                                var choose = new ChooseFormTest();
                                if (choose.Opened)
                                {
                                    choose.YesClick();
                                }

                                choose = new ChooseFormTest();
                                if (choose.Opened)
                                {
                                    choose.OkClick();
                                }

                                ProcessUtils.SendProcessInfo("Закрываем форму экпорта.");
                                export.Close();
                                ProcessUtils.SendProcessInfo("Форма экпорта закрыта.");
                            }

                            ProcessUtils.SendProcessInfo("Закрываем список объектов.");
                            list.Close();
                            ProcessUtils.SendProcessInfo("Список объектов закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    entity.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingUtils.CloseOpenForms();
            TestingForms.Clear();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка импорта источников данных 
        /// </summary>
        [Description("Проверка импорта источников данных")]
        public static void ImportDocumentVerification()
        {
            // The directory and file checks run before any UI step, as in the layout import.
            // Unlike that routine, this one then needs a random layout so it can reach the object
            // list's Import.
            LogTool.Begin("Верификация процедуры импорта источников данных.", true, -1);

            if (System.IO.Directory.Exists(OutputPath))
            {
                if (System.IO.Directory.GetFiles(OutputPath).Length != 0)
                {
                    var file = System.IO.Directory.GetFiles(OutputPath)[0];

                    ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры импорта источников данных.");

                    var main = new MainFormTest();
                    if (main.Opened)
                    {
                        ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                        main.OpenDocuments();

                        var entity = new EntityListViewTest();

                        if (entity.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");

                            // A false SelectRandomEntity result logs the empty list, and the
                            // chosen file is not imported in that case. The directory is still
                            // deleted below.
                            if (entity.SelectRandomEntity())
                            {
                                ProcessUtils.SendProcessInfo("Открываем список объектов.");
                                entity.ListObjects();

                                var list = new EntityObjectListViewTest();

                                if (list.Opened)
                                {
                                    list.WaitUnFog();

                                    ProcessUtils.SendProcessInfo("Cписок объектов открыт.");

                                    ProcessUtils.SendProcessInfo("Открываем форму импорта.");
                                    list.Import();

                                    // ImportPath is set straight to the first listed file, and
                                    // OkClick starts the import with no wait or dialog handling
                                    // before the object list is closed.
                                    var import = new ImportObjectsViewTest();

                                    if (import.Opened)
                                    {
                                        ProcessUtils.SendProcessInfo($"Указываем файл \"{file}\".");
                                        import.ImportPath = file;

                                        ProcessUtils.SendProcessInfo("Запускаем процедуру импорта");
                                        import.OkClick();
                                    }

                                    ProcessUtils.SendProcessInfo("Закрываем список объектов.");
                                    list.Close();
                                    ProcessUtils.SendProcessInfo("Список объектов закрыт.");
                                }
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                            entity.Close();
                            ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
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

            // The recursive delete runs on every path through this routine, so an export run is
            // needed again before either import routine has files to read.
            if (System.IO.Directory.Exists(OutputPath))
            {
                System.IO.Directory.Delete(OutputPath, true);
            }

            TestingForms.Clear();

            TestingUtils.CloseOpenForms();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка обновления источников данных 
        /// </summary>
        [Description("Проверка обновления источников данных")]
        public static void RefreshDocumentVerification()
        {
            // Refreshing documents needs a selected layout to reach the object list, but no object
            // selection.
            LogTool.Begin("Верификация процедуры обновления источников данных.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры обновления источников данных.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var entity = new EntityListViewTest();

                if (entity.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (entity.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список объектов.");
                        entity.ListObjects();

                        var list = new EntityObjectListViewTest();

                        if (list.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Cписок объектов открыт.");

                            ProcessUtils.SendProcessInfo("Запускаем процедуру обновления.");
                            // WaitUnFog runs before and after Refresh, so the refresh is sent
                            // after the list's first wait returns and Close after the second.
                            list.WaitUnFog();
                            list.Refresh();
                            list.WaitUnFog();

                            ProcessUtils.SendProcessInfo("Закрываем список объектов.");
                            list.Close();
                            ProcessUtils.SendProcessInfo("Cписок объектов закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    entity.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            TestingForms.Clear();

            TestingUtils.CloseOpenForms();

            LogTool.End(string.Empty);
        }

        /// <summary>
        /// Проверка добавления источников данных в навигатор
        /// </summary>
        [Description("Проверка добавления источников данных в навигатор")]
        public static void AddDocumentToNavigatorVerification()
        {
            // Adding to the navigator needs a random layout and then a random object. An empty
            // list at either level logs and skips to closing.
            LogTool.Begin("Верификация процедуры добавления источников данных в навигатор.", true, -1);

            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры добавления источников данных в навигатор.");

            var main = new MainFormTest();
            if (main.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты источников данных\".");
                main.OpenDocuments();

                var entity = new EntityListViewTest();

                if (entity.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" открыт.");
                    if (entity.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список объектов.");
                        entity.ListObjects();

                        var list = new EntityObjectListViewTest();

                        if (list.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Cписок объектов открыт.");
                            list.WaitUnFog();

                            if (list.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Открываем форму добавления в навигатор.");
                                list.AddToNavigator();

                                // ObjectToNavigatorViewTest is constructed after AddToNavigator,
                                // and everything below is done only when it reports Opened.
                                var add = new ObjectToNavigatorViewTest();

                                if (add.Opened)
                                {
                                    ProcessUtils.SendProcessInfo("Форма добавления в навигатор открыта.");
                                    // The navigator is hosted inside the add form. The
                                    // null-conditional access and the type pattern mean that if
                                    // the host container or its nested form is missing, no folder
                                    // node is selected, yet Add and OK are still clicked below.
                                    if (add.FolderNavHostContainer?.NestedForm is FolderNavigatorView navigator)
                                    {
                                        ProcessUtils.SendProcessInfo("Выделяем узел \"Справочники\" в навигаторе.");

                                        // The target folder is found by its caption "Справочники"
                                        // through FindNodeByText and clicked, so it is the current
                                        // node when Add is pressed.
                                        var node = TestingUtils.FindNodeByText(navigator.MainTreeQA, "Справочники");
                                        navigator.MainTreeQA.TreeNodeClick(node, false, CheckState.Unchecked, true);
                                    }

                                    ProcessUtils.SendProcessInfo("Добавляем объект в навигатор.");
                                    // After Add, a dialog, if shown, is answered OK, and only then
                                    // is the form's own OK button clicked.
                                    TestingUtils.Clicking(add.ButtonAdd);

                                    var choose = new ChooseFormTest();
                                    if (choose.Opened)
                                    {
                                        choose.OkClick();
                                    }

                                    // The add form has no explicit Close call. It is finished
                                    // through ButtonOk, and anything left open is handled by the
                                    // final CloseOpenForms call.
                                    TestingUtils.Clicking(add.ButtonOk);
                                }
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список объектов пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список объектов.");
                            list.Close();
                            ProcessUtils.SendProcessInfo("Cписок объектов закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты источников данных\".");
                    entity.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты источников данных\" закрыт.");
                }
            }

            // Here TestingForms.Clear again runs before CloseOpenForms. The order matches the
            // other routines in this last region except the create, print and export routines,
            // which call CloseOpenForms first.
            TestingForms.Clear();

            TestingUtils.CloseOpenForms();

            LogTool.End(string.Empty);
        }
        #endregion Документы редактирования
    }
}
