// Stand-in for the Infragistics UltraTree control (built on WinForms TreeView, check boxes shown).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public class UltraTree : Control
    {
        internal readonly TreeView View = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true, HideSelection = false };

        public UltraTree()
        {
            Nodes = new TreeNodesCollection(View.Nodes, null);
            Controls.Add(View);
            // Mono's TreeView selects its first node by itself when it gets the focus (action Unknown): refused,
            // so that only a click or a key selects a node, as in the UltraTree.
            View.BeforeSelect += (s, e) => e.Cancel = e.Action == TreeViewAction.Unknown;
            View.AfterSelect += (s, e) => AfterSelect?.Invoke(this, EventArgs.Empty);
        }

        public TreeNodesCollection Nodes { get; }

        /// <summary>The selected node, or null.</summary>
        public UltraTreeNode ActiveNode { get { var n = View.SelectedNode; return n != null && n.TreeView == View ? (UltraTreeNode)n.Tag : null; } }

        public event EventHandler AfterSelect;
    }

    public class TreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly TreeNodeCollection _nodes;
        private readonly TreeNode _owner;

        internal TreeNodesCollection(TreeNodeCollection nodes, TreeNode owner) { _nodes = nodes; _owner = owner; }

        public int Count { get { return _nodes.Count; } }
        public UltraTreeNode this[int index] { get { return (UltraTreeNode)_nodes[index].Tag; } }

        public UltraTreeNode Add(string text)
        {
            var node = new UltraTreeNode(text);
            Add(node);
            return node;
        }

        /// <summary>Adds the node; its parent and the node's own subtree are expanded.</summary>
        public void Add(UltraTreeNode node)
        {
            _nodes.Add(node.Node);
            node.Node.ExpandAll();
            _owner?.Expand();
        }

        public void Remove(UltraTreeNode node) { _nodes.Remove(node.Node); }
        public void Clear() { _nodes.Clear(); }

        public IEnumerator<UltraTreeNode> GetEnumerator()
        {
            foreach (TreeNode n in _nodes) yield return (UltraTreeNode)n.Tag;
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class UltraTreeNode
    {
        internal readonly TreeNode Node;

        public UltraTreeNode(string text)
        {
            Node = new TreeNode(text) { Tag = this };
            Nodes = new TreeNodesCollection(Node.Nodes, Node);
        }

        public string Text { get { return Node.Text; } set { Node.Text = value; } }
        public object Tag { get; set; }
        public TreeNodesCollection Nodes { get; }
        public int Index { get { return Node.Index; } }
        public UltraTreeNode Parent { get { return Node.Parent?.Tag as UltraTreeNode; } }

        /// <summary>The texts from the root down to this node, joined with "\".</summary>
        public string FullPath { get { return Parent == null ? Text : Parent.FullPath + "\\" + Text; } }

        /// <summary>The tree the node is in, or null.</summary>
        public UltraTree Control { get { return Node.TreeView?.Parent as UltraTree; } }

        public CheckState CheckedState
        {
            get { return Node.Checked ? CheckState.Checked : CheckState.Unchecked; }
            set { Node.Checked = value != CheckState.Unchecked; }
        }

        /// <summary>The node's rectangle in the tree's client coordinates (empty when not in a tree).</summary>
        public Rectangle Bounds
        {
            get
            {
                var tree = Control;
                if (tree == null) return Rectangle.Empty;
                var b = Node.Bounds;
                return new Rectangle(tree.PointToClient(tree.View.PointToScreen(b.Location)), b.Size);
            }
        }

        /// <summary>Expands the parents and scrolls the tree to the node.</summary>
        public void BringIntoView() { Node.EnsureVisible(); }
    }
}
