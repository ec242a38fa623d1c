using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Allabex.Core.Testing.Data.UI.Tools;
using Allabex.Core.WinViews.UI.Abstract;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Allabex.Core.Multithreading.SynchronizationContexts;

namespace Allabex.DWH2.Testing
{
    public static partial class TestingUtils
    {
        /// <summary>
        /// Поиск и закрытие формы ошибки (с записью ошибки в журнал)
        /// </summary>
        public static void FindErrorForm()
        {
            Allabex.Core.Testing.Tools.TestingUtils.FindErrorForm();
        }

        /// <summary>
        /// Поиск последней открытой видимой формы одного из заданных типов
        /// </summary>
        /// <param name="formTypes">Типы форм</param>
        public static Form GetOpenForms(List<Type> formTypes)
        {
            Form _res = null;
            var _loop = Loop;
            while (_loop > 0)
            {
                _res = Allabex.Core.Testing.Tools.TestingUtils.FindOpenForms(formTypes).FirstOrDefault();
                if (_res != null)
                    break;
                _loop--;
                Thread.Sleep(Pause);
            }
            return _res;
        }

        /// <summary>
        /// Закрытие формы в потоке UI без ожидания (вопрос при закрытии не останавливает тест)
        /// </summary>
        /// <param name="form">Форма</param>
        public static void SynchronizeClose(Form form)
        {
            if (form == null) return;
            MainThreadSynchronizationContext.Send((d) =>
            {
                if (form.IsHandleCreated)
                    form.BeginInvoke((MethodInvoker)form.Close);
            }, null);
            Thread.Sleep(Pause);
        }

        /// <summary>
        /// Чтение текста HTML-файла
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        public static string ReadHtmlText(string fileName)
        {
            return File.ReadAllText(fileName);
        }

        /// <summary>
        /// Ожидание снятия "тумана" с формы
        /// </summary>
        /// <param name="form">Форма</param>
        public static void WaitUnFog(Form form)
        {
            WaitUnFog(form, 60);
        }

        /// <summary>
        /// Долгое ожидание снятия "тумана" с формы
        /// </summary>
        /// <param name="form">Форма</param>
        public static void WaitUnFogLong(Form form)
        {
            WaitUnFog(form, 240);
        }

        private static void WaitUnFog(Form form, int loop)
        {
            var _view = form as WinView;
            while (_view != null && _view.HostContainer.IsFogged && loop-- > 0)
                Thread.Sleep(Pause);
        }

        /// <summary>
        /// Поиск инструмента формы по имени ("Имя" или "Меню|Имя")
        /// </summary>
        /// <param name="form">Форма</param>
        /// <param name="toolName">Имя инструмента</param>
        public static ToolBase Find(Form form, string toolName)
        {
            ToolBase _res = null;
            MainThreadSynchronizationContext.Send((d) =>
            {
                _res = UltraToolbarsManager.FromForm(form).Select(manager => manager.FindTool2(toolName)).FirstOrDefault(tool => tool != null);
            }, null);
            return _res;
        }

        /// <summary>
        /// Поиск инструмента по имени ("Имя" или "Меню|Имя")
        /// </summary>
        /// <param name="manager">Менеджер инструментов</param>
        /// <param name="toolPath">Имя инструмента</param>
        public static ToolBase FindTool2(this UltraToolbarsManager manager, string toolPath)
        {
            var _names = toolPath.Split('|');
            return manager.Tools.FirstOrDefault(tool => tool.Caption == _names.Last()
                && (_names.Length == 1 || tool.OwnerMenu != null && tool.OwnerMenu.Caption == _names[_names.Length - 2]));
        }

        /// <summary>
        /// Клик по инструменту (для пункта меню сначала открывается меню)
        /// </summary>
        /// <param name="tool">Инструмент</param>
        /// <returns>false, если инструмента нет на экране</returns>
        public static bool Clicking(this ToolBase tool)
        {
            if (tool == null) return false;
            if (tool.OwnerMenu != null && GetToolPoint(tool) == null && !tool.OwnerMenu.Clicking()) return false;
            var _point = GetToolPoint(tool);
            if (_point == null) return false;
            // Клик как в ContextMenuClick: на 20 px правее и 5 px ниже левого верхнего угла
            DevicesTools.MouseLeftButtonClick(_point.Value.X + 20, _point.Value.Y + 5);
            WaitTesting();
            FindErrorForm();
            WaitLong();
            return true;
        }

        /// <summary>
        /// Левый верхний угол инструмента на экране (null, если его нет на экране)
        /// </summary>
        private static Point? GetToolPoint(ToolBase tool)
        {
            Point? _point = null;
            MainThreadSynchronizationContext.Send((d) =>
            {
                var _element = tool.UIElement;
                if (_element != null)
                    _point = _element.Control.Parent.PointToScreen(_element.Rect.Location);
            }, null);
            return _point;
        }

        /// <summary>
        /// Завершение приложения
        /// </summary>
        public static void CloseApp()
        {
            MainThreadSynchronizationContext.Send((d) => Application.Exit(), null);
        }

        /// <summary>
        /// Закрытие всех открытых форм, кроме главной
        /// </summary>
        public static void CloseOpenForms()
        {
            Allabex.Core.Testing.Tools.TestingUtils.CloseOpenForms();
        }

        /// <summary>
        /// Выбор контрола и ввод текста
        /// </summary>
        /// <param name="control">Контрол</param>
        /// <param name="text">Текст</param>
        public static void Write(Control control, string text)
        {
            Allabex.Core.Testing.Tools.TestingUtils.Write(control, text);
        }

        /// <summary>
        /// Генерация имени заданной длины
        /// </summary>
        /// <param name="length">Длина имени</param>
        public static string GenerateName(int length)
        {
            return Allabex.Core.Testing.Tools.TestingUtils.GenerateName(length);
        }

        /// <summary>
        /// Генерация текста стандартной длины (1000)
        /// </summary>
        public static string GenerateText()
        {
            return GenerateText(1000);
        }

        /// <summary>
        /// Клик по узлу дерева
        /// </summary>
        /// <param name="tree">Дерево</param>
        /// <param name="node">Узел</param>
        /// <param name="doubleClick">Двойной клик</param>
        /// <param name="checkState">Состояние отметки (Indeterminate - не менять)</param>
        /// <param name="expand">Раскрыть узел</param>
        public static void TreeNodeClick(this UltraTree tree, UltraTreeNode node, bool doubleClick, CheckState checkState = CheckState.Indeterminate, bool expand = false)
        {
            Allabex.Core.Testing.Tools.TestingUtils.TreeNodeClick(tree, node, doubleClick, checkState, expand);
        }

        /// <summary>
        /// Отметка узла дерева
        /// </summary>
        /// <param name="tree">Дерево</param>
        /// <param name="node">Узел</param>
        /// <param name="checkState">Состояние отметки</param>
        public static void TreeNodeCheck(this UltraTree tree, UltraTreeNode node, CheckState checkState = CheckState.Checked)
        {
            Allabex.Core.Testing.Tools.TestingUtils.TreeNodeCheck(tree, node, checkState);
        }

        /// <summary>
        /// Поиск строки UltraWinGrid по значению колонки и клик по ячейке колонки значения (в потоке UI)
        /// </summary>
        /// <param name="grid">UltraWinGrid</param>
        /// <param name="findColumnName">Колонка поиска</param>
        /// <param name="findColumnValue">Значение в колонке поиска</param>
        /// <param name="getterColumnName">Колонка значения</param>
        private static void ClickGridItemInternal(UltraGrid grid, string findColumnName, string findColumnValue, string getterColumnName)
        {
            for (int i = 0; i < grid.Rows.Count; i++)
            {
                var _cells = grid.Rows[i].Cells;
                if (_cells.Any(cell => cell.Column.Key == findColumnName && Convert.ToString(cell.Value) == findColumnValue))
                {
                    var _cell = _cells.FirstOrDefault(cell => cell.Column.Key == getterColumnName);
                    if (_cell != null)
                        grid.ClickToCell(_cell);
                    return;
                }
            }
        }
    }
}
