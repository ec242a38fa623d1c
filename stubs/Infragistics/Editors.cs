// Stand-in for the Infragistics editors and buttons (UltraButton, UltraOptionSet, UltraCheckEditor,
// UltraComboEditor, UltraNumericEditor): the plain WinForms controls under the Infragistics names.
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraButton : Button { }

    public class UltraOptionSet : Panel { }
}

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraCheckEditor : CheckBox { }

    public class UltraComboEditor : ComboBox { }

    public class UltraNumericEditor : NumericUpDown { }
}
