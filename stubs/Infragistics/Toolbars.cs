// Stand-in for the Infragistics UltraToolbarsManager and its tools (built on a WinForms ToolStrip with
// ToolStripButton / ToolStripDropDownButton items and ToolStripMenuItem menu items).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

    public class ToolClickEventArgs : EventArgs
    {
        internal ToolClickEventArgs(ToolBase tool) { Tool = tool; }
        public ToolBase Tool { get; }
    }

    public class UltraToolbarsManager : Component
    {
        internal readonly ToolStrip Strip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, CanOverflow = false, ShowItemToolTips = false };
        private readonly List<ToolBase> _tools = new List<ToolBase>();

        /// <summary>Puts the manager's tool strip, docked Top, into the container.</summary>
        public UltraToolbarsManager(Control dockWithinContainer)
        {
            DockWithinContainer = dockWithinContainer;
            Strip.Tag = this;
            dockWithinContainer.Controls.Add(Strip);
            Strip.SendToBack();
        }

        public Control DockWithinContainer { get; }

        /// <summary>Every tool, the items inside menus included.</summary>
        public IEnumerable<ToolBase> Tools { get { return _tools.ToArray(); } }

        public ButtonTool AddButton(string caption) { return Add(new ButtonTool(this, null, new ToolStripButton(caption))); }

        public PopupMenuTool AddMenu(string caption) { return Add(new PopupMenuTool(this, new ToolStripDropDownButton(caption))); }

        public event ToolClickEventHandler ToolClick;

        /// <summary>The managers whose DockWithinContainer is the form or a control inside it.</summary>
        public static IEnumerable<UltraToolbarsManager> FromForm(Form form)
        {
            return All(form).Select(c => c.Tag as UltraToolbarsManager).Where(m => m != null).ToList();
        }

        private static IEnumerable<Control> All(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        internal T Add<T>(T tool) where T : ToolBase
        {
            _tools.Add(tool);
            if (tool.OwnerMenu == null) Strip.Items.Add(tool.Item);
            else ((ToolStripDropDownItem)tool.OwnerMenu.Item).DropDownItems.Add(tool.Item);
            if (tool is ButtonTool) tool.Item.Click += (s, e) => ToolClick?.Invoke(this, new ToolClickEventArgs(tool));
            return tool;
        }
    }

    public abstract class ToolBase
    {
        internal readonly ToolStripItem Item;

        internal ToolBase(UltraToolbarsManager manager, PopupMenuTool owner, ToolStripItem item)
        {
            ToolbarsManager = manager; OwnerMenu = owner; Item = item;
        }

        public string Caption { get { return Item.Text; } }
        public UltraToolbarsManager ToolbarsManager { get; }

        /// <summary>The menu the tool is in, or null for a tool on the strip.</summary>
        public PopupMenuTool OwnerMenu { get; }

        /// <summary>Control = the manager's strip; Rect = the tool's rectangle in the client coordinates of
        /// the strip's parent (for a menu item too, whose menu is a window of its own). Null while not on screen.</summary>
        public UIElement UIElement
        {
            get
            {
                var strip = ToolbarsManager.Strip;
                var owner = Item.Owner;
                if (owner == null || strip.Parent == null || !Item.Visible || !owner.Visible || !strip.Visible) return null;
                var screen = owner.PointToScreen(Item.Bounds.Location);
                return new UIElement(strip, new Rectangle(strip.Parent.PointToClient(screen), Item.Bounds.Size));
            }
        }
    }

    public class ButtonTool : ToolBase
    {
        internal ButtonTool(UltraToolbarsManager manager, PopupMenuTool owner, ToolStripItem item) : base(manager, owner, item) { }
    }

    public class PopupMenuTool : ToolBase
    {
        internal PopupMenuTool(UltraToolbarsManager manager, ToolStripItem item) : base(manager, null, item) { }

        public ButtonTool AddButton(string caption)
        {
            return ToolbarsManager.Add(new ButtonTool(ToolbarsManager, this, new ToolStripMenuItem(caption)));
        }
    }
}
