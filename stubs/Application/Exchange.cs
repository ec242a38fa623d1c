// Stand-in for the application's views that act on any catalogue row: cloning, export to a file, import from a file
// (the system's "Открыть" dialog), access rights and adding to the navigator (with its folder tree).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Allabex.Core.WinViews.Abstract.WinHostContainer;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.WinViews.UI.Abstract;
using Allabex.DWH2.DataModel.Data;
using Allabex.DWH2.Designer.Controls;
using Allabex.DWH2.WinViews.Controls;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTree;

namespace Allabex.DWH2.DataModel.Data
{
    public static partial class Catalogue
    {
        /// <summary>The navigator's folders and the rows added to each.</summary>
        public static readonly Dictionary<string, List<ITestableData>> Navigator = new[] { "Справочники", "Источники данных", "Отчеты", "Показатели" }
            .ToDictionary(f => f, f => new List<ITestableData>());
    }

    /// <summary>The code and name that a clone or an export package gets.</summary>
    public class ObjectProperties
    {
        [DisplayName("Код")] public string Code { get; set; }
        [DisplayName("Наименование")] public string Name { get; set; }
    }
}

namespace Allabex.DWH2.WinViews.UI
{
    /// <summary>Rows as XML (type, simple writable properties, lists) and back; a copy is a row read back with new Ids.</summary>
    internal static class Exchange
    {
        private static readonly PropertyInfo IdProperty = typeof(CatalogueRow).GetProperty("Id");

        private static bool Simple(PropertyInfo p)
        {
            var t = p.PropertyType;
            return p.GetSetMethod() != null && p.GetIndexParameters().Length == 0 && (t.IsPrimitive || t.IsEnum || t == typeof(string));
        }

        /// <summary>The List&lt;T&gt; properties holding objects.</summary>
        private static IEnumerable<PropertyInfo> Lists(Type t)
        {
            return t.GetProperties().Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(List<>)
                && p.PropertyType.GetGenericArguments()[0].IsClass && p.PropertyType.GetGenericArguments()[0] != typeof(string));
        }

        internal static XElement Save(object row)
        {
            var props = row.GetType().GetProperties();
            return new XElement("object", new XAttribute("type", row.GetType().FullName),
                props.Where(Simple).Select(p => new XAttribute(p.Name, Convert.ToString(p.GetValue(row, null), CultureInfo.InvariantCulture))),
                Lists(row.GetType()).Select(p => new XElement("list", new XAttribute("name", p.Name), ((IList)p.GetValue(row, null)).Cast<object>().Select(Save))));
        }

        internal static object Load(XElement element)
        {
            var type = Type.GetType((string)element.Attribute("type"), true);
            var row = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : FormatterServices.GetUninitializedObject(type);
            foreach (var p in type.GetProperties().Where(Simple))
            {
                var a = element.Attribute(p.Name);
                if (a != null) p.SetValue(row, p.PropertyType.IsEnum ? Enum.Parse(p.PropertyType, a.Value) : Convert.ChangeType(a.Value, p.PropertyType, CultureInfo.InvariantCulture), null);
            }
            if (row is CatalogueRow) IdProperty.SetValue(row, Catalogue.NextId(), null);
            foreach (var p in Lists(type))
            {
                var list = (IList)Activator.CreateInstance(p.PropertyType);
                var field = p.DeclaringType.GetField("<" + p.Name + ">k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);
                if (p.GetSetMethod() != null) p.SetValue(row, list, null); else field.SetValue(row, list);
                foreach (var item in element.Elements("list").Where(l => (string)l.Attribute("name") == p.Name).Elements("object")) list.Add(Load(item));
            }
            return row;
        }

        internal static object Copy(object row) { return Load(Save(row)); }

        /// <summary>A node per row (Tag = the row), under it the rows of its lists.</summary>
        internal static void Fill(TreeNodesCollection nodes, IEnumerable rows)
        {
            foreach (var row in rows.OfType<ITestableData>())
            {
                var node = new UltraTreeNode(row.Name) { Tag = row };
                nodes.Add(node);
                foreach (var p in Lists(row.GetType())) Fill(node.Nodes, (IList)p.GetValue(row, null));
            }
        }

        /// <summary>The rows of the checked nodes (a checked node's row goes with all it holds).</summary>
        internal static IEnumerable<object> Checked(TreeNodesCollection nodes)
        {
            return nodes.SelectMany(n => n.CheckedState == CheckState.Checked ? new[] { n.Tag } : Checked(n.Nodes));
        }

        /// <summary>Adds to the list the objects of the file that fit it (the outermost ones), with new Ids.</summary>
        internal static int Import(XElement element, IList target)
        {
            var type = Type.GetType((string)element.Attribute("type") ?? "");
            if (type != null && target.GetType().GetGenericArguments()[0].IsAssignableFrom(type)) { target.Add(Load(element)); return 1; }
            return element.Elements().Sum(e => Import(e, target));
        }

        internal static KSStyledPropertyGrid Properties(Control parent, string code, string name)
        {
            var grid = new KSStyledPropertyGrid { Dock = DockStyle.Right, Width = 380, HelpVisible = false, ToolbarVisible = false };
            parent.Controls.Add(grid);
            grid.SelectedObject = new ObjectProperties { Code = code, Name = name };
            return grid;
        }

        internal static FlowLayoutPanel Buttons(Control parent, params Control[] buttons)
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            panel.Controls.AddRange(buttons);
            parent.Controls.Add(panel);
            return panel;
        }
    }

    /// <summary>Clones a row into its list: the tree shows what goes with it, the grid the clone's code and name.</summary>
    public class CloneObjectView : WinView
    {
        public readonly UltraTree CloneObjectTreeQA = new UltraTree { Dock = DockStyle.Fill };
        public readonly PropertyGrid propertiesGridQA;
        public readonly UltraButton ultraButtonContinueQA = new UltraButton { Text = "Продолжить", Width = 120 };
        public readonly UltraButton ultraButtonCancelQA = new UltraButton { Text = "Отмена", Width = 120 };

        /// <summary>row: the row to clone; list: the catalogue list it is in (the clone goes there); changed: refreshes the list view.</summary>
        public CloneObjectView(ITestableData row, IList list, Action changed)
        {
            Text = "Клонирование: " + row.Name;
            Controls.Add(CloneObjectTreeQA);
            propertiesGridQA = Exchange.Properties(this, (row as CatalogueRow)?.Code + "_copy", row.Name + " (копия)");
            Exchange.Buttons(this, ultraButtonCancelQA, ultraButtonContinueQA);
            Exchange.Fill(CloneObjectTreeQA.Nodes, new[] { row });
            ultraButtonCancelQA.Click += (s, e) => Close();
            ultraButtonContinueQA.Click += (s, e) =>
            {
                if (ChooseForm.Ask(this, "Клонировать \"" + row.Name + "\"?", ChooseForm.Yes, ChooseForm.No) != DialogResult.Yes) return;
                var properties = (ObjectProperties)propertiesGridQA.SelectedObject;
                var copy = (CatalogueRow)Exchange.Copy(row);
                copy.Code = properties.Code;
                copy.Name = properties.Name;
                list.Add(copy);
                changed?.Invoke();
                HtmlForm.ShowHtml(this, "Клонирование", "<html><body>Создана копия \"" + copy.Name + "\" (ID=" + copy.Id + ").</body></html>");
            };
        }
    }

    /// <summary>Exports the checked rows into a file in the folder typed into textBoxForPathQa.</summary>
    public class ExportObjectsView : WinView
    {
        public readonly UltraTree ExportObjectsTreeQa = new UltraTree { Dock = DockStyle.Fill };
        public readonly TextBox textBoxForPathQa = new TextBox { Dock = DockStyle.Bottom };
        public readonly PropertyGrid propertiesGridQa;
        public readonly UltraButton ultraButtonContinueQa = new UltraButton { Text = "Продолжить", Width = 120 };

        /// <summary>rows: the rows offered for export (each with what it holds).</summary>
        public ExportObjectsView(IEnumerable<ITestableData> rows)
        {
            Text = "Экспорт объектов";
            Controls.Add(ExportObjectsTreeQa);
            propertiesGridQa = Exchange.Properties(this, "EXPORT", "Пакет экспорта");
            var caption = ViewKit.Caption("Папка для выгрузки:");
            caption.Dock = DockStyle.Bottom;
            Controls.Add(caption);
            Controls.Add(textBoxForPathQa);
            var close = new UltraButton { Text = "Закрыть", Width = 120 };
            close.Click += (s, e) => Close();
            Exchange.Buttons(this, close, ultraButtonContinueQa);
            Exchange.Fill(ExportObjectsTreeQa.Nodes, rows);
            ultraButtonContinueQa.Click += (s, e) => Export();
        }

        private void Export()
        {
            var rows = Exchange.Checked(ExportObjectsTreeQa.Nodes).ToList();
            var folder = textBoxForPathQa.Text.Trim();
            if (rows.Count == 0 || folder.Length == 0)
            {
                ChooseForm.Ask(this, rows.Count == 0 ? "Не отмечено ни одного объекта." : "Не указана папка для выгрузки.", ChooseForm.Ok);
                return;
            }
            if (ChooseForm.Ask(this, "Выгрузить объекты (" + rows.Count + ") в папку \"" + folder + "\"?", ChooseForm.Yes, ChooseForm.No) != DialogResult.Yes) return;
            var properties = (ObjectProperties)propertiesGridQa.SelectedObject;
            var file = Path.Combine(folder, "export_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".xml");
            try
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(file, new XElement("export", new XAttribute("code", properties.Code ?? ""), new XAttribute("name", properties.Name ?? ""),
                    rows.Select(Exchange.Save)).ToString());
            }
            catch (Exception e)
            {
                ExceptionMessageBoxForm2.ShowError(this, e.Message);
                return;
            }
            ChooseForm.Ask(this, "Экспорт завершен: " + file, ChooseForm.Ok);
        }
    }

    /// <summary>The system's file-open dialog ("Открыть"): "&amp;Открыть" imports the file at the typed path into the list.</summary>
    public class ImportObjectsView : Form
    {
        /// <summary>list: the catalogue list the file's objects go into; changed: refreshes the list view.</summary>
        public ImportObjectsView(IList list, Action changed)
        {
            Text = "Открыть";
            ClientSize = new Size(520, 110);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            var path = new TextBox { Dock = DockStyle.Top };
            var open = new Button { Text = "&Открыть", Width = 100 };
            var cancel = new Button { Text = "Отмена", Width = 100, DialogResult = DialogResult.Cancel };
            Controls.Add(path);
            Controls.Add(ViewKit.Caption("Имя файла:"));
            Exchange.Buttons(this, cancel, open);
            CancelButton = cancel;
            open.Click += (s, e) =>
            {
                if (!File.Exists(path.Text)) return;
                try { Exchange.Import(XElement.Parse(File.ReadAllText(path.Text)), list); }
                catch (Exception ex) { ExceptionMessageBoxForm2.ShowError(Owner, ex.Message); }
                changed?.Invoke();
                DialogResult = DialogResult.OK;
            };
        }
    }

    /// <summary>The access rights to a row.</summary>
    public class EntityAccessView : WinView
    {
        public EntityAccessView(ITestableData row)
        {
            var grid = ViewKit.Grid(this, "Доступ к объекту: " + row.Name);
            grid.UltraGrid.DataSource = new[]
            {
                new { Пользователь = "Администраторы", Чтение = true, Изменение = true },
                new { Пользователь = "Пользователи", Чтение = true, Изменение = false },
            };
        }
    }

    /// <summary>Adds rows to a folder of the navigator shown nested in FolderNavHostContainerQA.</summary>
    public class ObjectToNavigatorView : WinView
    {
        public readonly WinHostContainer FolderNavHostContainerQA = new WinHostContainer { Dock = DockStyle.Fill };
        public readonly UltraButton buttonAddQA = new UltraButton { Text = "Добавить", Width = 120 };
        public readonly UltraButton buttonOkQA = new UltraButton { Text = "ОК", Width = 120 };

        /// <summary>rows: the rows to add.</summary>
        public ObjectToNavigatorView(IEnumerable<ITestableData> rows)
        {
            Text = "Добавление в навигатор";
            Size = new Size(600, 500);
            Controls.Add(FolderNavHostContainerQA);
            Exchange.Buttons(this, buttonOkQA, buttonAddQA);
            var navigator = new FolderNavigatorView();
            FolderNavHostContainerQA.NestedForm = navigator;
            buttonOkQA.Click += (s, e) => Close();
            buttonAddQA.Click += (s, e) =>
            {
                var folder = navigator.MainTreeQA.ActiveNode;
                while (folder?.Parent != null) folder = folder.Parent;
                if (folder == null) { ChooseForm.Ask(this, "Выберите папку навигатора.", ChooseForm.Ok); return; }
                foreach (var row in rows)
                {
                    Catalogue.Navigator[folder.Text].Add(row);
                    folder.Nodes.Add(row.Name).Tag = row;
                }
                ChooseForm.Ask(this, "Объекты добавлены в папку \"" + folder.Text + "\".", ChooseForm.Ok);
            };
        }
    }

    /// <summary>The navigator's folders and what they hold.</summary>
    public class FolderNavigatorView : Form
    {
        public readonly UltraTree MainTreeQA = new UltraTree { Dock = DockStyle.Fill };

        public FolderNavigatorView()
        {
            Text = "Навигатор";
            Controls.Add(MainTreeQA);
            foreach (var folder in Catalogue.Navigator)
            {
                var node = MainTreeQA.Nodes.Add(folder.Key);
                foreach (var row in folder.Value) node.Nodes.Add(row.Name).Tag = row;
            }
        }
    }
}
