using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Allabex.Core.Testing.Data.UI.Tools;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.Testing.Tools;
using Allabex.DWH2.DataModel.Data;
using Allabex.DWH2.Testing.WinViews;

namespace Allabex.DWH2.Testing.TestSuite
{
    /// <summary>
    /// Тестовый набор "Верификация макетов справочников".
    /// </summary>
    [Description("Верификация макетов справочников")]
    public static class DictionariesTest
    {
        /// <summary>
        /// Путь до папки, куда выгружать или откуда загружать справочник.
        /// </summary>
        private const string OutputPath = @"D:\Export";

        /// <summary>
        /// Проверка генерации структуры.
        /// </summary>
        [Description("Проверка генерации структуры")]
        public static void GenerateMaketDictionaryVerification()
        {
            // Walks from the template list to a random template and its structure generation form,
            // runs generation, accepts the confirmation if one appears, then closes the form and
            // the list. When SelectRandomEntity gives false, only the "пуст" message is sent, and
            // the list is still closed.
            LogTool.Begin("Верификация процедуры генерации структуры в макетах справочников.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры генерации структуры в макетах справочников.");
            // MainFormTest is the entry point of every test in this class; when its Opened is
            // false, the whole body is skipped and only the three cleanup calls at the end run.
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                // OpenDictionaries is the action that should bring up the template list, and the
                // EntityListViewTest made right after it checks whether that happened before
                // anything is done with the list.
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    // The selection result is the only guard against an empty template list, so
                    // Generate is reached only with a template selected.
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем форму генерации структуры.");
                        // Generate is issued on the list first, and the EntityGenerateViewTest
                        // wrapper is built after it, in the same action-then-wrapper order used
                        // for every window in this file.
                        entityView.Generate();
                        var generateForm = new EntityGenerateViewTest();
                        if (generateForm.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Форма генерации структуры открыта.");
                            ProcessUtils.SendProcessInfo("Запускаем процедуру генерации структуры.");
                            // Starting generation may bring up a ChooseFormTest dialog; if it
                            // opens, Yes is pressed, and if it does not, the test goes straight on
                            // to WaitUnFog.
                            generateForm.Generate();
                            var confirmForm = new ChooseFormTest();
                            if (confirmForm.Opened)
                                confirmForm.YesClick();
                            // The order here is fixed: the confirmation is answered first, then
                            // WaitUnFog runs on the generation form, and only after it returns is
                            // Close issued.
                            generateForm.WaitUnFog();
                            ProcessUtils.SendProcessInfo("Закрываем форму генерации структуры.");
                            generateForm.Close();
                            ProcessUtils.SendProcessInfo("Форма генерации структуры закрыта.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    // This close runs on both branches of the selection check, so the template
                    // list is closed whether or not a template was found.
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            // These calls are outside every Opened check and run on every path, including when
            // MainFormTest did not open; LogTool.End pairs with the LogTool.Begin that opened the
            // method.
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка создания макета справочника.
        /// </summary>
        [Description("Проверка создания макета справочника")]
        public static void CreateMaketDictionaryVerification()
        {
            // Creates a new template through the item view: fills code and name, sets both flags,
            // adds one attribute with a fixed name and a random type, saves and closes. It needs
            // no existing template, so there is no SelectRandomEntity step and no empty-list
            // branch.
            LogTool.Begin("Верификация процедуры создания макета справочника.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры создания макета справочника.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    ProcessUtils.SendProcessInfo("Создаем макет справочника.");
                    // Create is issued on the template list, and the EntityItemViewTest made next
                    // decides whether any of the filling, attribute and save steps run.
                    entityView.Create();
                    var entityItemView = new EntityItemViewTest();
                    if (entityItemView.Opened)
                    {
                        ProcessUtils.SendProcessInfo("Заполняем поле \"Код\" произвольным текстом.");
                        // Write is given a number here; in this file the numeric form is used for
                        // every code and name field filled through Write, and the string form only
                        // for the export folder path.
                        TestingUtils.Write(entityItemView.TextCode, 1000);
                        ProcessUtils.SendProcessInfo("Заполняем поле \"Наименование\" произвольным текстом.");
                        TestingUtils.Write(entityItemView.TextName, 1000);
                        ProcessUtils.SendProcessInfo("Устанавливаем признак версионности.");
                        // Versioning and permission flags both get true;
                        // EditMaketDictionaryVerification sets the same pair on an existing
                        // template.
                        TestingUtils.SetStateCheck(entityItemView.UceVersioned, true);
                        ProcessUtils.SendProcessInfo("Устанавливаем признак назначения прав.");
                        TestingUtils.SetStateCheck(entityItemView.UcePermissioned, true);

                        ProcessUtils.SendProcessInfo("Добавляем атрибут.");
                        // The add-attribute tool is located by the caption string passed to
                        // FindTool2, so renaming that toolbar entry in the client means changing
                        // this string too.
                        TestingUtils.Clicking(TestingUtils.FindTool2(entityItemView.ToolbarTreeControl, "Добавить...|Атрибут"));
                        // The new attribute is looked up by its full tree path, root node text and
                        // new-node text joined by one backslash (\\ in the literal is the escape
                        // for it), and it is clicked before any PropertyAttribute cell is set.
                        UltraTreeNode node = TestingUtils.FindNodeByFullPath(entityItemView.LogicalStructureTree, "Логическая структура\\Новый атрибут", true);
                        TestingUtils.TreeNodeClick(entityItemView.LogicalStructureTree, node, false);
                        ProcessUtils.SendProcessInfo("Заполняем поле \"Наименование\" произвольным текстом.");
                        // Cells of PropertyAttribute are addressed by their visible row captions;
                        // the name is a fixed literal, so repeated runs create attributes with the
                        // same name, and the yes/no cells take the text "Да".
                        TestingUtils.SetCellValue(entityItemView.PropertyAttribute, "Наименование", "АтрибутМакетаСправочника1");
                        ProcessUtils.SendProcessInfo("Устанавливаем свойство \"Обязательный\".");
                        TestingUtils.SetCellValue(entityItemView.PropertyAttribute, "Обязательный", "Да");
                        ProcessUtils.SendProcessInfo("Устанавливаем свойство \"Ключевой\".");
                        TestingUtils.SetCellValue(entityItemView.PropertyAttribute, "Ключевой", "Да");
                        ProcessUtils.SendProcessInfo("Устанавливаем свойство \"Протокол\".");
                        TestingUtils.SetCellValue(entityItemView.PropertyAttribute, "Протокол", "Да");
                        ProcessUtils.SendProcessInfo("Заполняем поле \"Комментарий\" произвольным текстом.");
                        // Only the comment cell gets generated text; GenerateText is called once
                        // here and its result goes straight into the cell.
                        TestingUtils.SetCellValue(entityItemView.PropertyAttribute, "Комментарий", TestingUtils.GenerateText(1000));
                        ProcessUtils.SendProcessInfo("Открываем форму типа атрибута.");
                        // Activating the Тип данных cell is the action expected to open the
                        // attribute type form; no button click is involved in opening it.
                        TestingUtils.ActivateCell(entityItemView.PropertyAttribute, "Тип данных");
                        var attributeTypeView = new AttributeTypeFormTest();
                        if (attributeTypeView.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Форма типа атрибута открыта.");
                            // When FindRandomNode gives null, no type node is clicked, but
                            // ButtonOk is still pressed, so the type form is confirmed either way.
                            UltraTreeNode typeNode = TestingUtils.FindRandomNode(attributeTypeView.TypesTree);
                            if (typeNode != null)
                            {
                                TestingUtils.TreeNodeClick(attributeTypeView.TypesTree, typeNode, false);
                                ProcessUtils.SendProcessInfo("Выбранный тип \"" + typeNode.Text + "\".");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем форму типа атрибута.");
                            TestingUtils.Clicking(attributeTypeView.ButtonOk);
                        }
                        // This message is sent after the Opened check, on both the opened and the
                        // not-opened path.
                        ProcessUtils.SendProcessInfo("Форма типа атрибута закрыта.");
                        
                        ProcessUtils.SendProcessInfo("Сохраняем изменения в форме.");
                        // Save is issued before Entity is read; the name and Id written to the
                        // progress message come from the item view's Entity after saving.
                        entityItemView.Save();
                        Entity entity = entityItemView.Entity;
                        // Long names are shortened only for the message: a name longer than 20
                        // characters keeps its first 19 and gets "...", so a 25-character name
                        // becomes 19 + 3 = 22 characters, while a name of exactly 20 is left
                        // whole.
                        string entityName = entity.Name.Length > 20 ? entity.Name.Remove(19) + "..." : entity.Name;
                        ProcessUtils.SendProcessInfo(string.Format("Макет справочника \"{0}\"(ID={1}) создан", entityName, entity.Id));

                        // After saving, an optional question window may appear; AnyFormTest closes
                        // it with the OkOrNo choice before the item view itself is closed.
                        var questionFormView = new AnyFormTest();
                        if (questionFormView.Opened)
                            questionFormView.Close(AnyFormTest.ChooseButtonsTest.OkOrNo);

                        ProcessUtils.SendProcessInfo("Закрываем документ.");
                        // The item view is closed after the question is dealt with, then the
                        // template list, innermost window first.
                        entityItemView.Close();
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            // Cleanup does not depend on how far the steps got: a run that stopped at the item
            // view reaches these three calls just like a full run.
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка клонирования макета.
        /// </summary>
        [Description("Проверка клонирования макета")]
        public static void CloneMaketDictionaryVerification()
        {
            // Clones a random template: opens the clone form, checks its root nodes, fills code
            // and name with generated text, continues, answers up to two follow-up windows and
            // closes the form. An empty template list skips all of this and leaves only the
            // message.
            LogTool.Begin("Верификация процедуры клонирования макета справочника.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры клонирования макета справочника.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем форму клонирования.");
                        entityView.Clone();
                        var cloneObjectView = new CloneObjectViewTest();
                        if (cloneObjectView.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Форма клонирования открыта.");
                            // Only the collection in CloneObjectTree.Nodes is walked, which for an
                            // UltraTree is the root level; CloneDictionaryVerification and
                            // CloneFormEditVerification instead call TreeNodeAllCheck on the whole
                            // tree.
                            foreach (var headerNode in cloneObjectView.CloneObjectTree.Nodes)
                            {
                                // Each root node gets a click carrying CheckState.Checked and then
                                // a TreeNodeCheck with the same state, in that order;
                                // ExportMaketDictionaryVerification uses the same pair on its
                                // export tree.
                                TestingUtils.TreeNodeClick(cloneObjectView.CloneObjectTree, headerNode, false, CheckState.Checked);
                                TestingUtils.TreeNodeCheck(cloneObjectView.CloneObjectTree, headerNode, CheckState.Checked);
                            }
                            ProcessUtils.SendProcessInfo("Заполняем поле \"Код\" произвольным текстом.");
                            // Code and name on the clone form are cells of PropertiesGrid, so they
                            // are set with SetCellValue and GenerateText instead of Write.
                            TestingUtils.SetCellValue(cloneObjectView.PropertiesGrid, "Код", TestingUtils.GenerateText(1000));
                            ProcessUtils.SendProcessInfo("Заполняем поле \"Наименование\" произвольным текстом.");
                            TestingUtils.SetCellValue(cloneObjectView.PropertiesGrid, "Наименование", TestingUtils.GenerateText(1000));

                            ProcessUtils.SendProcessInfo("Запускаем процедуру клонирования.");
                            // UltraButtonContinue starts cloning; what may follow is a
                            // ChooseFormTest confirmation answered Yes and then an HtmlFormTest
                            // window closed with BtnClose, each handled only if its Opened is
                            // true.
                            TestingUtils.Clicking(cloneObjectView.UltraButtonContinue);

                            var chooseForm = new ChooseFormTest();
                            if (chooseForm.Opened)
                                chooseForm.YesClick();

                            // The HtmlFormTest check comes after the confirmation, so the report
                            // window is only looked for once the Yes has been given or the
                            // confirmation did not appear.
                            var htmlForm = new HtmlFormTest();
                            if (htmlForm.Opened)
                                TestingUtils.Clicking(htmlForm.BtnClose);

                            ProcessUtils.SendProcessInfo("Закрываем форму клонирования.");
                            // The clone form is closed whichever of the two windows appeared,
                            // before the template list is closed.
                            cloneObjectView.Close();
                            ProcessUtils.SendProcessInfo("Форма клонирования закрыта.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            // Same cleanup as in every test here, reached also when the clone form never opened.
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка создания справочника.
        /// </summary>
        [Description("Проверка создания справочника")]
        public static void CreateDictionaryVerification()
        {
            // Creates a dictionary under a random template: from the template list it opens
            // Справочники, creates an entry in the document designer, fills name and code, runs
            // the shared attribute check, saves and closes. Question windows that may follow Save
            // and Close are both handled.
            LogTool.Begin("Верификация процедуры создания справочника.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры создания справочника.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список \"Справочники\".");
                        // Dictionaries is called on the template list while the random template is
                        // selected; the EntityObjectListViewTest made next is the Справочники list
                        // reached from it.
                        entityView.Dictionaries();
                        var dictionaryObjectList = new EntityObjectListViewTest();
                        if (dictionaryObjectList.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" открыт.");
                            // WaitUnFog runs before Create and no row is selected, since creating
                            // a dictionary needs only the open list, not an existing entry.
                            dictionaryObjectList.WaitUnFog();
                            dictionaryObjectList.Create();
                            ProcessUtils.SendProcessInfo("Открываем форму создания справочника.");
                            var documentView = new DocumentDesignerViewTest();
                            if (documentView.Opened)
                            {
                                ProcessUtils.SendProcessInfo("Форма создания справочника открыта.");
                                ProcessUtils.SendProcessInfo("Заполняем поле \"Наименование\" произвольным текстом.");
                                // Name is filled before code here, the reverse of the order used
                                // in the template tests.
                                TestingUtils.Write(documentView.TextName, 3000);
                                ProcessUtils.SendProcessInfo("Заполняем поле \"Код\" произвольным текстом.");
                                TestingUtils.Write(documentView.TextCode, 3000);

                                // AttributesVerification receives the same designer wrapper and
                                // runs between filling the header fields and saving, so whatever
                                // it sets is part of the save that follows.
                                DocumentTestingUtils.AttributesVerification(documentView);

                                ProcessUtils.SendProcessInfo("Сохраняем справочник.");
                                documentView.Save();
                                // Two separate AnyFormTest checks are made, one after Save and one
                                // after Close, both closed with NoOrOkOrCancel; the variable is
                                // reused, but a new wrapper is built for each check.
                                var questionForm = new AnyFormTest();
                                if (questionForm.Opened)
                                    questionForm.Close(AnyFormTest.ChooseButtonsTest.NoOrOkOrCancel);
                                ProcessUtils.SendProcessInfo("Закрываем форму справочника.");
                                documentView.Close();
                                questionForm = new AnyFormTest();
                                if (questionForm.Opened)
                                    questionForm.Close(AnyFormTest.ChooseButtonsTest.NoOrOkOrCancel);
                                ProcessUtils.SendProcessInfo("Форма справочника закрыта.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список \"Справочники\".");
                            // The Справочники list is closed whether or not the designer opened,
                            // before the template list is closed.
                            dictionaryObjectList.Close();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка клонирования справочника.
        /// </summary>
        [Description("Проверка клонирования справочника")]
        public static void CloneDictionaryVerification()
        {
            // Clones a random dictionary: it needs a non-empty template list and a non-empty
            // Справочники list, then fills the clone form and continues. Each empty list sends its
            // own "пуст" message, and the lists that were opened are still closed.
            LogTool.Begin("Верификация процедуры клонирования справочника.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры клонирования справочника.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список \"Справочники\".");
                        // The Справочники list opened here belongs to the template picked by
                        // SelectRandomEntity just before.
                        entityView.Dictionaries();
                        var dictionaryObjectList = new EntityObjectListViewTest();
                        if (dictionaryObjectList.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" открыт.");
                            // Unlike CreateDictionaryVerification, this test needs an existing
                            // dictionary, so SelectRandomObject guards the clone step.
                            if (dictionaryObjectList.SelectRandomObject())
                            {
                                // Here WaitUnFog comes after the random pick and before Clone,
                                // whereas EditDictionaryVerification waits before picking.
                                dictionaryObjectList.WaitUnFog();
                                ProcessUtils.SendProcessInfo("Открываем форму клонирования справочников.");
                                dictionaryObjectList.Clone();
                                var cloneViewElement = new CloneObjectViewTest();
                                if (cloneViewElement.Opened)
                                {
                                    ProcessUtils.SendProcessInfo("Форма клонирования справочника открыта.");
                                    ProcessUtils.SendProcessInfo("Выделяем все узлы дерева.");
                                    // All nodes of the clone tree are checked in one call, not
                                    // only the root level as in CloneMaketDictionaryVerification.
                                    TestingUtils.TreeNodeAllCheck(cloneViewElement.CloneObjectTree);
                                    ProcessUtils.SendProcessInfo("Заполняем поле \"Код\" произвольным текстом.");
                                    TestingUtils.SetCellValue(cloneViewElement.PropertiesGrid, "Код", TestingUtils.GenerateText(1000));
                                    ProcessUtils.SendProcessInfo("Заполняем поле \"Наименование\" произвольным текстом.");
                                    TestingUtils.SetCellValue(cloneViewElement.PropertiesGrid, "Наименование", TestingUtils.GenerateText(1000));
                                    ProcessUtils.SendProcessInfo("Запускаем процедуру клонирования.");
                                    // After continuing, the same two optional windows as in the
                                    // template clone are handled in the same order: ChooseFormTest
                                    // with Yes, then HtmlFormTest with BtnClose.
                                    TestingUtils.Clicking(cloneViewElement.UltraButtonContinue);

                                    var chooseForm = new ChooseFormTest();
                                    if (chooseForm.Opened)
                                        chooseForm.YesClick();

                                    var htmlForm = new HtmlFormTest();
                                    if (htmlForm.Opened)
                                        TestingUtils.Clicking(htmlForm.BtnClose);

                                    ProcessUtils.SendProcessInfo("Закрываем форму клонирования справочника.");
                                    // The clone form is closed before the Справочники list,
                                    // keeping the innermost-first order.
                                    cloneViewElement.Close();
                                    ProcessUtils.SendProcessInfo("Форма клонирования справочника закрыта.");
                                }
                            }
                            else
                            {
                                // This message is sent only when SelectRandomObject gives false;
                                // the list is then closed without any clone step.
                                ProcessUtils.SendProcessInfo("Список \"Справочники\" пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список \"Справочники\".");
                            dictionaryObjectList.Close();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка редактирования справочника.
        /// </summary>
        [Description("Проверка редактирования справочника")]
        public static void EditDictionaryVerification()
        {
            // Edits a random dictionary: opens it in the document designer, overwrites name and
            // code, saves, waits and closes, then answers a possible question window with
            // NoOrOkOrCancel.
            LogTool.Begin("Верификация процедуры редактирования справочника.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры редактирования справочника.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список \"Справочники\".");
                        entityView.Dictionaries();
                        var dictionaryObjectList = new EntityObjectListViewTest();
                        if (dictionaryObjectList.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" открыт.");
                            // WaitUnFog comes before the random pick here, so SelectRandomObject
                            // is called only after that wait returns.
                            dictionaryObjectList.WaitUnFog();
                            if (dictionaryObjectList.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Открываем справочник для редактирования.");
                                // Edit acts on the row picked by SelectRandomObject, which is why
                                // it sits inside that branch.
                                dictionaryObjectList.Edit();
                                var documentView = new DocumentDesignerViewTest();
                                if (documentView.Opened)
                                {
                                    ProcessUtils.SendProcessInfo("Заполянем поле \"Наименование\" произвольным текстом.");
                                    // Name and code are overwritten with Write, in the same
                                    // name-then-code order as CreateDictionaryVerification.
                                    TestingUtils.Write(documentView.TextName, 3000);
                                    ProcessUtils.SendProcessInfo("Заполянем поле \"Код\" произвольным текстом.");
                                    TestingUtils.Write(documentView.TextCode, 3000);
                                    ProcessUtils.SendProcessInfo("Сохраняем документ.");
                                    // Save is followed by WaitUnFog before Close;
                                    // CreateDictionaryVerification instead checks for a question
                                    // window between the two.
                                    documentView.Save();
                                    documentView.WaitUnFog();
                                    ProcessUtils.SendProcessInfo("Закрываем форму документа.");
                                    documentView.Close();
                                    // Only one question check is made, after Close.
                                    var questionForm = new AnyFormTest();
                                    if (questionForm.Opened)
                                        questionForm.Close(AnyFormTest.ChooseButtonsTest.NoOrOkOrCancel);
                                    ProcessUtils.SendProcessInfo("Форма документа закрыта.");
                                }
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список \"Справочники\" пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список \"Справочники\".");
                            dictionaryObjectList.Close();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            // Cleanup runs also when the edited document never opened.
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка удаления справочника.
        /// </summary>
        [Description("Проверка удаления справочника")]
        public static void DeleteDictionaryVerification()
        {
            // Deletes a random dictionary, answers the confirmation with Yes and closes any
            // HtmlFormTest window that follows. Nothing is created first, so each run removes an
            // existing entry from the template that was picked.
            LogTool.Begin("Верификация процедуры удаления справочника.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры удаления справочника.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список \"Справочники\".");
                        entityView.Dictionaries();
                        var dictionaryObjectList = new EntityObjectListViewTest();
                        if (dictionaryObjectList.Opened)
                        {
                            // WaitUnFog runs before the random pick, as in the other tests that
                            // select a dictionary row.
                            dictionaryObjectList.WaitUnFog();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" открыт.");
                            if (dictionaryObjectList.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Удаляем выбранный справочник.");
                                // Delete is followed by the optional confirmation, answered Yes,
                                // and then the optional HtmlFormTest, closed with BtnClose, in
                                // that order.
                                dictionaryObjectList.Delete();

                                var confirmView = new ChooseFormTest();
                                if (confirmView.Opened)
                                    confirmView.YesClick();

                                var htmlForm = new HtmlFormTest();
                                if (htmlForm.Opened)
                                    TestingUtils.Clicking(htmlForm.BtnClose);
                            }
                            else
                            {
                                // With no dictionary to pick, nothing is deleted and the list is
                                // simply closed.
                                ProcessUtils.SendProcessInfo("Список \"Справочники\" пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список \"Справочники\".");
                            dictionaryObjectList.Close();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            // Cleanup is reached on every branch of the three nested checks.
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка создания формы редактирования.
        /// </summary>
        [Description("Проверка создания формы редактирования")]
        public static void CreateFormEditVerification()
        {
            // Creates an edit form for a random dictionary: from Справочники it opens the forms
            // list, creates a form in FormDesignerViewTest and closes it straight away, answering
            // No if a ChooseFormTest appears.
            LogTool.Begin("Верификация процедуры создания формы редактирования.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры создания формы редактирования.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {

                        ProcessUtils.SendProcessInfo("Открываем список \"Справочники\".");
                        entityView.Dictionaries();
                        var dictionaryObjectList = new EntityObjectListViewTest();
                        if (dictionaryObjectList.Opened)
                        {
                            dictionaryObjectList.WaitUnFog();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" открыт.");
                            // A dictionary row is picked before ListForms, so an empty Справочники
                            // list stops the test here with the "пуст" message.
                            if (dictionaryObjectList.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Открываем список форм редактирования.");
                                // ListForms opens the forms list of the selected row;
                                // DesignerListViewTest built next gates everything below it.
                                dictionaryObjectList.ListForms();
                                var dictionaryFormView = new DesignerListViewTest();
                                if (dictionaryFormView.Opened)
                                {
                                    ProcessUtils.SendProcessInfo("Список форм редактирования открыт.");
                                    ProcessUtils.SendProcessInfo("Создаем форму редактирования.");
                                    // Create is called without SelectRandomForm, since creating a
                                    // form does not need an existing one.
                                    dictionaryFormView.Create();
                                    var formEditView = new FormDesignerViewTest();
                                    if (formEditView.Opened)
                                    {
                                        ProcessUtils.SendProcessInfo("Закрываем форму редактирования.");
                                        // The designer is closed without any edits, and a
                                        // ChooseFormTest that follows gets NoClick before the
                                        // forms list is closed.
                                        formEditView.Close();
                                        var needSaveView = new ChooseFormTest();
                                        if (needSaveView.Opened)
                                            needSaveView.NoClick();
                                        ProcessUtils.SendProcessInfo("Форма редактирования закрыта.");
                                    }
                                    ProcessUtils.SendProcessInfo("Закрываем список форм редактирования.");
                                    // The forms list is closed before the Справочники list and the
                                    // template list, innermost first.
                                    dictionaryFormView.Close();
                                    ProcessUtils.SendProcessInfo("Список форм редактирования закрыт.");
                                }
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список \"Справочники\" пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список \"Справочники\".");
                            dictionaryObjectList.Close();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            // Cleanup runs whether or not the designer opened.
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка редактирования формы редактирования.
        /// </summary>
        [Description("Проверка редактирования формы редактирования")]
        public static void EditFormEditVerification()
        {
            // Opens a random existing edit form in the designer and closes it without changes,
            // answering No if asked. No dictionary row is picked before ListForms, and only the
            // forms list has an empty-list branch.
            LogTool.Begin("Верификация процедуры редактирования формы редактирования.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры редактирования формы редактирования.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список \"Справочники\".");
                        entityView.Dictionaries();
                        var dictionaryObjectList = new EntityObjectListViewTest();
                        if (dictionaryObjectList.Opened)
                        {
                            dictionaryObjectList.WaitUnFog();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" открыт.");
                            ProcessUtils.SendProcessInfo("Открываем список форм редактирования.");
                            // ListForms is called right after WaitUnFog with no SelectRandomObject
                            // step, so this test does not branch on an empty Справочники list the
                            // way DeleteFormEditVerification does.
                            dictionaryObjectList.ListForms();
                            var dictionaryFormView = new DesignerListViewTest();
                            if (dictionaryFormView.Opened)
                            {
                                ProcessUtils.SendProcessInfo("Список форм редактирования открыт.");
                                // SelectRandomForm guards Edit; on an empty forms list only the
                                // message is sent and the forms list is closed.
                                if (dictionaryFormView.SelectRandomForm())
                                {
                                    ProcessUtils.SendProcessInfo("Открываем выбранную форму для редактирования.");
                                    dictionaryFormView.Edit();
                                    var formEditView = new FormDesignerViewTest();
                                    if (formEditView.Opened)
                                    {
                                        ProcessUtils.SendProcessInfo("Закрываем форму редактирования.");
                                        // The designer is closed without edits, and a
                                        // ChooseFormTest that follows gets NoClick, the same
                                        // handling as in CreateFormEditVerification.
                                        formEditView.Close();
                                        var needSaveView = new ChooseFormTest();
                                        if (needSaveView.Opened)
                                            needSaveView.NoClick();
                                        ProcessUtils.SendProcessInfo("Форма редактирования закрыта.");
                                    }
                                }
                                else
                                {
                                    ProcessUtils.SendProcessInfo("Список форм редактирования пуст.");
                                }
                                ProcessUtils.SendProcessInfo("Закрываем список форм редактирования.");
                                // The forms list is closed on both branches of the form pick.
                                dictionaryFormView.Close();
                                ProcessUtils.SendProcessInfo("Список форм редактирования закрыт.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список \"Справочники\".");
                            dictionaryObjectList.Close();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка удаления формы редактирования.
        /// </summary>
        [Description("Проверка удаления формы редактирования")]
        public static void DeleteFormEditVerification()
        {
            // Deletes a random edit form of a random dictionary. Three random picks come in a row,
            // template, dictionary and form, each with its own empty-list message; then come
            // Delete, Yes on the confirmation, a wait, and BtnClose on a report window if one
            // opens.
            LogTool.Begin("Верификация процедуры удаления формы редактирования.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры удаления формы редактирования.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список \"Справочники\".");
                        entityView.Dictionaries();
                        var dictionaryObjectList = new EntityObjectListViewTest();
                        if (dictionaryObjectList.Opened)
                        {
                            dictionaryObjectList.WaitUnFog();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" открыт.");
                            // The dictionary pick happens before ListForms here, so the forms list
                            // is opened for the selected row.
                            if (dictionaryObjectList.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Открываем список форм редактирования.");
                                dictionaryObjectList.ListForms();
                                var dictionaryFormView = new DesignerListViewTest();
                                if (dictionaryFormView.Opened)
                                {
                                    ProcessUtils.SendProcessInfo("Список форм редактирования открыт.");
                                    if (dictionaryFormView.SelectRandomForm())
                                    {
                                        ProcessUtils.SendProcessInfo("Удаляем выбранную форму.");
                                        // Delete acts on the form picked by SelectRandomForm and
                                        // is reached only inside that branch.
                                        dictionaryFormView.Delete();
                                        var confirmView = new ChooseFormTest();
                                        if (confirmView.Opened)
                                            confirmView.YesClick();
                                        // WaitUnFog on the forms list sits between the
                                        // confirmation and the HtmlFormTest check, so the report
                                        // window is looked for only after that wait returns.
                                        dictionaryFormView.WaitUnFog();
                                        var htmlForm = new HtmlFormTest();
                                        if (htmlForm.Opened)
                                            TestingUtils.Clicking(htmlForm.BtnClose);
                                    }
                                    else
                                    {
                                        ProcessUtils.SendProcessInfo("Список форм редактирования пуст.");
                                    }
                                    ProcessUtils.SendProcessInfo("Закрываем список форм редактирования.");
                                    // The forms list is closed whether or not a form was deleted.
                                    dictionaryFormView.Close();
                                    ProcessUtils.SendProcessInfo("Список форм редактирования закрыт.");
                                }
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список \"Справочники\" пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список \"Справочники\".");
                            dictionaryObjectList.Close();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            // Same cleanup as the other tests, reached from any of the three empty-list branches
            // too.
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка клонирования формы редактирования.
        /// </summary>
        [Description("Проверка клонирования формы редактирования")]
        public static void CloneFormEditVerification()
        {
            // Clones a random edit form: like EditFormEditVerification, it opens the forms list
            // without picking a dictionary row, then picks a form, fills the clone form and
            // continues.
            LogTool.Begin("Верификация процедуры клонирования формы редактирования.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры клонирования формы редактирования.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список \"Справочники\".");
                        entityView.Dictionaries();
                        var dictionaryObjectList = new EntityObjectListViewTest();
                        if (dictionaryObjectList.Opened)
                        {
                            dictionaryObjectList.WaitUnFog();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" открыт.");
                            ProcessUtils.SendProcessInfo("Открываем список форм редактирования.");
                            // No SelectRandomObject precedes ListForms here, so an empty
                            // Справочники list has no message of its own in this test.
                            dictionaryObjectList.ListForms();
                            var dictionaryFormView = new DesignerListViewTest();
                            if (dictionaryFormView.Opened)
                            {
                                ProcessUtils.SendProcessInfo("Список форм редактирования открыт.");
                                if (dictionaryFormView.SelectRandomForm())
                                {
                                    ProcessUtils.SendProcessInfo("Открываем форму клонирования.");
                                    // Clone acts on the form chosen by SelectRandomForm; the
                                    // CloneObjectViewTest made after it gates the filling steps.
                                    dictionaryFormView.Clone();
                                    var cloneObjectView = new CloneObjectViewTest();
                                    if (cloneObjectView.Opened)
                                    {
                                        ProcessUtils.SendProcessInfo("Форма клонирования открыта.");
                                        // The whole clone tree is checked with TreeNodeAllCheck
                                        // before the grid cells are filled.
                                        TestingUtils.TreeNodeAllCheck(cloneObjectView.CloneObjectTree);
                                        ProcessUtils.SendProcessInfo("Заполняем поле \"Код\" произвольным текстом.");
                                        TestingUtils.SetCellValue(cloneObjectView.PropertiesGrid, "Код", TestingUtils.GenerateText(1000));
                                        ProcessUtils.SendProcessInfo("Заполняем поле \"Наименование\" произвольным текстом.");
                                        TestingUtils.SetCellValue(cloneObjectView.PropertiesGrid, "Наименование",  TestingUtils.GenerateText(1000));
                                        ProcessUtils.SendProcessInfo("Запускаем процедуру клонирования.");
                                        // The windows after continuing are the same pair as in the
                                        // other clone tests: Yes on ChooseFormTest, then BtnClose
                                        // on HtmlFormTest.
                                        TestingUtils.Clicking(cloneObjectView.UltraButtonContinue);
                                        var chooseForm = new ChooseFormTest();
                                        if (chooseForm.Opened)
                                            chooseForm.YesClick();
                                        var htmlForm = new HtmlFormTest();
                                        if (htmlForm.Opened)
                                            TestingUtils.Clicking(htmlForm.BtnClose);
                                        ProcessUtils.SendProcessInfo("Закрываем форму клонирования.");
                                        // The clone form is closed before the forms list, then the
                                        // Справочники list and the template list follow.
                                        cloneObjectView.Close();
                                        ProcessUtils.SendProcessInfo("Форма клонирования закрыта.");
                                    }
                                }
                                else
                                {
                                    ProcessUtils.SendProcessInfo("Список форм редактирования пуст.");
                                }
                                ProcessUtils.SendProcessInfo("Закрываем список форм редактирования.");
                                dictionaryFormView.Close();
                                ProcessUtils.SendProcessInfo("Список форм редактирования закрыт.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список \"Справочники\".");
                            dictionaryObjectList.Close();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка установки формы редактирования по умолчанию.
        /// </summary>
        [Description("Проверка установки формы редактирования по умолчанию")]
        public static void DefaultFormEditVerification()
        {
            // Marks a random edit form as the default: after the three random picks, it calls
            // Default on the forms list and closes the list. No window is checked for after
            // Default.
            LogTool.Begin("Верификация процедуры установки формы редактирования по умолчанию.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры установки формы редактирования по умолчанию.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список \"Справочники\".");
                        entityView.Dictionaries();
                        var dictionaryObjectList = new EntityObjectListViewTest();
                        if (dictionaryObjectList.Opened)
                        {
                            dictionaryObjectList.WaitUnFog();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" открыт.");
                            if (dictionaryObjectList.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Открываем список форм редактирования.");
                                dictionaryObjectList.ListForms();
                                var dictionaryFormView = new DesignerListViewTest();
                                if (dictionaryFormView.Opened)
                                {
                                    ProcessUtils.SendProcessInfo("Список форм редактирования открыт.");
                                    // SelectRandomForm decides which form Default is applied to,
                                    // so on an empty forms list Default is never called.
                                    if (dictionaryFormView.SelectRandomForm())
                                    {
                                        ProcessUtils.SendProcessInfo("Устанавливаем выбранную форму формой по умолчанию.");
                                        // Default is followed directly by closing the forms list,
                                        // without a wait or a dialog check.
                                        dictionaryFormView.Default();
                                    }
                                    else
                                    {
                                        ProcessUtils.SendProcessInfo("Список форм редактирования пуст.");
                                    }
                                    ProcessUtils.SendProcessInfo("Закрываем список форм редактирования.");
                                    dictionaryFormView.Close();
                                    ProcessUtils.SendProcessInfo("Список форм редактирования закрыт.");
                                }
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список \"Справочники\" пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список \"Справочники\".");
                            dictionaryObjectList.Close();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            // Cleanup runs on every branch, as in the other tests.
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка обновления формы редактирования.
        /// </summary>
        [Description("Проверка обновления формы редактирования")]
        public static void RefreshFormEditVerification()
        {
            // Refreshes the forms list of a random dictionary, waiting before and after the
            // refresh. No form needs to be picked, so an empty forms list does not stop it.
            LogTool.Begin("Верификация процедуры обновления формы редактирования.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры обновления формы редактирования.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список \"Справочники\".");
                        entityView.Dictionaries();
                        var dictionaryObjectList = new EntityObjectListViewTest();
                        if (dictionaryObjectList.Opened)
                        {
                            dictionaryObjectList.WaitUnFog();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" открыт.");
                            // A dictionary row is still required here, since ListForms is reached
                            // only inside the SelectRandomObject branch.
                            if (dictionaryObjectList.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Открываем список форм редактирования.");
                                dictionaryObjectList.ListForms();
                                var dictionaryFormView = new DesignerListViewTest();
                                if (dictionaryFormView.Opened)
                                {
                                    dictionaryFormView.WaitUnFog();
                                    ProcessUtils.SendProcessInfo("Список форм редактирования открыт.");
                                    ProcessUtils.SendProcessInfo("Запускаем процедуру обновления.");
                                    // WaitUnFog is called on both sides of Refresh, and Close
                                    // comes only after the second wait returns.
                                    dictionaryFormView.Refresh();
                                    dictionaryFormView.WaitUnFog();
                                    ProcessUtils.SendProcessInfo("Закрываем список форм редактирования.");
                                    dictionaryFormView.Close();
                                    ProcessUtils.SendProcessInfo("Список форм редактирования закрыт.");
                                }
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список \"Справочники\" пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список \"Справочники\".");
                            dictionaryObjectList.Close();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            // Cleanup follows after the three lists have been closed, or after any of them failed
            // to open.
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка доступа формы редактирования.
        /// </summary>
        [Description("Проверка доступа формы редактирования")]
        public static void AccessFormEditVerification()
        {
            // Opens the rights settings for a random edit form and closes them again; nothing
            // inside EntityAccessViewTest is changed.
            LogTool.Begin("Верификация процедуры доступа формы редактирования по умолчанию.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры доступа формы редактирования по умолчанию.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список \"Справочники\".");
                        entityView.Dictionaries();
                        var dictionaryObjectList = new EntityObjectListViewTest();
                        if (dictionaryObjectList.Opened)
                        {
                            dictionaryObjectList.WaitUnFog();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" открыт.");
                            if (dictionaryObjectList.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Открываем список форм редактирования.");
                                dictionaryObjectList.ListForms();
                                var dictionaryFormView = new DesignerListViewTest();
                                if (dictionaryFormView.Opened)
                                {
                                    // The forms list is waited on before the form pick, the same
                                    // as in RefreshFormEditVerification.
                                    dictionaryFormView.WaitUnFog();
                                    ProcessUtils.SendProcessInfo("Список форм редактирования открыт.");
                                    if (dictionaryFormView.SelectRandomForm())
                                    {
                                        ProcessUtils.SendProcessInfo("Открываем форму настройки прав.");
                                        // Access acts on the form picked by SelectRandomForm, and
                                        // the EntityAccessViewTest wrapper made after it gates the
                                        // close step.
                                        dictionaryFormView.Access();
                                        var accessFormView = new EntityAccessViewTest();
                                        if (accessFormView.Opened)
                                        {
                                            ProcessUtils.SendProcessInfo("Форма настройки прав открыта.");
                                            ProcessUtils.SendProcessInfo("Закрываем форму настройки прав.");
                                            // The rights form is closed straight after opening,
                                            // before the forms list.
                                            accessFormView.Close();
                                            ProcessUtils.SendProcessInfo("Форма настройки прав закрыта.");
                                        }
                                    }
                                    else
                                    {
                                        ProcessUtils.SendProcessInfo("Список форм редактирования пуст.");
                                    }
                                    ProcessUtils.SendProcessInfo("Закрываем список форм редактирования.");
                                    dictionaryFormView.Close();
                                    ProcessUtils.SendProcessInfo("Список форм редактирования закрыт.");
                                }
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список \"Справочники\" пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список \"Справочники\".");
                            dictionaryObjectList.Close();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            // Cleanup runs whether or not the rights form appeared.
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка создания элемента справочника.
        /// </summary>
        [Description("Проверка создания элемента справочника")]
        public static void CreateDictionaryElementVerification()
        {
            // Opens the element list of a random dictionary, starts creating an element, picks the
            // first entry in the chooser if one appears, and closes the element form unsaved by
            // answering No to its question.
            LogTool.Begin("Верификация процедуры создания элемента справочника.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры создания элемента справочника.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список \"Справочники\".");
                        entityView.Dictionaries();
                        var dictionaryObjectList = new EntityObjectListViewTest();
                        if (dictionaryObjectList.Opened)
                        {
                            dictionaryObjectList.WaitUnFog();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" открыт.");
                            if (dictionaryObjectList.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Открываем список элементов справочника.");
                                // ListDictionaries opens the element list of the selected
                                // dictionary row, and ElementListViewTest built next gates the
                                // create step.
                                dictionaryObjectList.ListDictionaries();
                                var dictionaryElementView = new ElementListViewTest();
                                if (dictionaryElementView.Opened)
                                {
                                    dictionaryElementView.WaitUnFog();
                                    ProcessUtils.SendProcessInfo("Список элементов справочника открыт.");
                                    ProcessUtils.SendProcessInfo("Открываем форму создания справочника.");
                                    // Create may lead through a ChooseItemListViewTest chooser or
                                    // straight to the element form; the element form check runs in
                                    // both cases, because it is outside the chooser's if.
                                    dictionaryElementView.Create();
                                    var chooseItemView = new ChooseItemListViewTest();
                                    if (chooseItemView.Opened)
                                    {
                                        ProcessUtils.SendProcessInfo("Выбираем форму редактирования по умолчанию.");
                                        // DoubleClickFirstDocument opens the first row of the
                                        // chooser grid; the progress message calls that row the
                                        // default edit form.
                                        TestingUtils.DoubleClickFirstDocument(chooseItemView.DwhGrid);
                                    }
                                    var elementView = new ElementItemViewTest();
                                    if (elementView.Opened)
                                    {
                                        ProcessUtils.SendProcessInfo("Форма создания справочника открыта.");
                                        ProcessUtils.SendProcessInfo("Закрываем форму создания справочника.");
                                        // The new element is closed without being filled, and
                                        // NoClick answers the ChooseFormTest that may follow,
                                        // before the element list is closed.
                                        elementView.Close();
                                        var questionForm = new ChooseFormTest();
                                        if (questionForm.Opened)
                                            questionForm.NoClick();
                                    }
                                    ProcessUtils.SendProcessInfo("Закрываем список элементов справочника.");
                                    // The element list is closed whether or not the element form
                                    // opened, then the Справочники list and the template list.
                                    dictionaryElementView.Close();
                                    ProcessUtils.SendProcessInfo("Список элементов справочника закрыт.");
                                }
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список \"Справочники\" пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список \"Справочники\".");
                            dictionaryObjectList.Close();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка печати справочника.
        /// </summary>
        [Description("Проверка печати справочника")]
        public static void PrintDictionaryVerification()
        {
            // Prints a random dictionary and dismisses the report window; apart from the lists,
            // nothing is opened or closed.
            LogTool.Begin("Верификация процедуры печати справочника.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры печати справочника.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список \"Справочники\".");
                        entityView.Dictionaries();
                        var dictionaryObjectList = new EntityObjectListViewTest();
                        if (dictionaryObjectList.Opened)
                        {
                            dictionaryObjectList.WaitUnFog();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" открыт.");
                            if (dictionaryObjectList.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Запускаем процедуру печати.");
                                // Print acts on the row picked by SelectRandomObject, so an empty
                                // Справочники list gives only the message.
                                dictionaryObjectList.Print();
                                var reportView = new HtmlFormTest();
                                if (reportView.Opened)
                                    TestingUtils.Clicking(reportView.BtnIgnore);
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список \"Справочники\" пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список \"Справочники\".");
                            dictionaryObjectList.Close();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            // Cleanup runs whether or not the report window appeared.
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка экспорта справочника.
        /// </summary>
        [Description("Проверка экспорта справочника")]
        public static void ExportDictionaryVerification()
        {
            // Exports dictionaries of a random template to OutputPath: it opens the export form
            // from the Справочники list without picking a dictionary, checks every node, fills
            // code and name, sets the target folder and continues.
            LogTool.Begin("Верификация процедуры экспорта справочника.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры экспорта справочника.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список \"Справочники\".");
                        entityView.Dictionaries();
                        var dictionaryObjectList = new EntityObjectListViewTest();
                        if (dictionaryObjectList.Opened)
                        {
                            dictionaryObjectList.WaitUnFog();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" открыт.");
                            ProcessUtils.SendProcessInfo("Открываем форму экспорта.");
                            // Export is called on the list with no row picked, so an empty
                            // Справочники list does not stop it.
                            dictionaryObjectList.Export();
                            var exportForm = new ExportObjectsViewTest();
                            if (exportForm.Opened)
                            {
                                // Every node of the export tree is checked in one call before the
                                // property cells are set.
                                TestingUtils.TreeNodeAllCheck(exportForm.ExportObjectsTree);
                                ProcessUtils.SendProcessInfo("Заполняем поле \"Код\" произвольным текстом.");
                                // Code and name are cells of PropertiesGrid on the export form,
                                // filled with generated text as in the clone tests.
                                TestingUtils.SetCellValue(exportForm.PropertiesGrid, "Код", TestingUtils.GenerateText(1000));
                                ProcessUtils.SendProcessInfo("Заполняем поле \"Наименование\" произвольным текстом.");
                                TestingUtils.SetCellValue(exportForm.PropertiesGrid, "Наименование", TestingUtils.GenerateText(1000));
                                // The import tests read OutputPath, so the dictionary import
                                // takes what is written here.
                                ProcessUtils.SendProcessInfo("Указываем путь \"" + OutputPath + "\" для выгрузки.");
                                TestingUtils.Write(exportForm.TextBoxForPath, OutputPath);
                                ProcessUtils.SendProcessInfo("Запускаем процедуру экспорта.");
                                TestingUtils.Clicking(exportForm.UltraButtonContinue);
                                // Up to two ChooseFormTest windows are handled in sequence, the
                                // first answered Yes and the second Ok, each with its own wrapper
                                // and its own Opened check, so a run where either is missing still
                                // reaches Close.
                                var confirmDialog = new ChooseFormTest();
                                if (confirmDialog.Opened)
                                    confirmDialog.YesClick();
                                confirmDialog = new ChooseFormTest();
                                if (confirmDialog.Opened)
                                    confirmDialog.OkClick();
                                ProcessUtils.SendProcessInfo("Закрываем форму экпорта.");
                                // The export form is closed after both windows, then the
                                // Справочники list and the template list.
                                exportForm.Close();
                                ProcessUtils.SendProcessInfo("Форма экпорта закрыта.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список \"Справочники\".");
                            dictionaryObjectList.Close();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            // This cleanup does not touch OutputPath; only the import tests delete that folder.
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка импорта справочника.
        /// </summary>
        [Description("Проверка импорта справочника")]
        public static void ImportDictionaryVerification()
        {
            // Import depends on an earlier export having left at least one file in OutputPath.
            // ExportDictionaryVerification and ExportMaketDictionaryVerification write there. With
            // no folder or an empty folder, only a message is sent.
            LogTool.Begin("Верификация процедуры импорта справочника.");
            // Exists is checked first, so GetFiles, which throws DirectoryNotFoundException for a
            // missing folder, is reached only when the folder is there; GetFiles with no pattern
            // lists top-level files only, so exports written into subfolders are not counted.
            if (Directory.Exists(OutputPath) && Directory.GetFiles(OutputPath).Length > 0)
            {
                // The first name GetFiles returns is taken, and .NET does not promise any order;
                // after both export tests have written a file, either one could be the one
                // imported here.
                string exportPath = Directory.GetFiles(OutputPath)[0];
                ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры импорта справочника.");
                var mainForm = new MainFormTest();
                if (mainForm.Opened)
                {
                    ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                    mainForm.OpenDictionaries();
                    var entityView = new EntityListViewTest();
                    if (entityView.Opened)
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                        // A random template is picked before Import, and Import is then called on
                        // the Справочники list without picking a row.
                        if (entityView.SelectRandomEntity())
                        {
                            ProcessUtils.SendProcessInfo("Открываем список \"Справочники\".");
                            entityView.Dictionaries();
                            var dictionaryObjectList = new EntityObjectListViewTest();
                            if (dictionaryObjectList.Opened)
                            {
                                ProcessUtils.SendProcessInfo("Список \"Справочники\" открыт.");
                                dictionaryObjectList.WaitUnFog();
                                ProcessUtils.SendProcessInfo("Открываем форму импорта.");
                                dictionaryObjectList.Import();
                                var importForm = new ImportObjectsViewTest();
                                if (importForm.Opened)
                                {
                                    ProcessUtils.SendProcessInfo("Форма импорта открыта.");
                                    ProcessUtils.SendProcessInfo("Указываем файл \"" + exportPath + "\".");
                                    // The file path is assigned to ImportPath directly instead of
                                    // being typed, and OkClick starts the import; the import form
                                    // itself has no Close call here.
                                    importForm.ImportPath = exportPath;
                                    ProcessUtils.SendProcessInfo("Запускаем процедуру импорта");
                                    importForm.OkClick();
                                }
                                ProcessUtils.SendProcessInfo("Закрываем список \"Справочники\".");
                                dictionaryObjectList.Close();
                                ProcessUtils.SendProcessInfo("Список \"Справочники\" закрыт.");
                            }
                        }
                        else
                        {
                            ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                        }
                        ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                        entityView.Close();
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                    }
                }
            }
            else
            {
                // With no folder or no files, nothing is opened at all, and the method goes
                // straight to the folder removal and cleanup.
                ProcessUtils.SendProcessInfo("Отсутствуют файлы для импорта.");
            }
            // The folder and everything in it are deleted whether or not the import ran, so
            // ImportMaketDictionaryVerification run after this finds nothing until an export
            // writes the folder again; Exists guards the call because Directory.Delete throws on a
            // missing folder.
            if (Directory.Exists(OutputPath))
                Directory.Delete(OutputPath, true);
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка обновления справочника.
        /// </summary>
        [Description("Проверка обновления справочника")]
        public static void RefreshDictionaryVerification()
        {
            // Refreshes the Справочники list of a random template, waiting before and after; no
            // dictionary is picked, so an empty Справочники list does not stop it.
            LogTool.Begin("Верификация процедуры обновления справочника.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры обновления справочника.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список \"Справочники\".");
                        entityView.Dictionaries();
                        var dictionaryObjectList = new EntityObjectListViewTest();
                        if (dictionaryObjectList.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" открыт.");
                            dictionaryObjectList.WaitUnFog();
                            ProcessUtils.SendProcessInfo("Запускаем процедуру обновления.");
                            // Close is reached only after the second WaitUnFog returns.
                            dictionaryObjectList.Refresh();
                            dictionaryObjectList.WaitUnFog();
                            ProcessUtils.SendProcessInfo("Закрываем список \"Справочники\".");
                            dictionaryObjectList.Close();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            // Cleanup runs on every branch.
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка добавления справочника в навигатор.
        /// </summary>
        [Description("Проверка добавления справочника в навигатор")]
        public static void AddDictionaryToNavigatorVerification()
        {
            // Adds a random dictionary to the navigator: it opens ObjectToNavigatorViewTest,
            // selects the Справочники node in the nested navigator tree, presses Add, acknowledges
            // a possible window with Ok and leaves with ButtonOk.
            LogTool.Begin("Верификация процедуры добавления справочника в навигатор.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры добавления справочника в навигатор.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем список \"Справочники\".");
                        entityView.Dictionaries();
                        var dictionaryObjectList = new EntityObjectListViewTest();
                        if (dictionaryObjectList.Opened)
                        {
                            dictionaryObjectList.WaitUnFog();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" открыт.");
                            if (dictionaryObjectList.SelectRandomObject())
                            {
                                ProcessUtils.SendProcessInfo("Открываем форму добавления справочника в навигатор.");
                                // AddToNavigator acts on the dictionary row picked by
                                // SelectRandomObject.
                                dictionaryObjectList.AddToNavigator();
                                var objectToNavigatorView = new ObjectToNavigatorViewTest();
                                if (objectToNavigatorView.Opened)
                                {
                                    ProcessUtils.SendProcessInfo("Форма добавления справочника в навигатор открыта.");
                                    // The navigator tree lives in the nested form of
                                    // FolderNavHostContainer; ?. gives null when the container is
                                    // null, and as gives null when the nested form is of another
                                    // type, and in both cases the node click is skipped.
                                    var navigatorView = objectToNavigatorView.FolderNavHostContainer?.NestedForm as DWH2.WinViews.UI.FolderNavigatorView;
                                    if (navigatorView != null)
                                    {
                                        ProcessUtils.SendProcessInfo("Выбираем узел \"Справочники\" в навигаторе.");
                                        // The target node is found by its visible text Справочники
                                        // and then clicked, so the added dictionary goes under
                                        // whichever node that lookup returns.
                                        UltraTreeNode node = TestingUtils.FindNodeByText(navigatorView.MainTreeQA, "Справочники");
                                        TestingUtils.TreeNodeClick(navigatorView.MainTreeQA, node, false);
                                    }
                                    ProcessUtils.SendProcessInfo("Добавляем выбранный справочник в узел \"Справочники\" в навигаторе.");
                                    // ButtonAdd is pressed whether or not a node was selected;
                                    // then an optional ChooseFormTest gets OkClick, and ButtonOk
                                    // closes the form.
                                    TestingUtils.Clicking(objectToNavigatorView.ButtonAdd);
                                    var confirmForm = new ChooseFormTest();
                                    if (confirmForm.Opened)
                                        confirmForm.OkClick();
                                    ProcessUtils.SendProcessInfo("Закрываем форму добавления справочника в навигатор.");
                                    TestingUtils.Clicking(objectToNavigatorView.ButtonOk);
                                    ProcessUtils.SendProcessInfo("Форма добавления справочника в навигатор закрыта.");
                                }
                            }
                            else
                            {
                                ProcessUtils.SendProcessInfo("Список \"Справочники\" пуст.");
                            }
                            ProcessUtils.SendProcessInfo("Закрываем список \"Справочники\".");
                            // The Справочники list and the template list are closed after the
                            // navigator form, innermost first.
                            dictionaryObjectList.Close();
                            ProcessUtils.SendProcessInfo("Список \"Справочники\" закрыт.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка редактирования макета справочника.
        /// </summary>
        [Description("Проверка редактирования макета справочника")]
        public static void EditMaketDictionaryVerification()
        {
            // Edits a random template: overwrites code and name, sets both flags, deletes the
            // first non-system attribute found in the logical structure tree, saves and closes,
            // closing any HtmlFormTest window that appears after saving.
            LogTool.Begin("Верификация процедуры редактирования макета справочника.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры редактирования макета справочника.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем выбранный макет для редактирования.");
                        // Edit opens the template picked by SelectRandomEntity in the same
                        // EntityItemViewTest used by CreateMaketDictionaryVerification.
                        entityView.Edit();
                        var entityEditView = new EntityItemViewTest();
                        if (entityEditView.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Форма редактирования макета открыта.");
                            ProcessUtils.SendProcessInfo("Заполянем поле \"Код\" произвольным текстом.");
                            // Code is written before name here, matching the order in
                            // CreateMaketDictionaryVerification.
                            TestingUtils.Write(entityEditView.TextCode, 3000);
                            ProcessUtils.SendProcessInfo("Заполянем поле \"Наименование\" произвольным текстом.");
                            TestingUtils.Write(entityEditView.TextName, 3000);
                            ProcessUtils.SendProcessInfo("Устанавливаем признак \"Версионность\".");
                            TestingUtils.SetStateCheck(entityEditView.UceVersioned, true);
                            ProcessUtils.SendProcessInfo("Устанавливаем признак \"Назначение прав\".");
                            TestingUtils.SetStateCheck(entityEditView.UcePermissioned, true);
                            // The loop stops at the first node that passes the test, so at most
                            // one attribute is deleted per run; if none pass, the template is
                            // saved with only the header and flag changes.
                            foreach (UltraTreeNode node in TestingUtils.FindEntityAllNodes(entityEditView.LogicalStructureTree))
                            {
                                // The is test runs first and && short-circuits, so both casts are
                                // reached only for nodes whose Tag is an EntityItemAttributeTag;
                                // the node must then report IsAttribute through its
                                // HierarchyItemTag view and have SystemType.None, which keeps
                                // system attributes out of the deletion.
                                if (node.Tag is DWH2.WinViews.EntityItem.EntityItemAttributeTag &&
                                    (((DWH2.WinViews.EntityItem.TreeBuilding.HierarchyItemTag)(node.Tag as DWH2.WinViews.EntityItem.EntityItemAttributeTag)).IsAttribute) &&
                                    ((node.Tag as DWH2.WinViews.EntityItem.EntityItemAttributeTag).EntityItemAttribute).SystemType == DWH2.Dynamic.Core.Data.SystemType.None)
                                {
                                    // The matching node is clicked first, and then the delete tool
                                    // found by its caption Удалить атрибут is pressed.
                                    TestingUtils.TreeNodeClick(entityEditView.LogicalStructureTree, node, false);
                                    ProcessUtils.SendProcessInfo("Удаляем один из атрибутов (несистемный).");
                                    TestingUtils.Clicking(TestingUtils.FindTool2(entityEditView.ToolbarTreeControl, "Удалить атрибут"));
                                    // A confirmation that may follow the delete tool gets Yes
                                    // before the loop is left.
                                    var confirmForm = new ChooseFormTest();
                                    if (confirmForm.Opened)
                                        confirmForm.YesClick();
                                    // break ends the loop right after one deletion, so no further
                                    // node of the tree is visited.
                                    break;
                                }
                            }
                            ProcessUtils.SendProcessInfo("Сохраняем макет.");
                            // Save comes after the deletion; a report window that may open
                            // afterwards is closed with BtnClose before the item view is closed.
                            entityEditView.Save();
                            var htmlForm = new HtmlFormTest();
                            if (htmlForm.Opened)
                                TestingUtils.Clicking(htmlForm.BtnClose);
                            ProcessUtils.SendProcessInfo("Закрываем форму редактирования макета.");
                            entityEditView.Close();
                            ProcessUtils.SendProcessInfo("Форма редактирования макета закрыта.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            // Cleanup runs whether or not the item view opened.
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка удаления макета справочника.
        /// </summary>
        [Description("Проверка удаления макета справочника")]
        public static void DeleteMaketDictionaryVerification()
        {
            // Deletes a random template. After Delete, either an HtmlFormTest window or a
            // ChooseFormTest confirmation is handled, not both, and the list is waited on before
            // it is closed.
            LogTool.Begin("Верификация процедуры удаления макета справочника.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры удаления макета справочника.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Удаляем выбранный макет для редактирования.");
                        entityView.Delete();
                        // The report window is checked first; the confirmation is looked for only
                        // when no HtmlFormTest opened, and is then answered Yes.
                        var htmlForm = new HtmlFormTest();
                        if (htmlForm.Opened)
                            TestingUtils.Clicking(htmlForm.BtnClose);
                        else
                        {
                            var confirmForm = new ChooseFormTest();
                            if (confirmForm.Opened)
                                confirmForm.YesClick();
                        }
                        // WaitUnFog runs on both branches of that check, before the empty-list
                        // branch is rejoined and the list is closed.
                        entityView.WaitUnFog();
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            // Same cleanup as elsewhere, reached also when the template list was empty.
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка печати списка макетов справочника.
        /// </summary>
        [Description("Проверка печати списка макетов справочника")]
        public static void PrintListMaketDictionaryVerification()
        {
            // Prints the template list after picking a random template, closes the report window
            // with BtnClose and waits on the list before closing it.
            LogTool.Begin("Верификация процедуры печати списка макетов справочника.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры печати списка макетов справочника.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Запускаем процедуру печати.");
                        // PrintList is reached only inside the selected branch, so an empty
                        // template list gives just the message and no print.
                        entityView.PrintList();
                        var htmlForm = new HtmlFormTest();
                        if (htmlForm.Opened)
                            TestingUtils.Clicking(htmlForm.BtnClose);
                        // The wait comes after the report window check, so Close on the list
                        // follows it.
                        entityView.WaitUnFog();
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка экспорта макета справочника.
        /// </summary>
        [Description("Проверка экспорта макета справочника")]
        public static void ExportMaketDictionaryVerification()
        {
            // Exports a random template to OutputPath: checks the root nodes of the export tree,
            // fills code and name, sets the folder, continues and handles up to two windows. Its
            // output is one of the files the import tests can pick from the folder.
            LogTool.Begin("Верификация процедуры экспорта макета справочника.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры экспорта макета справочника.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Открываем форму экспорта.");
                        entityView.Export();
                        var exportForm = new ExportObjectsViewTest();
                        if (exportForm.Opened)
                        {
                            // Root nodes get the click-then-check pair, as in
                            // CloneMaketDictionaryVerification, rather than TreeNodeAllCheck as in
                            // ExportDictionaryVerification.
                            foreach (var headerNode in exportForm.ExportObjectsTree.Nodes)
                            {
                                TestingUtils.TreeNodeClick(exportForm.ExportObjectsTree, headerNode, false, CheckState.Checked);
                                TestingUtils.TreeNodeCheck(exportForm.ExportObjectsTree, headerNode, CheckState.Checked);
                            }
                            ProcessUtils.SendProcessInfo("Заполняем поле \"Код\" произвольным текстом.");
                            TestingUtils.SetCellValue(exportForm.PropertiesGrid, "Код", TestingUtils.GenerateText(1000));
                            ProcessUtils.SendProcessInfo("Заполняем поле \"Наименование\" произвольным текстом.");
                            TestingUtils.SetCellValue(exportForm.PropertiesGrid, "Наименование", TestingUtils.GenerateText(1000));
                            ProcessUtils.SendProcessInfo("Указываем путь \"D:\\Export\" для выгрузки.");
                            // The folder written into TextBoxForPath is OutputPath, the same
                            // constant the import tests read and then delete.
                            TestingUtils.Write(exportForm.TextBoxForPath, OutputPath);
                            ProcessUtils.SendProcessInfo("Запускаем процедуру экспорта.");
                            TestingUtils.Clicking(exportForm.UltraButtonContinue);
                            // The windows are taken in the order Yes then Ok, as in
                            // ExportDictionaryVerification, each only if it opened.
                            var confirmDialog = new ChooseFormTest();
                            if (confirmDialog.Opened)
                                confirmDialog.YesClick();
                            confirmDialog = new ChooseFormTest();
                            if (confirmDialog.Opened)
                                confirmDialog.OkClick();
                            ProcessUtils.SendProcessInfo("Закрываем форму экпорта.");
                            // The export form is closed before the template list.
                            exportForm.Close();
                            ProcessUtils.SendProcessInfo("Форма экпорта закрыта.");
                        }
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка импорта макета справочника.
        /// </summary>
        [Description("Проверка импорта макета справочника")]
        public static void ImportMaketDictionaryVerification()
        {
            // Imports the first file found in OutputPath into the template list and then deletes
            // the folder; unlike ImportDictionaryVerification, no template is picked before
            // Import.
            LogTool.Begin("Верификация процедуры импорта макета справочника.");
            // Same guard as in ImportDictionaryVerification: Exists before GetFiles, and at least
            // one file present.
            if (Directory.Exists(OutputPath) && Directory.GetFiles(OutputPath).Length > 0)
            {
                string exportPath = Directory.GetFiles(OutputPath)[0];
                ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры импорта макета справочника.");
                var mainForm = new MainFormTest();
                if (mainForm.Opened)
                {
                    ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                    mainForm.OpenDictionaries();
                    var entityView = new EntityListViewTest();
                    if (entityView.Opened)
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                        ProcessUtils.SendProcessInfo("Открываем форму импорта.");
                        // Import is called on the template list directly, so an empty template
                        // list has no branch here.
                        entityView.Import();
                        var importForm = new ImportObjectsViewTest();
                        if (importForm.Opened)
                        {
                            ProcessUtils.SendProcessInfo("Форма импорта открыта.");
                            ProcessUtils.SendProcessInfo("Указываем файл \"" + exportPath + "\".");
                            // The path is set on ImportPath and OkClick starts the import, as in
                            // the dictionary import.
                            importForm.ImportPath = exportPath;
                            ProcessUtils.SendProcessInfo("Запускаем процедуру импорта");
                            importForm.OkClick();
                        }
                        ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                        entityView.Close();
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                    }
                }
            }
            else
            {
                ProcessUtils.SendProcessInfo("Отсутствуют файлы для импорта.");
            }
            // The folder is removed on both paths, so an export has to run again before either
            // import test can find a file.
            if (Directory.Exists(OutputPath))
                Directory.Delete(OutputPath, true);
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка лога синхронизации макета справочника.
        /// </summary>
        [Description("Проверка лога синхронизации макета справочника")]
        public static void LogMaketDictionaryVerification()
        {
            // Opens the template list, picks a random template and closes the list again; the pick
            // decides only whether the "пуст" message is sent.
            LogTool.Begin("Верификация процедуры проверки лога синхронизации макета справочника.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры проверки лога синхронизации макета справочника.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    // The condition is negated, so only the empty-list case has a body, and the
                    // list is closed either way.
                    if (!entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка запуска синхронизации НСИ макета справочника.
        /// </summary>
        [Description("Проверка запуска синхронизации НСИ макета справочника")]
        public static void SynchronizeMaketDictionaryVerification()
        {
            // Starts НСИ synchronization for a random template, waits, acknowledges a possible
            // window with Ok and waits again before closing the list.
            LogTool.Begin("Верификация процедуры запуска синхронизации НСИ макета справочника.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры запуска синхронизации НСИ макета справочника.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Запускаем синхронизацию НСИ.");
                        // Synchronize acts on the template picked by SelectRandomEntity and is
                        // reached only inside that branch.
                        entityView.Synchronize();
                        // WaitUnFog is called before the ChooseFormTest check and again after it,
                        // so the window is looked for only after the first wait, and Close comes
                        // only after the second.
                        entityView.WaitUnFog();
                        var chooseForm = new ChooseFormTest();
                        if (chooseForm.Opened)
                            chooseForm.OkClick();
                        entityView.WaitUnFog();
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            // Cleanup runs whether or not a template was found.
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }

        /// <summary>
        /// Проверка обновления макета справочника.
        /// </summary>
        [Description("Проверка обновления макета справочника")]
        public static void RefreshMaketDictionaryVerification()
        {
            // Refreshes the template list after picking a random template and waits before closing
            // it; on an empty list only the message is sent.
            LogTool.Begin("Верификация процедуры обновления макета справочника.");
            ProcessUtils.SendProcessInfo("Подготовка к верификации процедуры обновления макета справочника.");
            var mainForm = new MainFormTest();
            if (mainForm.Opened)
            {
                ProcessUtils.SendProcessInfo("Открываем список \"Макеты справочников\".");
                mainForm.OpenDictionaries();
                var entityView = new EntityListViewTest();
                if (entityView.Opened)
                {
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" открыт.");
                    if (entityView.SelectRandomEntity())
                    {
                        ProcessUtils.SendProcessInfo("Запускаем обновление.");
                        // Refresh is reached only with a template selected, unlike
                        // RefreshDictionaryVerification, which refreshes without picking a row.
                        entityView.Refresh();
                        entityView.WaitUnFog();
                    }
                    else
                    {
                        ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" пуст.");
                    }
                    ProcessUtils.SendProcessInfo("Закрываем список \"Макеты справочников\".");
                    entityView.Close();
                    ProcessUtils.SendProcessInfo("Список \"Макеты справочников\" закрыт.");
                }
            }
            // Same three cleanup calls as in every other test here, run after the list is closed
            // or when it never opened.
            TestingUtils.CloseOpenForms();
            TestingForms.Clear();
            LogTool.End(String.Empty);
        }
    }
}
