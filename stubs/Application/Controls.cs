// Stand-in for the application's own controls: the list grid (DwhGrid), the styled tree, the property grid with its
// editors (KSStyledPropertyGrid, FormTextEdit, DropDownHolder) and the text editors.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;

namespace Allabex.DWH2.Designer.Controls
{
    /// <summary>The application's list grid: an UltraGrid filling the control.</summary>
    public class DwhGrid : UserControl
    {
        public DwhGrid() { Controls.Add(UltraGrid); }
        public UltraGrid UltraGrid { get; } = new UltraGrid { Dock = DockStyle.Fill };
    }

    public class StyledTree : UltraTree { }
}

namespace Allabex.DWH2.WinViews.Controls
{
    /// <summary>A one-line text editor. Multiline (wrapping) inside: Mono's single-line TextBox measures its whole line
    /// for each typed character, so the steps' 3000 typed letters would take many minutes.</summary>
    public class LabelTextEditor : TextBox
    {
        public LabelTextEditor() { Multiline = true; Height = 22; }
    }

    public class MultilineTextEditor : TextBox
    {
        public MultilineTextEditor() { Multiline = true; ScrollBars = ScrollBars.Vertical; Height = 60; }
    }

    /// <summary>Edits a text in a form: TextBoxQA holds the text, ubOKQA (or Enter) closes it with OK.</summary>
    public class FormTextEdit : Form
    {
        public readonly TextBox TextBoxQA = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
        public readonly UltraButton ubOKQA = new UltraButton { Text = "ОК", Dock = DockStyle.Bottom, Height = 30 };

        public FormTextEdit(string text)
        {
            Text = "Редактирование текста";
            ClientSize = new Size(480, 240);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            TextBoxQA.Text = text;
            ubOKQA.Click += (s, e) => { DialogResult = DialogResult.OK; Close(); };
            AcceptButton = ubOKQA;
            Controls.Add(TextBoxQA);
            Controls.Add(ubOKQA);
        }
    }

    /// <summary>A modal editor of a property, opened by F4 in KSStyledPropertyGrid (and by Mono's "..." button):
    /// put [Editor(typeof(MyEditor), typeof(UITypeEditor))] on the property, MyEditor : FormEditor.</summary>
    public abstract class FormEditor : UITypeEditor
    {
        /// <summary>The form that edits the value; it closes with DialogResult.OK to accept.</summary>
        protected abstract Form CreateForm(object value);

        /// <summary>The new value read from the form after OK.</summary>
        protected abstract object Result(Form form, object value);

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) { return UITypeEditorEditStyle.Modal; }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var service = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            using (var form = CreateForm(value))
            {
                var result = service != null ? service.ShowDialog(form) : form.ShowDialog();
                return result == DialogResult.OK ? Result(form, value) : value;
            }
        }
    }

    /// <summary>Edits a string in a FormTextEdit.</summary>
    public class FormTextEditor : FormEditor
    {
        protected override Form CreateForm(object value) { return new FormTextEdit(value as string); }
        protected override object Result(Form form, object value) { return ((FormTextEdit)form).TextBoxQA.Text; }
    }

    /// <summary>A bool shown and typed as "Да" / "Нет" (a list of two values).</summary>
    public class YesNoConverter : BooleanConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return destinationType == typeof(string) && value is bool ? ((bool)value ? "Да" : "Нет") : base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            return text == "Да" ? true : text == "Нет" ? (object)false : base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>A string property with a list of values: subclass it with the values,
    /// e.g. class Functions : ListConverter { public Functions() : base("Сумма", "Среднее") { } }.</summary>
    public class ListConverter : StringConverter
    {
        private readonly string[] _values;
        public ListConverter(params string[] values) { _values = values; }
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return true; }
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) { return new StandardValuesCollection(_values); }
    }

    /// <summary>The drop-down list of a property's values that F4 opens (Controls[0] is the ListBox). Choosing an
    /// item (click, Enter, or setting SelectedIndex) sets the value and closes the list.</summary>
    public class DropDownHolder : Form
    {
        internal readonly ListBox List = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        internal KSStyledPropertyGrid Grid;
        internal bool Typing;
        internal string Prefix = "";
        private readonly Action<string> _choose;
        private bool _loading = true, _closed;

        internal DropDownHolder(string[] values, string current, Action<string> choose)
        {
            _choose = choose;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Controls.Add(List);
            List.Items.AddRange(values);
            List.SelectedItem = current;
            List.SelectedIndexChanged += (s, e) => { if (!_loading && !Typing) Choose(); };
            Deactivate += (s, e) => { if (!_closed) Close(); };
            FormClosed += (s, e) => _closed = true;
            _loading = false;
        }

        internal void Choose()
        {
            var item = List.SelectedItem as string;
            if (_closed) return;
            Close();
            if (item != null) _choose(item);
        }
    }

    /// <summary>The application's property grid. Mono's PropertyGrid takes no keys, so this grid answers them as the
    /// Windows one does: F4 opens the selected property's editor (a FormEditor, or the DropDownHolder list for a property
    /// whose converter has standard values) or starts typing; typed text, {DEL} (clear), {BACKSPACE}, {ENTER} (set it
    /// through the property's converter), {ESC} (cancel). It shows its object with an item selected.</summary>
    public class KSStyledPropertyGrid : PropertyGrid, IServiceProvider, IWindowsFormsEditorService
    {
        private string _typed; // the text being typed after F4, null while not typing
        private DropDownHolder _holder;

        static KSStyledPropertyGrid()
        {
            MonoSendKeys.Fix();
            Application.AddMessageFilter(new KeyFilter());
        }

        public KSStyledPropertyGrid()
        {
            SelectedObjectsChanged += (s, e) => SelectFirstItem();
            SelectedGridItemChanged += (s, e) => { _typed = null; CloseList(); };
        }

        private void SelectFirstItem()
        {
            if (SelectedGridItem != null && SelectedGridItem.PropertyDescriptor != null) return;
            var root = SelectedGridItem;
            while (root != null && root.Parent != null) root = root.Parent;
            var first = root == null ? null : All(root).FirstOrDefault(i => i.PropertyDescriptor != null);
            if (first != null) first.Select();
        }

        private static System.Collections.Generic.IEnumerable<GridItem> All(GridItem item)
        {
            return new[] { item }.Concat(item.GridItems.Cast<GridItem>().SelectMany(All));
        }

        /// <summary>Handles a key (WM_KEYDOWN: key, or WM_CHAR: c) for this grid or its open list; true when used. Enter,
        /// Esc and Backspace are taken as characters, so that they come after the characters typed before them.</summary>
        private bool OnKey(Keys key, char c)
        {
            if (_holder != null && !_holder.IsDisposed) return ListKey(key, c);
            if (key == Keys.F4) { OpenEditor(); return true; }
            if (_typed == null) return false;
            if (key == Keys.Delete) _typed = "";
            else if (c == '\r') { var text = _typed; _typed = null; SetValue(SelectedGridItem, text); }
            else if (c == '\x1b') _typed = null;
            else if (c == '\b') _typed = _typed.Length > 0 ? _typed.Substring(0, _typed.Length - 1) : "";
            else if (c >= ' ') _typed += c;
            else return key == Keys.None;
            return true;
        }

        private bool ListKey(Keys key, char c)
        {
            var list = _holder.List;
            var index = list.SelectedIndex;
            _holder.Typing = true;
            if (c == '\r') _holder.Choose();
            else if (c == '\x1b') CloseList();
            else if (key == Keys.Delete || key == Keys.F4) _holder.Prefix = "";
            else if (key == Keys.Up || key == Keys.Down) list.SelectedIndex = Math.Max(0, Math.Min(list.Items.Count - 1, index + (key == Keys.Up ? -1 : 1)));
            else if (c >= ' ')
            {
                _holder.Prefix += c;
                var match = list.Items.Cast<string>().FirstOrDefault(v => v.StartsWith(_holder.Prefix, StringComparison.CurrentCultureIgnoreCase));
                if (match != null) list.SelectedItem = match;
            }
            else { _holder.Typing = false; return key == Keys.None; }
            _holder.Typing = false;
            return true;
        }

        private void OpenEditor()
        {
            CloseList();
            _typed = null;
            var item = SelectedGridItem;
            var property = item == null ? null : item.PropertyDescriptor;
            if (property == null || property.IsReadOnly) return;
            var editor = property.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
            var context = item as ITypeDescriptorContext;
            if (editor != null && editor.GetEditStyle(context) == UITypeEditorEditStyle.Modal)
            {
                // Opened after the key is handled, so that the key's own message loop is not nested in the dialog.
                BeginInvoke((Action)(() => SetValue(item, editor.EditValue(context, this, item.Value))));
                return;
            }
            var converter = property.Converter;
            if (converter.GetStandardValuesSupported(context))
            {
                var values = converter.GetStandardValues(context).Cast<object>().Select(v => converter.ConvertToString(context, v)).ToArray();
                _holder = new DropDownHolder(values, converter.ConvertToString(context, item.Value), v => SetValue(item, v)) { Grid = this };
                var at = PointToScreen(new Point(Width / 3, 40));
                _holder.Bounds = new Rectangle(at, new Size(Width * 2 / 3, Math.Min(200, values.Length * 18 + 6)));
                _holder.Show(FindForm()); // shown at once: SelectGridItem looks for it right after F4
                return;
            }
            Focus(); // the keys that follow come to the grid itself
            _typed = converter.ConvertToString(context, item.Value) ?? "";
        }

        private void CloseList()
        {
            if (_holder != null && !_holder.IsDisposed && _holder.Visible) _holder.Close();
            _holder = null;
        }

        /// <summary>Sets the selected property's value (a string goes through the property's converter).</summary>
        private void SetValue(GridItem item, object value)
        {
            var property = item == null ? null : item.PropertyDescriptor;
            if (property == null) return;
            try
            {
                if (value is string && property.PropertyType != typeof(string))
                    value = property.Converter.ConvertFromString(item as ITypeDescriptorContext, CultureInfo.CurrentCulture, (string)value);
                var owner = item.Parent != null && item.Parent.PropertyDescriptor != null ? item.Parent.Value : SelectedObject;
                property.SetValue(owner, value);
            }
            catch (Exception)
            {
                // a text the converter does not take leaves the value as it was
            }
            BeginInvoke((Action)Refresh); // later: a closed list may still be on screen now
        }

        object IServiceProvider.GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog) { return dialog.ShowDialog(FindForm()); }
        void IWindowsFormsEditorService.DropDownControl(Control control) { }
        void IWindowsFormsEditorService.CloseDropDown() { }

        /// <summary>Sends the keys of a grid (and of its open list) to that grid.</summary>
        private class KeyFilter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg != 0x100 && m.Msg != 0x102) return false; // WM_KEYDOWN, WM_CHAR
                var control = Control.FromChildHandle(m.HWnd);
                KSStyledPropertyGrid grid = null;
                for (var c = control; c != null && grid == null; c = c.Parent)
                    grid = c as KSStyledPropertyGrid ?? (c as DropDownHolder)?.Grid;
                if (grid == null) return false;
                return m.Msg == 0x100 ? grid.OnKey((Keys)(int)m.WParam, '\0') : grid.OnKey(Keys.None, (char)(int)m.WParam);
            }
        }
    }

    /// <summary>Mono's SendKeys sends a key as its virtual-key code and a character as its code, and finds the X key of
    /// both in one table, so "{F4}" arrives as "s", "{DEL}" as ".", "{ESC}" as nothing, and a character above 255 (any
    /// Cyrillic letter) throws and leaves the rest of the keys queued for the next call. Fix: the named keys that
    /// collide get codes above 255 mapped to their X keysyms, and the table grows to 65536 entries (such a character
    /// then sends Shift: it types nothing).</summary>
    internal static class MonoSendKeys
    {
        private static bool _done;

        internal static void Fix()
        {
            if (_done) return;
            _done = true;
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
            var keyboard = typeof(Control).Assembly.GetType("System.Windows.Forms.X11Keyboard");
            var words = typeof(SendKeys).GetField("keywords", flags)?.GetValue(null) as Hashtable;
            var field = keyboard?.GetField("nonchar_vkey_key", flags);
            var toKeysym = field?.GetValue(null) as int[];
            var toVkey = keyboard?.GetField("nonchar_key_vkey", flags)?.GetValue(null) as int[];
            if (words == null || toKeysym == null || toVkey == null) return; // not Mono on X11
            var table = Enumerable.Repeat(0xFFE1, 0x10000).ToArray(); // Shift_L: a key that types nothing
            toKeysym.CopyTo(table, 0);
            foreach (var name in words.Keys.Cast<string>().ToList())
            {
                var vk = (int)words[name];
                var keysym = Enumerable.Range(0, 256).LastOrDefault(k => toVkey[k] == vk && (k < 0x80 || k > 0x9f)); // not the keypad
                if (vk >= 0x100 || toKeysym[vk] != 0 || keysym == 0) continue;
                words[name] = 0x100 | vk;
                table[0x100 | vk] = 0xFF00 | keysym;
            }
            field.SetValue(null, table);
        }
    }
}
