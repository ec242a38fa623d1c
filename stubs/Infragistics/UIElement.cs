// Stand-in for Infragistics.Win.UIElement: where a tool or a grid cell is drawn (a control and a rectangle).
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public class UIElement
    {
        internal UIElement(Control control, Rectangle rect) { Control = control; Rect = rect; }

        /// <summary>For a tool: the tool strip; Rect is then in the client coordinates of Control.Parent.</summary>
        public Control Control { get; }
        public Rectangle Rect { get; }
    }
}

namespace Infragistics.Shared
{
    // Four files of src/ import this namespace and use nothing from it: it only has to exist.
    internal class Placeholder { }
}
