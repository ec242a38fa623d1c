// Stand-in for the application's view base (WinView and its host container) and for the application's namespaces
// that the plug-in imports without using a type of them.
using System.Windows.Forms;

namespace Allabex.Core.WinViews.Abstract.WinHostContainer
{
    /// <summary>The container a view lives in: IsFogged is true while the view is busy (the steps wait for it);
    /// a form set as NestedForm is shown inside the container.</summary>
    public class WinHostContainer : Panel
    {
        private Form _nestedForm;
        public bool IsFogged { get; set; }

        public Form NestedForm
        {
            get { return _nestedForm; }
            set
            {
                if (_nestedForm != null) Controls.Remove(_nestedForm);
                _nestedForm = value;
                if (value == null) return;
                value.TopLevel = false;
                value.FormBorderStyle = FormBorderStyle.None;
                value.Dock = DockStyle.Fill;
                Controls.Add(value);
                value.Show();
            }
        }
    }
}

namespace Allabex.Core.WinViews.UI.Abstract
{
    /// <summary>Base of the application's views that have a host container.</summary>
    public class WinView : Form
    {
        public WinView() { Size = new System.Drawing.Size(900, 600); StartPosition = FormStartPosition.CenterScreen; }

        public Allabex.Core.WinViews.Abstract.WinHostContainer.WinHostContainer HostContainer { get; } =
            new Allabex.Core.WinViews.Abstract.WinHostContainer.WinHostContainer();
    }
}

namespace Allabex.Core.DomainModels.Framework { internal class Placeholder { } }
namespace Allabex.Framework.DomainModels { internal class Placeholder { } }
namespace Allabex.Core.WinViews.DataBind { internal class Placeholder { } }
namespace Allabex.Core.WinViews.UI.Tools { internal class Placeholder { } }
namespace Allabex.Core.WinViews.UI.Views.Filter { internal class Placeholder { } }
