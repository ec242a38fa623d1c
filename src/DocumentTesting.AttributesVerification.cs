/*
 * Runs a UI test of the document designer. It draws a random sample of top-level structure-tree
 * nodes by category, with no node drawn twice. For each drawn node that the view's Include
 * accepts, it clicks the node and fills the attribute property grid with a fixed set of values.
 * RandomTree sorts the top-level nodes into index lists by the type of their Tag when it is built.
 * Its lazy Nexts sequence draws from those lists while AttributesVerification iterates, so node
 * selection and UI actions interleave. Progress is reported as text through
 * ProcessUtils.SendProcessInfo.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Allabex.Core.Testing.Tools;
using Allabex.DWH2.Testing.WinViews;
using Allabex.DWH2.WinViews.Controls;
using Allabex.DWH2.WinViews.Controls.Designers.DocumentDesigner;

namespace Allabex.DWH2.Testing
{
    internal static class DocumentTestingUtils
    {
        private static void Info(string text)
        {
            ProcessUtils.SendProcessInfo(text);
        }

        private static List<string> FindAllNodes(UltraTree tree)
        {
            return FindNodes(tree.Nodes, new List<string>());
        }

        private static List<string> FindNodes(TreeNodesCollection nodes, List<string> pathes)
        {
            foreach (var node in nodes)
            {
                if (node.Tag is NativeAttributeDetail)
                {
                    pathes.Add(node.FullPath);
                }
                else if (node.Tag is NativeReferenceDetail)
                {
                    pathes.Add(node.FullPath);
                }

                if (node.Nodes.Count > 0)
                {
                    pathes = FindNodes(node.Nodes, pathes);
                }
            }

            return pathes;
        }

        internal static void AttributesVerification(this DocumentDesignerViewTest documentView)
        {
            var tree = documentView.StructureTree;
            // Only the root level of the tree is sampled, with the default quotas of six typed,
            // three reference and no level nodes.
            var randomTree = new RandomTree(tree.Nodes);
            var grid = documentView.AttributePropertyGrid;

            var configured = 0;
            // Nexts is lazy, so each node is drawn only when the loop asks for the next one;
            // configured counts only the nodes Include accepted, so it can be lower than the
            // number drawn.
            foreach (var random in randomTree.Nexts())
            {
                var node = random.Node;
                if (documentView.Include(node))
                {
                    // The node is clicked before the long wait and again after it, and the grid is
                    // filled only after the second click.
                    tree.TreeNodeClick(node, false);

                    TestingUtils.WaitLong();

                    Info($"Настраиваем атрибут \"{node.FullPath}\"");
                    tree.TreeNodeClick(node, false);
                    ProprtyGridCellsVerification(grid);
                    configured += 1;
                }
            }

            Info($"Всего настроено {configured} атрибутов.");
        }

        /// <summary>
        /// Fills the grid items by their labels in a fixed order. Each numeric field gets its own
        /// Random().Next(10), a value from 0 to 9, so the minimum and maximum are chosen
        /// independently of each other.
        /// </summary>
        private static void ProprtyGridCellsVerification(KSStyledPropertyGrid grid)
        {
            Info(@"Выбираем произвольное значение для поля ""Справочник"".");
            grid.SelectGridItem("Справочник");

            Info(@"Выбираем произвольное значение для поля ""Агрегирующая функция"".");
            grid.SelectGridItem("Агрегирующая функция");

            Info(@"Устанавливаем максимальный размер.");
            grid.SetCellValue("Максимальный размер", new Random().Next(10).ToString(CultureInfo.InvariantCulture));

            Info(@"Устанавливаем минимальный размер.");
            grid.SetCellValue("Минимальный размер", new Random().Next(10).ToString(CultureInfo.InvariantCulture));

            Info(@"Устанавливаем максимальное значение.");
            grid.SetCellValue("Максимальное значение", new Random().Next(10).ToString(CultureInfo.InvariantCulture));

            Info(@"Устанавливаем минимальное значение.");
            grid.SetCellValue("Минимальное значение", new Random().Next(10).ToString(CultureInfo.InvariantCulture));

            Info(@"Заполняем поле ""Наименование"" произвольным текстом.");
            // The name is the fixed prefix plus one digit; a draw of 7 gives
            // "НаименованиеАтрибута7".
            grid.SetCellValueInFormText("Наименование", "НаименованиеАтрибута" + new Random().Next(10));

            Info(@"Устанавливаем признак ""Вычисляемый"".");
            grid.SetCellValue("Вычисляемый", "Нет");

            Info(@"Устанавливаем признак ""Автогенерация"".");
            grid.SetCellValue("Автогенерация", "Да");

            Info(@"Заполняем поле ""Маска ввода"" произвольным текстом.");
            grid.SetCellValue("Маска ввода", Allabex.Core.Testing.Tools.TestingUtils.GenerateName(1000));

            Info(@"Устанавливаем признак ""Скрытый"".");
            grid.SetCellValue("Скрытый", "Нет");

            Info(@"Устанавливаем признак ""Протокол"".");
            grid.SetCellValue("Протокол", "Да");
        }

        /// <summary>
        /// Draws top-level nodes at random, without repetition, by category. typed, reference and
        /// level set how many draws each category gets. A category with fewer nodes than its quota
        /// yields all of its nodes and then stops; for example, 4 typed nodes with the default
        /// quota of 6 yield 4 typed nodes.
        /// </summary>
        private class RandomTree
        {
            private readonly int _typed;
            private readonly int _reference;
            private readonly int _level;
            private readonly TreeNodesCollection _nodes;

            /// <summary>
            /// Positions within _nodes, captured at construction. Draws remove entries, so the
            /// lists shrink, and a second pass over Nexts sees only what is left.
            /// </summary>
            private readonly List<int> _typedNodes;
            private readonly List<int> _referenceNodes;
            private readonly List<int> _levelNodes;

            public RandomTree(TreeNodesCollection nodes, int typed = 6, int reference = 3, int level = 0)
            {
                _nodes = nodes;
                _typed = typed;
                _reference = reference;
                _level = level;

                _typedNodes = new List<int>();
                _referenceNodes = new List<int>();
                _levelNodes = new List<int>();

                // Each node goes into at most one list, tested in this order; nodes with any other
                // Tag, or none, are never drawn.
                foreach (var node in _nodes)
                {
                    if (node.Tag is AttributeDetail)
                    {
                        _typedNodes.Add(node.Index);
                    }
                    else if (node.Tag is NativeReferenceDetail)
                    {
                        _referenceNodes.Add(node.Index);
                    }
                    else if (node.Tag is LevelDetail)
                    {
                        _levelNodes.Add(node.Index);
                    }
                }
            }

            /// <summary>
            /// Yields all typed draws first, then reference, then level. A null draw from an
            /// exhausted list fails the pattern match and is skipped rather than ending the
            /// sequence.
            /// </summary>
            public IEnumerable<RandomNode> Nexts()
            {
                for (var i = 0; i < _typed; i++)
                {
                    if (NextTyped() is RandomNode node)
                    {
                        yield return node;
                    }
                }

                for (var i = 0; i < _reference; i++)
                {
                    if (NextReference() is RandomNode node)
                    {
                        yield return node;
                    }
                }

                for (var i = 0; i < _level; i++)
                {
                    if (NextLevel() is RandomNode node)
                    {
                        yield return node;
                    }
                }
            }


            private RandomNode NextTyped()
            {
                return Next<RandomTypedNode>(_nodes, _typedNodes);
            }

            private RandomNode NextReference()
            {
                return Next<RandomReferenceNode>(_nodes, _referenceNodes);
            }

            private RandomNode NextLevel()
            {
                return Next<RandomLevelNode>(_nodes, _levelNodes);
            }

            /// <summary>
            /// Returns null when the list is empty. Otherwise it picks a uniform position in the
            /// remaining list, fetches the node at that index, and removes the index so it can't be
            /// drawn again. The stored indices assume the collection hasn't changed since
            /// construction.
            /// </summary>
            private static TNode Next<TNode>(TreeNodesCollection nodes, List<int> indexes)
                where TNode : RandomNode, new()
            {
                if (!indexes.Any())
                {
                    return null;
                }

                var index = indexes[new Random().Next(indexes.Count)];
                var node = nodes[index];
                indexes.Remove(index);

                // The new() constraint lets the category subclass be created here, and Initialize
                // binds it to the tree node.
                var result = new TNode();
                result.Initialize(node);
                return result;
            }
        }

        /// <summary>
        /// The subclasses add no members; they only mark which category a draw came from.
        /// </summary>
        private class RandomTypedNode : RandomNode
        { }

        private class RandomReferenceNode : RandomNode
        { }

        private class RandomLevelNode : RandomNode
        { }

        private abstract class RandomNode
        {
            /// <summary>
            /// Set only through Initialize, so it stays null until a draw binds it.
            /// </summary>
            public UltraTreeNode Node { get; private set; }

            public virtual void Initialize(UltraTreeNode node)
            {
                Node = node;
            }
        }
    }
}
