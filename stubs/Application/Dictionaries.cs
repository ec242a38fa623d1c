// Stand-in for the application's template (макет) views: the template list (EntityListView), the structure generator,
// the template editor with its logical-structure tree and attribute grid, the data type picker, their tags and data.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.WinViews.UI.Abstract;
using Allabex.DWH2.DataModel.Data;
using Allabex.DWH2.Designer.Controls;
using Allabex.DWH2.DomainObjects.OutcomeIdentifiers;
using Allabex.DWH2.Dynamic.Core.Data;
using Allabex.DWH2.Dynamic.Data;
using Allabex.DWH2.WinViews.Controls;
using Allabex.DWH2.WinViews.Controls.Designers;
using Allabex.DWH2.WinViews.EntityItem;
using Allabex.DWH2.WinViews.EntityItem.TreeBuilding;
using Allabex.DWH2.WinViews.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolbars;

namespace Allabex.DWH2.Dynamic.Core.Data
{
    public enum SystemType { None, User, System }
}

namespace Allabex.DWH2.DomainObjects.OutcomeIdentifiers
{
    public class EntityListIdentifier { public EntityType EntityType { get; set; } }

    /// <summary>What a list view shows (its OutcomeIdentifier names the kind of list).</summary>
    public class OutcomeInfoData { public object OutcomeIdentifier { get; set; } }
}

namespace Allabex.DWH2.DataModel.Data
{
    /// <summary>An attribute of a template, as the attribute grid of EntityItemView shows it.</summary>
    public class EntityItemAttribute
    {
        [DisplayName("Наименование")] public string Name { get; set; }
        [DisplayName("Тип данных"), Editor(typeof(AttributeTypeEditor), typeof(UITypeEditor))] public string DataType { get; set; } = "Строка";
        [DisplayName("Обязательный"), TypeConverter(typeof(YesNoConverter))] public bool Required { get; set; }
        [DisplayName("Ключевой"), TypeConverter(typeof(YesNoConverter))] public bool Key { get; set; }
        [DisplayName("Протокол"), TypeConverter(typeof(YesNoConverter))] public bool Logged { get; set; }
        [DisplayName("Комментарий")] public string Comment { get; set; }
        [Browsable(false)] public SystemType SystemType { get; set; }
        public EntityItemAttribute Copy() { return (EntityItemAttribute)MemberwiseClone(); }
    }

    public partial class Entity
    {
        /// <summary>The system attributes, one plain (SystemType.None) and one user attribute.</summary>
        public List<EntityItemAttribute> Attributes { get; set; } = SystemAttributes().Concat(new[]
        {
            new EntityItemAttribute { Name = "Атрибут", SystemType = SystemType.None },
            new EntityItemAttribute { Name = "Реквизит", SystemType = SystemType.User, DataType = "Дата" },
        }).ToList();

        public static List<EntityItemAttribute> SystemAttributes()
        {
            return new List<EntityItemAttribute>
            {
                new EntityItemAttribute { Name = "Код", SystemType = SystemType.System },
                new EntityItemAttribute { Name = "Наименование", SystemType = SystemType.System },
            };
        }
    }
}

namespace Allabex.DWH2.WinViews.EntityItem.TreeBuilding
{
    public class HierarchyItemTag { public bool IsAttribute { get; set; } }
}

namespace Allabex.DWH2.WinViews.EntityItem
{
    public class EntityItemAttributeTag : HierarchyItemTag { public EntityItemAttribute EntityItemAttribute { get; set; } }
}

namespace Allabex.DWH2.WinViews.Controls.Designers
{
    public class DynamicStructureTree : StyledTree { }
}

namespace Allabex.DWH2.WinViews.Forms
{
    /// <summary>The data type picker: a tree of types; ButtonOKQA takes the selected one and closes.</summary>
    public class AttributeTypeForm : Form
    {
        public readonly StyledTree TypesTreeQA = new StyledTree { Dock = DockStyle.Fill };
        public readonly UltraComboEditor ComboDataTypeQA = new UltraComboEditor { Dock = DockStyle.Top };
        public readonly UltraOptionSet OptionLengthQA = new UltraOptionSet { Dock = DockStyle.Top, Height = 4 };
        public readonly UltraNumericEditor NumericWholeQA = new UltraNumericEditor { Dock = DockStyle.Top, Value = 10 };
        public readonly UltraNumericEditor NumericFractQA = new UltraNumericEditor { Dock = DockStyle.Top };
        public readonly UltraButton ButtonOKQA = new UltraButton { Text = "ОК", Width = 100, DialogResult = DialogResult.OK };

        public AttributeTypeForm(string current)
        {
            SelectedType = current;
            Text = "Тип данных";
            ClientSize = new Size(420, 420);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            foreach (var type in new[] { "Строка", "Целое число", "Дробное число", "Дата", "Логический", "Ссылка" })
                TypesTreeQA.Nodes.Add(type);
            TypesTreeQA.AfterSelect += (s, e) => ComboDataTypeQA.Text = SelectedType = TypesTreeQA.ActiveNode?.Text ?? SelectedType;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(new UltraButton { Text = "Отмена", Width = 100, DialogResult = DialogResult.Cancel });
            buttons.Controls.Add(ButtonOKQA);
            Controls.AddRange(new Control[] { TypesTreeQA, NumericFractQA, NumericWholeQA, OptionLengthQA, ComboDataTypeQA, buttons });
            AcceptButton = ButtonOKQA;
        }

        /// <summary>The type of the node selected last (the one it was opened with while none is selected).</summary>
        public string SelectedType { get; private set; }
    }

    /// <summary>Opens AttributeTypeForm for a string property (F4 in the property grid).</summary>
    public class AttributeTypeEditor : FormEditor
    {
        protected override Form CreateForm(object value) { return new AttributeTypeForm(value as string); }
        protected override object Result(Form form, object value) { return ((AttributeTypeForm)form).SelectedType; }
    }
}

namespace Allabex.DWH2.WinViews.UI
{
    /// <summary>Shared pieces of the views: tool strips, the list grid, the fog, the selected row.</summary>
    internal static class ViewKit
    {
        /// <summary>One tool strip holding the captions ("Menu|Item" puts Item into the menu Menu); a click on a tool
        /// calls onClick with its path after the click has been handled.</summary>
        internal static UltraToolbarsManager Tools(Control container, Action<string> onClick, params string[] captions)
        {
            var manager = new UltraToolbarsManager(container);
            foreach (var caption in captions)
            {
                var path = caption.Split('|');
                if (path.Length == 1) manager.AddButton(caption);
                else (manager.Tools.OfType<PopupMenuTool>().FirstOrDefault(t => t.Caption == path[0]) ?? manager.AddMenu(path[0])).AddButton(path[1]);
            }
            manager.ToolClick += (s, e) =>
            {
                var tool = e.Tool;
                var path = tool.OwnerMenu == null ? tool.Caption : tool.OwnerMenu.Caption + "|" + tool.Caption;
                container.BeginInvoke((Action)(() => onClick(path)));
            };
            return manager;
        }

        internal static DwhGrid Grid(Form form, string title)
        {
            form.Text = title;
            form.Size = new Size(1000, 640);
            var grid = new DwhGrid { Dock = DockStyle.Fill };
            form.Controls.Add(grid);
            grid.BringToFront();
            return grid;
        }

        /// <summary>The row of the current cell, else the first row (null for an empty list).</summary>
        internal static T Row<T>(DwhGrid grid) where T : class
        {
            var g = grid.UltraGrid;
            return (g.ActiveRow ?? (g.Rows.Count > 0 ? g.Rows[0] : null))?.ListObject as T;
        }

        /// <summary>Fogs the view for a while (the steps wait for it), then runs then (unless the view is closed by then).</summary>
        internal static void Fog(WinView view, int ms, Action then = null)
        {
            view.HostContainer.IsFogged = true;
            var timer = new Timer { Interval = ms };
            timer.Tick += (s, e) =>
            {
                timer.Dispose();
                view.HostContainer.IsFogged = false;
                if (!view.IsDisposed) then?.Invoke();
            };
            timer.Start();
        }

        internal static void Print(Form owner, string title, IEnumerable<ITestableData> rows)
        {
            HtmlForm.ShowHtml(owner, title, "<html><body><h3>" + title + "</h3><table>" +
                string.Concat(rows.Select(r => "<tr><td>" + r.Id + "</td><td>" + r.Name + "</td></tr>")) + "</table></body></html>");
        }

        internal static Label Caption(string text) { return new Label { Text = text, Dock = DockStyle.Top, Height = 18 }; }
    }

    /// <summary>The list of templates of one kind (dictionaries or data sources).</summary>
    public class EntityListView : WinView
    {
        public readonly DwhGrid DwhGridQA;
        public OutcomeInfoData OutcomeInfo { get; }
        private readonly EntityType _type;

        public EntityListView(EntityType type)
        {
            _type = type;
            OutcomeInfo = new OutcomeInfoData { OutcomeIdentifier = new EntityListIdentifier { EntityType = type } };
            DwhGridQA = ViewKit.Grid(this, type == EntityType.Dictionary ? "Макеты справочников" : "Макеты источников данных");
            ViewKit.Tools(this, OnTool, "Сгенерировать структуру", "Создать...", "Клонировать", "Справочники", "Конструктор", "Удалить");
            ViewKit.Tools(this, OnTool, "Печать списка", "Экспорт", "Импорт", "Запустить синхронизацию НСИ", "Обновить", "Список объектов");
            Refill();
        }

        private void Refill() { DwhGridQA.UltraGrid.DataSource = Catalogue.Templates(_type); }

        private void OnTool(string tool)
        {
            var entity = ViewKit.Row<Entity>(DwhGridQA);
            switch (tool)
            {
                case "Создать...": new EntityItemView(null, _type, Refill).Show(this); return;
                case "Импорт": new ImportObjectsView(Catalogue.Entities, Refill).ShowDialog(this); return;
                case "Обновить": ViewKit.Fog(this, 500, Refill); return;
                case "Печать списка": ViewKit.Print(this, Text, Catalogue.Templates(_type)); return;
            }
            if (entity == null) return;
            switch (tool)
            {
                case "Сгенерировать структуру": new EntityGenerateView(entity).Show(this); break;
                case "Клонировать": new CloneObjectView(entity, Catalogue.Entities, Refill).Show(this); break;
                case "Справочники":
                case "Список объектов": new EntityObjectListView(entity).Show(this); break;
                case "Конструктор": new EntityItemView(entity, _type, Refill).Show(this); break;
                case "Экспорт": new ExportObjectsView(new[] { entity }).Show(this); break;
                case "Удалить":
                    Catalogue.Entities.Remove(entity);
                    Refill();
                    HtmlForm.ShowHtml(this, "Удаление", "<html><body>Макет \"" + entity.Name + "\" удален.</body></html>");
                    break;
                case "Запустить синхронизацию НСИ":
                    ViewKit.Fog(this, 1000, () => ChooseForm.Ask(this, "Синхронизация НСИ макета \"" + entity.Name + "\" выполнена.", ChooseForm.Ok));
                    break;
            }
        }
    }

    /// <summary>Generates the physical structure of a template.</summary>
    public class EntityGenerateView : WinView
    {
        public readonly DynamicStructureTree DynamicStructureTreeQa = new DynamicStructureTree { Dock = DockStyle.Fill };
        private readonly Entity _entity;

        public EntityGenerateView(Entity entity)
        {
            _entity = entity;
            Text = "Генерация структуры: " + entity.Name;
            Controls.Add(DynamicStructureTreeQa);
            ViewKit.Tools(this, OnTool, "Сгенерировать структуру макета");
            Fill("не сгенерирована");
        }

        private void Fill(string state)
        {
            DynamicStructureTreeQa.Nodes.Clear();
            var root = DynamicStructureTreeQa.Nodes.Add("Таблица " + _entity.Code + " (" + state + ")");
            foreach (var attribute in _entity.Attributes) root.Nodes.Add(attribute.Name + ": " + attribute.DataType);
        }

        private void OnTool(string tool)
        {
            if (ChooseForm.Ask(this, "Сгенерировать структуру макета \"" + _entity.Name + "\"?", ChooseForm.Yes, ChooseForm.No) == DialogResult.Yes)
                ViewKit.Fog(this, 1500, () => Fill("сгенерирована " + DateTime.Now.ToString("T")));
        }
    }

    /// <summary>The template editor: code, name, flags, the logical structure with its attributes and their grid.</summary>
    public class EntityItemView : WinView
    {
        public Entity EntityQA { get; private set; }
        public readonly LabelTextEditor TextCodeQA = new LabelTextEditor { Dock = DockStyle.Top };
        public readonly MultilineTextEditor TextNameQA = new MultilineTextEditor { Dock = DockStyle.Top };
        public readonly UltraCheckEditor UceStatusedQA = new UltraCheckEditor { Text = "Аналитический", Width = 150 };
        public readonly UltraCheckEditor UceSignedQA = new UltraCheckEditor { Text = "Электронная подпись", Width = 170 };
        public readonly UltraCheckEditor UcePermissionedQA = new UltraCheckEditor { Text = "Назначение прав", Width = 150 };
        public readonly UltraCheckEditor UcePeriodedQa = new UltraCheckEditor { Text = "Версионность", Width = 150 };
        public readonly StyledTree LogicalStructureTreeQA = new StyledTree { Dock = DockStyle.Fill };
        public readonly UltraToolbarsManager ToolbarTreeControlQA;
        public readonly KSStyledPropertyGrid PropertyAttributeQA = new KSStyledPropertyGrid { Dock = DockStyle.Fill };
        private readonly EntityType _type;
        private readonly Action _changed;
        private readonly Infragistics.Win.UltraWinTree.UltraTreeNode _root;

        /// <summary>entity null: a new template of that type, added to the catalogue when saved.</summary>
        public EntityItemView(Entity entity, EntityType type, Action changed)
        {
            EntityQA = entity;
            _type = type;
            _changed = changed;
            Text = entity == null ? "Новый макет" : "Макет: " + entity.Name;
            Size = new Size(1000, 680);
            var treePanel = new Panel { Dock = DockStyle.Left, Width = 420 };
            treePanel.Controls.Add(LogicalStructureTreeQA);
            ToolbarTreeControlQA = ViewKit.Tools(treePanel, OnTreeTool, "Добавить...|Атрибут", "Удалить атрибут");
            var flags = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30 };
            flags.Controls.AddRange(new Control[] { UceStatusedQA, UceSignedQA, UcePermissionedQA, UcePeriodedQa });
            Controls.AddRange(new Control[] { PropertyAttributeQA, treePanel, flags, TextNameQA, ViewKit.Caption("Наименование"), TextCodeQA, ViewKit.Caption("Код") });
            ViewKit.Tools(this, OnTool, "Сохранить...|Сохранить...");
            TextCodeQA.Text = entity?.Code ?? "";
            TextNameQA.Text = entity?.Name ?? "";
            _root = LogicalStructureTreeQA.Nodes.Add("Логическая структура");
            _root.Tag = new HierarchyItemTag();
            foreach (var attribute in entity?.Attributes ?? Entity.SystemAttributes()) AddNode(attribute.Copy());
            LogicalStructureTreeQA.AfterSelect += (s, e) =>
                PropertyAttributeQA.SelectedObject = (LogicalStructureTreeQA.ActiveNode?.Tag as EntityItemAttributeTag)?.EntityItemAttribute;
        }

        private void AddNode(EntityItemAttribute attribute)
        {
            _root.Nodes.Add(new Infragistics.Win.UltraWinTree.UltraTreeNode(attribute.Name) { Tag = new EntityItemAttributeTag { IsAttribute = true, EntityItemAttribute = attribute } });
        }

        private void OnTreeTool(string tool)
        {
            if (tool == "Добавить...|Атрибут") { AddNode(new EntityItemAttribute { Name = "Новый атрибут", SystemType = SystemType.User }); return; }
            var node = LogicalStructureTreeQA.ActiveNode;
            var tag = node?.Tag as EntityItemAttributeTag;
            if (tag == null || tag.EntityItemAttribute.SystemType == SystemType.System) return;
            if (ChooseForm.Ask(this, "Удалить атрибут \"" + node.Text + "\"?", ChooseForm.Yes, ChooseForm.No) != DialogResult.Yes) return;
            _root.Nodes.Remove(node);
            PropertyAttributeQA.SelectedObject = null;
        }

        private void OnTool(string tool)
        {
            var code = TextCodeQA.Text.Trim();
            var name = TextNameQA.Text.Trim();
            if (EntityQA == null)
            {
                EntityQA = new Entity(_type, "", "");
                Catalogue.Entities.Add(EntityQA);
            }
            EntityQA.Code = code.Length > 0 ? code : "E" + EntityQA.Id;
            EntityQA.Name = name.Length > 0 ? name : "Макет " + EntityQA.Id;
            EntityQA.Attributes = _root.Nodes.Select(n => ((EntityItemAttributeTag)n.Tag).EntityItemAttribute.Copy()).ToList();
            Text = "Макет: " + EntityQA.Name;
            _changed?.Invoke();
        }
    }
}
