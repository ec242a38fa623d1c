using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Allabex.DWH2.DataModel.Data;
using Allabex.DWH2.Designer.Controls;
using Allabex.DWH2.WinViews.EntityItem;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace Allabex.DWH2.Testing.Tests
{
    /// <summary>The own TestingUtils rules the steps rest on.</summary>
    public class TestingUtilsRulesTests
    {
        private static UltraTreeNode Add(TreeNodesCollection nodes, string text, object tag = null)
        {
            var node = nodes.Add(text);
            node.Tag = tag;
            return node;
        }

        private static EntityItemAttributeTag Tag(bool isAttribute)
        {
            return new EntityItemAttributeTag { IsAttribute = isAttribute };
        }

        /// <summary>A node matching the path is taken unless its EntityItemAttributeTag's IsAttribute differs.</summary>
        [Fact]
        public void FindNodeByFullPath_MatchesPathAndIsAttributeOfTaggedNodes()
        {
            var tree = new UltraTree();
            Assert.Null(tree.FindNodeByFullPath("Root", false));
            var root = Add(tree.Nodes, "Root");
            var entity = Add(root.Nodes, "Dup", Tag(false));
            var attribute = Add(root.Nodes, "Dup", Tag(true));
            var plain = Add(root.Nodes, "Plain");
            var leaf = Add(plain.Nodes, "Leaf", Tag(true));

            Assert.Same(attribute, tree.FindNodeByFullPath(@"Root\Dup", true));
            Assert.Same(entity, tree.FindNodeByFullPath(@"Root\Dup", false));
            Assert.Same(plain, tree.FindNodeByFullPath(@"Root\Plain", true));
            Assert.Same(leaf, tree.FindNodeByFullPath(@"Root\Plain\Leaf", true));
            Assert.Null(tree.FindNodeByFullPath(@"Root\Plain\Leaf", false));
            Assert.Null(tree.FindNodeByFullPath("Leaf", true));
        }

        /// <summary>Any top-level node can be picked: a single one, the first and the last too.</summary>
        [Fact]
        public void FindRandomNode_CanPickEveryTopLevelNode()
        {
            var tree = new UltraTree();
            var first = Add(tree.Nodes, "A");
            Assert.Same(first, tree.FindRandomNode());
            Add(tree.Nodes, "B");
            Add(tree.Nodes, "C");

            var picked = new HashSet<UltraTreeNode>();
            // A new Random is seeded from the clock, so the tries are some milliseconds apart.
            for (int i = 0; i < 200 && picked.Count < 3; i++, Thread.Sleep(16))
                picked.Add(tree.FindRandomNode());
            Assert.Equal(3, picked.Count);
        }

        /// <summary>"{+}" (as the designer writes it) means "+"; the first node in depth-first order wins.</summary>
        [Fact]
        public void FindNodeByText_ReadsBracedPlusAndTakesTheFirstDepthFirst()
        {
            var tree = new UltraTree();
            Assert.Null(tree.FindNodeByText("a"));
            var first = Add(Add(tree.Nodes, "A").Nodes, "B+C");
            Add(tree.Nodes, "B+C");

            Assert.Same(first, tree.FindNodeByText("B{+}C"));
            Assert.Same(first, tree.FindNodeByText("B+C"));
            Assert.Null(tree.FindNodeByText("B{+}D"));
        }

        /// <summary>Up to 30 characters the name stays whole; longer, its first 29 and "..."; then "(ID=n)".</summary>
        [Fact]
        public void GetName_ShortensNamesLongerThan30()
        {
            var name30 = new string('a', 30);

            Assert.Equal("\"" + name30 + "\"(ID=7)", new NamedRow { Name = name30, Id = 7 }.GetName());
            Assert.Equal("\"" + name30.Remove(29) + "...\"(ID=8)", new NamedRow { Name = name30 + "b", Id = 8 }.GetName());
        }

        [Fact]
        public void SelectRandomItem_OnAnEmptyGridSelectsNothing()
        {
            var grid = new DwhGrid();
            grid.UltraGrid.DataSource = new NamedRow[0];
            string name;
            NamedRow row;

            Assert.False(grid.SelectRandomItem(out name));
            Assert.Null(name);
            Assert.False(grid.SelectRandomItem(out row));
            Assert.Null(row);
        }

        private class Settings
        {
            [Category("B")] public string Name { get; set; }
            [Category("A")] public Size Size { get; set; }
            [Category("A")] public int Count { get; set; }
        }

        /// <summary>From the root whatever item is selected, in preorder (each item before its children); none without a selection.</summary>
        [Fact]
        public void EnumerateAllItems_WalksFromTheRootInPreorder()
        {
            var grid = new PropertyGrid();
            Assert.Empty(grid.EnumerateAllItems());
            var settings = new Settings();
            grid.SelectedObject = settings;
            Assert.Equal("Count", grid.SelectedGridItem.Label);

            Assert.Equal(new[] { settings.ToString(), "A", "Count", "Size", "Height", "Width", "B", "Name" }, grid.EnumerateAllItems().Select(i => i.Label));
        }
    }
}
