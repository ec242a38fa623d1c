/*
 * Drives WinForms and Infragistics controls from a test thread with simulated mouse clicks and
 * keystrokes. Control reads and property changes are marshalled onto the UI thread through
 * MainThreadSynchronizationContext.Send. Most actions follow one order: on the UI thread, find the
 * item or compute screen coordinates; from the test thread, act through DevicesTools or SendKeys;
 * then call the core FindErrorForm and sleep for a multiple of Pause. The static Pause and Loop
 * settings set both the delays and how many times form lookups retry. Tree, grid and property-grid
 * searches are recursive depth-first walks that return the first match or collect every match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Allabex.Core.Testing.Tools;
using Infragistics.Win.UltraWinTree;
using System.Drawing;
using Allabex.Core.Testing.Data.UI.Tools;
using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;
using System.Threading;
using Allabex.DWH2.DataModel.Data;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinEditors;
using Allabex.DWH2.Designer.Controls;
using Allabex.DWH2.WinViews.Controls;
using Allabex.Core.WinViews.Forms;
using Allabex.DWH2.WinViews.EntityItem;
using Allabex.Core.Multithreading.SynchronizationContexts;

namespace Allabex.DWH2.Testing
{
    /// <summary>
    /// Вспомогательный класс для работы с формами при тестировании
    /// </summary>
    public static partial class TestingUtils
    {
        /// <summary>
        /// Sets the shared defaults before any member runs: Pause is 500 ms, and Loop is 10
        /// attempts, so a lookup by form type waits at most about 10 × 500 ms = 5 s.
        /// </summary>
        static TestingUtils()
        {
            Pause = 500;
            Loop = 10;
        }

        /// <summary> 
        /// Стандартная задержка между действиями при тестировании
        /// </summary>
        public static int Pause { get; set; }
        /// <summary>
        /// Время, в цикле, ожидание закрытия формы 
        /// </summary>
        public static int Loop { get; set; }

        /// <summary>
        /// Проверка на наличие ошибок при любом действии
        /// </summary>
        /// <param name="control">Контрол породитель</param>
        public static void ErrorVerify(this Control control)
        {
            // The search for a parent Form starts at control.Parent, so a control that is itself a
            // Form is not returned as its own parent.
            var _form = TestingUtils.GetParentForm(control);
            // With no Form ancestor, the form-less FindErrorForm overload is used instead of the
            // one scoped to a form.
            if (_form != null) Allabex.Core.Testing.Tools.TestingUtils.FindErrorForm(_form); else Allabex.Core.Testing.Tools.TestingUtils.FindErrorForm();
            WaitTesting();
        }

        /// <summary>
        /// Ожидание окончания тестирования
        /// </summary>
        public static void Wait()
        {
            Thread.Sleep(Pause);
        }

        public static void WaitLong()
        {
            // With the default Pause of 500 this sleeps 1000 ms.
            Thread.Sleep(Pause * 2);
        }

        /// <summary>
        /// Поиск открытой формы
        /// </summary>
        /// <param name="formType">Тип формы</param>
        public static Form FindOpenForm(Type formType)
        {
            // Polls up to Loop times with a Pause sleep between tries, and returns null if no form
            // matches in time.
            Form _res = null;
            var _loop = Loop;
            while (_loop > 0)
            {
                MainThreadSynchronizationContext.Send((d) =>
                {
                    // Application.OpenForms is only read on the UI thread; the early return only
                    // leaves the delegate, and the result comes back through the captured _res.
                    foreach (Form _form in Application.OpenForms)
                    {
                        // Only the short type name is compared, so a form of another type with the
                        // same name in another namespace also matches.
                        if (_form.GetType().Name == formType.Name)
                        {
                            _res = _form;
                            return;
                        }
                    }
                }, null);

                if (_res != null)
                    break;
                _loop--;
                Thread.Sleep(Pause);
            }
            return _res;
        }

        /// <summary>
        /// Поиск открытой формы по имени (Игнорируется пространство имен) 
        /// </summary>
        /// <param name="name">Имя искомой формы</param>
        public static Form FindOpenForm(string name)
        {
            // Unlike the Type overload, this retry count and sleep are fixed at 100 × 500 ms and
            // ignore Loop and Pause.
            Form _res = null;
            var _loop = 100;
            while (_loop > 0)
            {
                MainThreadSynchronizationContext.Send(delegate
                {
                    // Scans from the end of OpenForms, so when several forms share the name the
                    // one added last is returned.
                    for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                    {
                        var _form = Application.OpenForms[i];
                        if (_form.GetType().Name == name)
                        {
                            _res = _form;
                            return;
                        }
                    }
                }, null);

                if (_res != null)
                    break;
                _loop -= 1;
                Thread.Sleep(500);
            }

            return _res;
        }

        /// <summary>
        /// Клик по элементу контекстного меню
        /// </summary>
        /// <param name="tool">Элемент меню</param>
        public static void ContextMenuClick(this ToolBase tool)
        {
            // (-1, -1) marks a tool with no UI element, so no click is made.
            var _point = new Point();
            MainThreadSynchronizationContext.Send((d) =>
            {
                if (tool.UIElement == null)
                {
                    _point.X = _point.Y = -1;
                    return;
                }
                // Converts the origin of the element's host control parent to screen coordinates,
                // then adds the element rectangle offset inside it.
                _point = tool.UIElement.Control.Parent.PointToScreen(_point);
                _point.X = _point.X + tool.UIElement.Rect.X;
                _point.Y = _point.Y + tool.UIElement.Rect.Y;
            }, null);
            if (_point.X < 0 && _point.Y < 0)
                return;
            // Clicks 20 px right of and 5 px below the element's top-left corner so the click
            // lands inside the menu item.
            DevicesTools.MouseLeftButtonClick(_point.X + 20, _point.Y + 5);

            try
            {
                // Exceptions from the error-form check are swallowed here, so the waits below
                // still run.
                var _form = TestingUtils.GetParentForm(tool.ToolbarsManager.DockWithinContainer);
                if (_form != null) Allabex.Core.Testing.Tools.TestingUtils.FindErrorForm(_form); else Allabex.Core.Testing.Tools.TestingUtils.FindErrorForm();
            }
            catch (Exception)
            {
            }

            WaitTesting();
            WaitLong();
        }
        
        /// <summary>
        /// Поиск узла по полному пути в UltraTree
        /// </summary>
        /// <param name="tree">Контрол дерева</param>
        /// <param name="fullPath">Полный путь до узла</param>
        /// <param name="isAtribute">Ссылка на атрибут(для срезов, для других классов значения не имеет)</param>
        public static UltraTreeNode FindNodeByFullPath(this UltraTree tree, string fullPath, bool isAtribute)
        {
            // Depth-first search from the top-level nodes; the first node in pre-order that
            // matches is returned.
            if (tree.Nodes.Count <= 0) return null;
            return FindNode(tree.Nodes, fullPath, isAtribute);
        }

        /// <summary>
        /// Выбор случайного узла
        /// </summary>
        /// <param name="tree">Контрол дерева</param>
        public static UltraTreeNode FindRandomNode(this UltraTree tree)
        {
            if (tree.Nodes.Count <= 0) return null;
            // Next(0, Count) has an exclusive upper bound, so any top-level node can be picked.
            return tree.Nodes[new Random().Next(0, tree.Nodes.Count)];
        }

        /// <summary>
        /// Поиск первого попавшегося узла по имени
        /// </summary>
        /// <param name="tree">Контрол дерева</param>
        /// <param name="text">Имя искомого объекта</param>
        public static UltraTreeNode FindNodeByText(this UltraTree tree, string text)
        {
            // The stored text uses "{+}" where the tree shows "+", so "A{+}B" is searched as
            // "A+B"; the comparison is exact and case-sensitive.
            text = text.Replace("{+}", "+");//Дерево транформирует текст из дизайнера 
            if (tree.Nodes.Count <= 0) return null;
            return FindNodeByTextNode(tree.Nodes, text);
        }

        /// <summary>
        /// Поиск всех сущностей
        /// </summary>
        /// <param name="tree">Контрол дерева</param>
        public static List<UltraTreeNode> FindEntityAllNodes(this UltraTree tree)
        {
            // Collects the nodes into a new list through a full recursive walk; an empty tree
            // gives an empty list.
            return FindNodesEntity(tree.Nodes, new List<UltraTreeNode>());
        }

        /// <summary>
        /// Поиск всех узлов, которые соответствуют сущностям
        /// </summary>
        /// <param name="nodes">Коллекция узлов</param>
        /// <param name="foundNodes">Список найденных узлов</param>
        private static List<UltraTreeNode> FindNodesEntity(TreeNodesCollection nodes, List<UltraTreeNode> foundNodes)
        {
            foreach (UltraTreeNode node in nodes)
            {
                // The same list instance is passed down and returned at every level, so matches
                // from all depths end up in one list in pre-order.
                if (node.Tag is EntityItemAttributeTag)//Узлы соотв-ие сущностям
                    foundNodes.Add(node);
                if (node.Nodes.Count > 0)
                    foundNodes = FindNodesEntity(node.Nodes, foundNodes);
            }
            return foundNodes;
        }

        /// <summary>
        /// Поиск первого попавшегося узла по имени
        /// </summary>
        /// <param name="nodes">Коллекция узлов</param>
        /// <param name="text">Имя искомого объекта</param>
        private static UltraTreeNode FindNodeByTextNode(TreeNodesCollection nodes, string text)
        {
            foreach (UltraTreeNode node in nodes)
            {
                if (node.Text == text)
                    return node;
                if (node.Nodes.Count > 0)
                {
                    var _res = FindNodeByTextNode(node.Nodes, text);
                    if (_res != null) return _res;
                }
            }
            return null;
        }

        private static UltraTreeNode FindNode(TreeNodesCollection nodes, string fullpath, bool isAtribute)
        {
            foreach (UltraTreeNode node in nodes)
            {
                // A matching path is enough for nodes without an EntityItemAttributeTag; tagged
                // nodes must also match isAtribute.
                var nodetag = node.Tag as EntityItemAttributeTag;
                if (node.FullPath == fullpath)
                {
                    if (nodetag != null)
                    {
                        // A tagged node with the right path but the wrong IsAttribute is skipped,
                        // and the search goes on into its children and later siblings.
                        if (nodetag.IsAttribute == isAtribute)
                            return node;
                    }
                    else
                        return node;
                }
                if (node.Nodes.Count > 0)
                {
                    var _res = FindNode(node.Nodes, fullpath, isAtribute);
                    if (_res != null) return _res;
                }

            }
            return null;
        }

        /// <summary>
        /// Отметить все чекбоксы дерева
        /// </summary>
        /// <param name="tree">Дерево</param>
        public static void TreeNodeAllCheck(this UltraTree tree)
        {
            tree.TreeNodeAllCheck(tree.Nodes);
        }

        private static void TreeNodeAllCheck(this UltraTree tree, TreeNodesCollection nodes)
        {
            foreach (UltraTreeNode _node in nodes)
            {
                // Each node is clicked with the checked state and then set to Checked, and only
                // after that are its children walked, so parents are handled before children.
                tree.TreeNodeClick(_node, false, CheckState.Checked, true);
                tree.TreeNodeCheck(_node, CheckState.Checked);
                if (_node.Nodes.Count > 0)
                    tree.TreeNodeAllCheck(_node.Nodes);
            }
        }

        /// <summary>
        /// Поиск элемента в UltraWinGrid и клик по нему
        /// </summary>
        /// <param name="grid">UltraWinGrid</param>
        /// <param name="findColumnName">Колонка поиска</param>
        /// <param name="findColumnValue">Значение в колонке поиска</param>
        /// <param name="getterColumnName">Колонка значения</param>
        public static void ClickGridItem(this UltraGrid grid, string findColumnName, string findColumnValue, string getterColumnName)
        {
            // The grid search and click run on the UI thread; the error check and the long wait
            // run afterwards on the calling thread.
            MainThreadSynchronizationContext.Send(d => ClickGridItemInternal(grid, findColumnName, findColumnValue, getterColumnName), null);
            Allabex.Core.Testing.Tools.TestingUtils.FindErrorForm();
            WaitLong();
        }

        /// <summary>
		/// Выбор элемента в KSStyledPropertyGrid
		/// </summary>
		/// <param name="grid">Объект характеристики</param>
		/// <param name="functionName">Название свойства</param>
		public static void SelectGridItem(this KSStyledPropertyGrid grid, string functionName)
        {
            // The waits between steps give the UI thread time to process focus and selection
            // before the next step.
            WaitLong();
            GridItem gridItem = null;
            MainThreadSynchronizationContext.Send(delegate
            {
                try
                {
                    // First throws when no item has this label. The catch leaves gridItem null,
                    // so the later steps skip the selection, but F4 is still sent.
                    gridItem = grid.EnumerateAllItems().First(item => item.Label == functionName);
                    grid.Focus();
                    gridItem.Select();
                }
                catch (Exception)
                {
                }
            }, null);
            WaitLong();
            // The item is selected again after the wait; on failure the exception is swallowed.
            MainThreadSynchronizationContext.Send(delegate
            {
                try
                {
                    if (gridItem != null)
                        gridItem.Select();
                }
                catch (Exception)
                {
                }
            }, null);
            WaitLong();
            SendKeys.SendWait("{F4}");
            // F4 opens the value drop-down, and its holder form is looked up by type name from
            // this thread, up to 100 × 500 ms, so the UI thread stays free to show it.
            var _holder = gridItem != null ? FindOpenForm("DropDownHolder") : null;
            // If no holder form was found, _holder is null, and the exception from Controls[0] is
            // swallowed by the catch below.
            MainThreadSynchronizationContext.Send((d) =>
            {
                try
                {
                    if (gridItem != null)
                    {
                        var _listbox = _holder.Controls[0] as ListBox;
                        if (_listbox != null)
                        {
                            // One item selects index 0; otherwise Next(1, Count - 1) picks from
                            // index 1 up to Count - 2, e.g. Count 5 gives 1, 2 or 3, and Count 2
                            // gives 1.
                            if (_listbox.Items.Count == 1)
                                _listbox.SelectedIndex = 0;
                            else if (_listbox.Items.Count > 0)
                                _listbox.SelectedIndex = new Random().Next(1, _listbox.Items.Count - 1);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }, null);
            Allabex.Core.Testing.Tools.TestingUtils.FindErrorForm();
            WaitLong();
        }

        /// <summary>
        /// Выбор случайного документа из dwhGrid 
        /// </summary>
        /// <param name="dwhGrid">Грид</param>
		[Obsolete("Просим идентифицировать выбранный объект", true)]
        public static bool SelectRandomDocument(this DwhGrid dwhGrid)
        {
			// The error flag on Obsolete makes any call to this public overload a compile error;
			// it forwards to the private overload.
			object listObject;
			return dwhGrid.SelectRandomDocument(out listObject);
        }

        /// <summary>
        /// Выбор случайного документа из dwhGrid, при этом возвращает наименование выбранного элемента
        /// </summary>
        /// <param name="dwhGrid">Грид</param>
        /// <param name="objectName">Наименование выбранного документа</param>
        internal static bool SelectRandomItem(this DwhGrid dwhGrid, out string objectName)
        {
            ITestableData _testableData;
			// Resolves to the generic overload with TData = ITestableData, which casts the row's
			// ListObject.
			if (dwhGrid.SelectRandomItem(out _testableData))
			{
				objectName = GetName(_testableData);
				return true;
			}
			else
			{
				objectName = null;
				return false;
			}
        }

        /// <summary>
        /// Выбор случайного документа из dwhGrid, при этом возвращает наименование выбранного элемента
        /// </summary>
        /// <param name="dwhGrid">Грид</param>
        /// <param name="data">Выбранный элемент</param>
        /// <typeparam name="TData">Тип элемента d</typeparam>
        internal static bool SelectRandomItem<TData>(this DwhGrid dwhGrid, out TData data)
            where TData : class
        {
            object _innerObjectData;
	        if (dwhGrid.SelectRandomDocument(out _innerObjectData))
	        {
				// The direct cast throws InvalidCastException when the row's ListObject is not a
				// TData.
				data = (TData)_innerObjectData;
				return true;
	        }
	        else
	        {
				data = null;
				return false;
	        }
        }

        /// <summary>
        /// Picks a row index from 0 to Count - 1 and clicks it; ClickToCell marshals its own UI
        /// work, so this method does not wrap the clicks.
        /// </summary>
        private static bool SelectRandomDocument(this DwhGrid dwhGrid, out object listObject)
        {
            if(dwhGrid.UltraGrid.Rows.Count > 0)
            {
                //Выбираем случайную строку
                int _rowIndex = new Random().Next(0, dwhGrid.UltraGrid.Rows.Count);
                UltraGridRow _row = dwhGrid.UltraGrid.Rows[_rowIndex];

                //Кликаем по колонке отметки, если она есть, иначе по первой видимой колонке
                bool checkboxFlag = false;
                foreach (UltraGridCell _cell in _row.Cells)
                {
                    // Every cell whose column key is "~CHK_M" is clicked, with no break; the flag
                    // keeps the fallback loop below from also clicking.
                    if (_cell.Column.Key == "~CHK_M")
                    {
                        dwhGrid.UltraGrid.ClickToCell(_cell);
                        checkboxFlag = true;
                    }
                }
                if(checkboxFlag == false)
                {
                    foreach(UltraGridCell _cell in _row.Cells)
                    {
                        if (_cell.Column.Hidden == false)
                        {
                            dwhGrid.UltraGrid.ClickToCell(_cell);
                            break;
                        }
                    }
                }
                Thread.Sleep(Pause);
                Allabex.Core.Testing.Tools.TestingUtils.FindErrorForm();

				// The bound object is read after the click and the error check, and is returned
				// whether or not a cell was clicked.
				listObject = _row.ListObject;
	            return true;
            }
			else
			{
				listObject = null;
				return false;
			}
        }

        internal static string GetName(this ITestableData data)
        {
            // Names longer than 30 characters are cut to 29 characters plus "...", e.g. a
            // 40-character name becomes 32 characters inside quotes; the id is then appended as
            // (ID=n).
            var newName = "\"" + (data.Name.Length > 30 ? (data.Name.Remove(29) + "...") : data.Name) + "\"";
            newName += string.Format("(ID={0})", data.Id);

	        return newName;
        }

        /// <summary>
        /// Выбор первого документа из dwhGrid
        /// </summary>
        /// <param name="dwhGrid">Грид</param>
        public static bool DoubleClickFirstDocument(this DwhGrid dwhGrid)
        {
            if (dwhGrid.UltraGrid.Rows.Count > 0)
            {
                // Only the first row's first visible cell is double-clicked; if every column is
                // hidden no click happens, but true is still returned.
                UltraGridRow _row = dwhGrid.UltraGrid.Rows[0];

                //Выбираем колонку                                
                foreach (UltraGridCell _cell in _row.Cells)
                {
                    if (_cell.Column.Hidden == false)
                    {
                        dwhGrid.UltraGrid.DoubleClickToCell((_cell));
                        break;
                    }
                }

                Thread.Sleep(Pause);
                Allabex.Core.Testing.Tools.TestingUtils.FindErrorForm();

                return true;
            }
            return false;
        }

        /// <summary>
        /// Мышка Левая.Клик по ячейке грида
        /// </summary>
        /// <param name="grid">UltraGrid</param>
        /// <param name="gridcell">Ячейка грида</param>
        public static void ClickToCell(this UltraGrid grid, UltraGridCell gridcell)
        {
            Wait();
            // An empty Point means the cell has no UI element (for example, it is scrolled out of
            // view), so no click is sent.
            var point = new Point();
            MainThreadSynchronizationContext.Send((d) =>
            {
                grid.PerformAction(UltraGridAction.ExitEditMode);
                gridcell.Activate();
                if (gridcell.GetUIElement() == null)
                    return;
                point = gridcell.GetUIElement().Rect.Location;
                // Adds the grid's screen origin to the cell rectangle, then moves 3 px in from the
                // cell's top-left corner.
                point.X = point.X + grid.PointToScreen(new Point()).X + 3;
                point.Y = point.Y + grid.PointToScreen(new Point()).Y + 3;
            }, null);
            if (point != new Point())
                DevicesTools.MouseLeftButtonClick(point.X, point.Y);
        }
        
        /// <summary>
        /// Мышка Левая.Клик по ячейке правой стороны грида
        /// </summary>
        /// <param name="grid">UltraGrid</param>
        /// <param name="gridcell">Ячейка грида</param>
        public static void ClickToCellAlignRight(this UltraGrid grid, UltraGridCell gridcell)
        {
            Wait();
            var point = new Point();
            MainThreadSynchronizationContext.Send((d) =>
            {
                // Leaving edit mode before activating keeps the grid from holding an open editor
                // on another cell.
                grid.PerformAction(UltraGridAction.ExitEditMode);
                gridcell.Activate();
                if (gridcell.GetUIElement() == null)
                    return;
                point = gridcell.GetUIElement().Rect.Location;
                // Clicks 3 px left of the cell's right edge at half its height, e.g. a 100×20 cell
                // at (10, 40) relative to a grid at screen (200, 300) gives (307, 350).
                point.X = point.X + grid.PointToScreen(new Point()).X + gridcell.Width - 3;
                point.Y = point.Y + grid.PointToScreen(new Point()).Y + gridcell.Height / 2;
            }, null);
            if (point != new Point())
                DevicesTools.MouseLeftButtonClick(point.X, point.Y);
        }

        /// <summary>
        /// Мышка Левая.DblClick по ячейке грида
        /// </summary>
        /// <param name="grid">UltraGrid</param>
        /// <param name="gridcell">Ячейка грида</param>
        public static void DoubleClickToCell(this UltraGrid grid, UltraGridCell gridcell)
        {
            Wait();
            var point = new Point();
            MainThreadSynchronizationContext.Send((d) =>
            {
                grid.PerformAction(UltraGridAction.ExitEditMode);
                gridcell.Activate();
                if (gridcell.GetUIElement() == null)
                    return;
                // Same coordinates as ClickToCell (3 px inside the top-left corner), but with a
                // double click.
                point = gridcell.GetUIElement().Rect.Location;
                point.X = point.X + grid.PointToScreen(new Point()).X + 3;
                point.Y = point.Y + grid.PointToScreen(new Point()).Y + 3;
            }, null);
            if (point != new Point())
                DevicesTools.MouseLeftButtonDoubleClick(point.X, point.Y);
        }

        /// <summary>
        /// Работа со свойством в PropertyGrid
        /// </summary>
        /// <param name="grid">PropertyGrid</param>
        /// <param name="propertyName">Имя свойства</param>
        /// <param name="propertyValue">Значение свойства</param>
        public static void SetCellValue(this PropertyGrid grid, string propertyName, string propertyValue)
        {
            try
            {
                // For a null or empty value nothing is typed, but the error check and the wait
                // still run.
                if (propertyValue != null && propertyValue.Length > 0)
                {
                    try
                    {
                        // ActivateCell throws when no item has this label; the inner catch
                        // swallows it, so the typing steps are skipped.
                        grid.ActivateCell(propertyName);
                        Wait();
                        // After ActivateCell sends F4, DEL clears the current text, the new value
                        // is typed, and ENTER commits it.
                        SendKeys.SendWait("{DEL}");
                        Wait();
                        SendKeys.SendWait(propertyValue);
                        SendKeys.SendWait("{ENTER}");
                        Wait();
                    }
                    catch
                    {

                    }
                }
            }
            catch (Exception)
            {
            }
            Allabex.Core.Testing.Tools.TestingUtils.FindErrorForm();
            WaitLong();
        }

        /// <summary>
        /// Активировать ячейку таблицы в PropertyGrid
        /// </summary>
        /// <param name="grid">PropertyGrid</param>
        /// <param name="propertyName">Имя свойства</param>
        public static void ActivateCell(this PropertyGrid grid, string propertyName)
        {
            Thread.Sleep(Pause);
            // The lazy enumeration is run here on the calling thread; First throws
            // InvalidOperationException when no label matches.
            var gridItem = grid.EnumerateAllItems().First(item => item.Label == propertyName);
            MainThreadSynchronizationContext.Send((d) =>
            {
                grid.Focus();
            }, null);
            Thread.Sleep(Pause);
            MainThreadSynchronizationContext.Send((d) =>
            {
                gridItem.Select();
            }, null);
            Thread.Sleep(Pause);
            // F4 is sent only after focus and selection have each had a Pause to take effect.
            SendKeys.SendWait("{F4}");
            Allabex.Core.Testing.Tools.TestingUtils.FindErrorForm();
        }

        /// <summary>
        /// Работа со свойством в PropertyGrid с применением формы редактирования Text
        /// </summary>
        /// <param name="grid">PropertyGrid</param>
        /// <param name="propertyName">Имя свойства</param>
        /// <param name="propetyValue">Значение свойства</param>
        public static void SetCellValueInFormText(this PropertyGrid grid, string propertyName, string propetyValue)
        {
            try
            {
                grid.ActivateCell(propertyName);
                // ActivateCell's F4 is expected to open a FormTextEdit, which is polled for up to
                // Loop × Pause; if none appears nothing is written.
                var _form = FindOpenForm(typeof(FormTextEdit)) as FormTextEdit;
                if (_form != null)
                {
                    Allabex.Core.Testing.Tools.TestingUtils.Write(_form.TextBoxQA, propetyValue);
                    _form.ubOKQA.Clicking();
                }
            }
            catch (Exception)
            {
            }
            Allabex.Core.Testing.Tools.TestingUtils.FindErrorForm();
            WaitLong();
        }

        /// <summary>
        /// Перебор всех элементов в PropertyGrid
        /// </summary>
        /// <param name="grid">PropertyGrid</param>
        public static IEnumerable<GridItem> EnumerateAllItems(this PropertyGrid grid)
        {
            if (grid == null)
                yield break;

            // Climbs from the selected item to the root. A null SelectedGridItem throws inside the
            // try, so item stays null and the walk yields nothing.
            GridItem item = grid.SelectedGridItem;
            try
            {
                while (item.Parent != null)
                    item = item.Parent;
            }
            catch (Exception)
            {
            }

            foreach (var it in item.EnumerateAllItems())
                yield return it;
        }

        /// <summary>
        /// Перебор всех элементов в PropertyGrid
        /// </summary>
        /// <param name="item">GridItem</param>
        private static IEnumerable<GridItem> EnumerateAllItems(this GridItem item)
        {
            if (item == null)
				yield break;

            yield return item;

            // Yields in depth-first pre-order: each item comes before its children, and children
            // come in GridItems order.
            foreach (GridItem child in item.GridItems.Cast<GridItem>().SelectMany(child => child.EnumerateAllItems(), (child, gc) => gc))
            	yield return child;
        }

        /// <summary>
        /// Генерация имени заданной длины
        /// </summary>
        /// <param name="length">Длина имениы</param>
        public static string GenerateText(int length)
        {
            string _result = string.Empty;
            var _rnd = new Random();
            for (int i = 0; i < length; ++i)
            {
                // Next excludes its upper bound, so the codes run from 97 to 121, which ASCII maps
                // to lowercase a through y; a length of 0 or less gives an empty string.
                int _chr = _rnd.Next(97, 122);
                char[] _chrs = Encoding.ASCII.GetChars(new[] { Convert.ToByte(_chr) });
                _result += _chrs[0].ToString();
            }
            return _result;
        }

        /// <summary>
        /// Выбор контрола и ввод имени последним объектом
        /// </summary>
        /// <param name="control">Контрол</param>
        /// <param name="length">Длина имени</param>
        public static void Write(this Control control, int length)
        {
            string result = String.Empty;
            var _rnd = new Random();
            for (int i = 0; i < length; ++i)
            {
                // Builds the random text the same way as GenerateText, with lowercase a through y.
                int _chr = _rnd.Next(97, 122);
                char[] _chrs = Encoding.ASCII.GetChars(new[] { Convert.ToByte(_chr) });
                result += _chrs[0].ToString();
            }
            MainThreadSynchronizationContext.Send((d) =>
            {
                // Focus and SendKeys run together on the UI thread so the keystrokes reach this
                // control.
                control.Focus();
                SendKeys.SendWait(result);
            }, null);
            Allabex.Core.Testing.Tools.TestingUtils.FindErrorForm();
        }

        /// <summary>
        /// Левый клик по контролу
        /// </summary>
        /// <param name="control">контрол</param>
        public static void Clicking(this Control control)
        {
            try
            {
                MainThreadSynchronizationContext.Send((d) =>
                {
                    var _point = control.PointToScreen(new Point());
                    // Clicks 10 px left of the right edge at half the height, e.g. a control at
                    // screen (100, 200) that is 80×24 is clicked at (170, 212).
                    _point.X = _point.X + control.Width;
                    _point.Y = _point.Y + control.Height / 2;
                    _point.X = _point.X - 10;
                    DevicesTools.MouseLeftButtonClick(_point.X, _point.Y);
                }, null);
                Thread.Sleep(Pause);
            }
            catch (Exception ex)
            {
                // Wraps any failure with the control's type name; the error-form check below then
                // does not run.
                throw new Exception("Возникло исключение в " + control.GetType().Name, ex);
            }
            Allabex.Core.Testing.Tools.TestingUtils.FindErrorForm();
        }

        /// <summary>
        /// Выбор значения для UltraCheckEditor
        /// </summary>
        /// <param name="control">UltraCheckEditor</param>
        /// <param name="value">Значение</param>
        public static void SetStateCheck(this UltraCheckEditor control, bool value)
        {
            MainThreadSynchronizationContext.Send((d) =>
            {
                control.Focus();
                // Setting Checked directly changes the value without a simulated mouse click.
                control.Checked = value;
            }, null);
        }


        public static void Synchronize(this SendOrPostCallback d)
        {
            // Runs the callback on the UI thread with a null state argument.
            MainThreadSynchronizationContext.Send(d, null);
        }

        /// <summary>
        /// Пауза в тестировании
        /// </summary>
        private static void WaitTesting()
        {
            Thread.Sleep(Pause);
        }

        private static Form GetParentForm(Control control)
        {
            Control _parent = control.Parent;
            while (_parent != null)
            {
                if (_parent is Form)
                    break;
                _parent = _parent.Parent;
            }
            return _parent as Form;
        }


        /// <summary>
        /// Returns the first visible listed form whose handle is not in TestingForms. It retries
        /// about loop times with 200 ms sleeps, and a loop of 1 or less makes a single pass. Null
        /// comes back if nothing matches.
        /// </summary>
        public static Form GetOpenForm(Int32 loop)
        {
            // FindOpenForms returns the visible open forms of these listed types, so ChooseForm and
            // HtmlForm ones are the only forms looked at here.
            List<Type> formTypes = new List<Type> { typeof(ChooseForm), typeof(HtmlForm) };
            try
            {

                Form _res = null;
                while (_res == null)
                {
                    foreach (var curForm in Allabex.Core.Testing.Tools.TestingUtils.FindOpenForms(formTypes))
                    {
                        bool exists = false;
                        MainThreadSynchronizationContext.Send((d) =>
                        {
                            try
                            {
                                // Invisible forms and forms already in TestingForms are skipped,
                                // and errors while checking them are ignored.
                                if (!curForm.Visible) exists = true;
                                if (Allabex.Core.Testing.Data.UI.Tools.Properties.TestingForms.Any(tForm => tForm.Handle == curForm.Handle)) exists = true;
                            }
                            catch (Exception)
                            {
                            }
                        }, null);
                        if (exists) continue;
                        _res = curForm;
                        break;
                    }
                    loop--;
                    // The counter is checked after each pass, so the final pass is not followed by
                    // a sleep.
                    if (loop <= 0) break;
                    Thread.Sleep(200);
                }

                return _res;
            }
            catch (Exception ex)
            {
                // Any failure from the lookup is wrapped in a new exception with the original as
                // its inner exception.
                throw new Exception("Экземпляр класса не найден!", ex);
            }
        }

        /// <summary>
        /// Имитация щелчка мыши
        /// </summary>
        /// <param name="point">Координаты позиции мыши</param>
        /// <param name="button">Тип клика</param>
        /// <param name="doubleClick">Флаг одинарного или двойного клика</param>
        public static void MouseClick(Point point, MouseButtons button, Boolean doubleClick)
        {
            // Only the left and right buttons act; other buttons do nothing, and the right button
            // ignores doubleClick.
            switch (button)
            {
                case MouseButtons.Left:
                    if (!doubleClick)
                        DevicesTools.MouseLeftButtonClick(point.X, point.Y);
                    else
                        DevicesTools.MouseLeftButtonDoubleClick(point.X, point.Y);
                    break;

                case MouseButtons.Right:
                    DevicesTools.MouseRightButtonClick(point.X, point.Y);
                    break;
            }
        }
    }
}
