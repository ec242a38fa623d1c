/*
 * Tests the random node choice in DocumentTestingUtils by reaching its private nested RandomTree
 * through reflection. Tree builds the input, whose top level mixes attribute, reference, level and
 * untagged nodes. Draw constructs a RandomTree over that input, calls Nexts and unwraps each drawn
 * node. The test checks that up to six attribute nodes come first, then up to three reference
 * nodes, with none repeated, and that with fewer candidates each one is drawn exactly once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Allabex.DWH2.WinViews.Controls.Designers.DocumentDesigner;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace Allabex.DWH2.Testing.Tests
{
    /// <summary>The random draw of AttributesVerification (its private RandomTree, made as AttributesVerification makes it).</summary>
    public class DocumentTestingUtilsTests
    {
        /// <summary>The nodes new RandomTree(nodes).Nexts() draws (the constructor's defaults as declared).</summary>
        private static List<UltraTreeNode> Draw(TreeNodesCollection nodes)
        {
            var type = typeof(DocumentTestingUtils).GetNestedType("RandomTree", BindingFlags.NonPublic);
            var constructor = type.GetConstructors().Single();
            // The first parameter gets the nodes and every later one gets its declared default, so
            // this relies on exactly one public constructor whose other parameters all have
            // defaults.
            var arguments = constructor.GetParameters().Select(p => p.Position == 0 ? nodes : p.DefaultValue).ToArray();
            var drawn = (IEnumerable)type.GetMethod("Nexts").Invoke(constructor.Invoke(arguments), null);
            // Nexts yields wrapper objects whose type is not visible here, so each one's Node
            // property is read by reflection on its runtime type.
            return drawn.Cast<object>().Select(n => (UltraTreeNode)n.GetType().GetProperty("Node").GetValue(n)).ToList();
        }

        private static TreeNodesCollection Tree(int typed, int references)
        {
            var nodes = new UltraTree().Nodes;
            for (int i = 0; i < typed; i++)
            {
                var node = nodes.Add("t" + i);
                node.Tag = new AttributeDetail();
                // Each attribute node gets a child that is also an attribute. The asserts accept
                // only names starting with "t" or "r", so drawing such a deeper node would fail
                // the test.
                node.Nodes.Add("deeper").Tag = new AttributeDetail();
            }
            for (int i = 0; i < references; i++) nodes.Add("r" + i).Tag = new NativeReferenceDetail();
            nodes.Add("l").Tag = new LevelDetail();
            nodes.Add("plain");
            return nodes;
        }

        [Fact]
        public void Nexts_DrawsAtMost6TypedThen3ReferenceTopLevelNodesNoneTwice()
        {
            // With 7 attribute and 4 reference candidates, both caps are exceeded, so exactly 6 +
            // 3 = 9 nodes must come out and the level and untagged nodes never count. The check
            // runs 20 times because the draw is random.
            var nodes = Tree(7, 4);
            for (int run = 0; run < 20; run++)
            {
                var drawn = Draw(nodes);

                Assert.Equal(9, drawn.Count);
                Assert.Equal(9, drawn.Distinct().Count());
                Assert.All(drawn.Take(6), n => Assert.StartsWith("t", n.Text));
                Assert.All(drawn.Skip(6), n => Assert.StartsWith("r", n.Text));
            }

            // Fewer candidates than asked for: each is drawn once, and nothing else.
            var few = Draw(Tree(2, 1)).Select(n => n.Text).ToList();
            // The order among the drawn attribute nodes is random, so they are sorted before
            // comparing.
            Assert.Equal(new[] { "t0", "t1" }, few.Take(2).OrderBy(t => t));
            Assert.Equal(new[] { "r0" }, few.Skip(2));
        }
    }
}
