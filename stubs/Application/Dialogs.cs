// Stand-in for the application's dialogs: the question box (ChooseForm), the HTML report window (HtmlForm) and the
// error message box (ExceptionMessageBoxForm2).
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.Misc;

namespace Allabex.Core.WinViews.Forms
{
    /// <summary>A question with buttons "Да", "Нет", "ОК" (Cyrillic), "Отмена"; a click closes it with the matching result.</summary>
    public class ChooseForm : Form
    {
        public const string Yes = "Да", No = "Нет", Ok = "ОК", Cancel = "Отмена";
        public readonly FlowLayoutPanel Panelbutton = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };

        public ChooseForm(string text, params string[] buttons)
        {
            Text = "Вопрос";
            ClientSize = new Size(420, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            Controls.Add(Panelbutton);
            foreach (var caption in buttons)
            {
                var button = new Button { Text = caption, Width = 90 };
                var result = caption == Yes ? DialogResult.Yes : caption == No ? DialogResult.No : caption == Ok ? DialogResult.OK : DialogResult.Cancel;
                button.Click += (s, e) => { DialogResult = result; Close(); };
                Panelbutton.Controls.Add(button);
            }
        }

        /// <summary>Shows the question modally above the owner and returns the answer (Cancel when closed unanswered).</summary>
        public static DialogResult Ask(IWin32Window owner, string text, params string[] buttons)
        {
            using (var form = new ChooseForm(text, buttons)) return form.ShowDialog(owner);
        }
    }

    /// <summary>The browser part of HtmlForm: shows the page's text; TestingFileName is the html file it shows.</summary>
    public class HtmlBrowser : TextBox
    {
        public string TestingFileName { get; set; }
    }

    /// <summary>An HTML page (a printed list, a report of an operation); "Закрыть" and "Игнорировать" close it.</summary>
    public class HtmlForm : Form
    {
        public readonly HtmlBrowser HtmlBrowser = new HtmlBrowser { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
        public readonly UltraButton btnCloseQA = new UltraButton { Text = "Закрыть", Width = 110 };
        public readonly UltraButton btnIgnoreQA = new UltraButton { Text = "Игнорировать", Width = 110 };

        public HtmlForm(string title, string html)
        {
            Text = title;
            ClientSize = new Size(640, 420);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            HtmlBrowser.TestingFileName = Path.Combine(Path.GetTempPath(), "HtmlForm_" + Guid.NewGuid().ToString("N") + ".html");
            File.WriteAllText(HtmlBrowser.TestingFileName, html);
            HtmlBrowser.Text = html;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(btnCloseQA);
            buttons.Controls.Add(btnIgnoreQA);
            btnCloseQA.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            btnIgnoreQA.Click += (s, e) => { DialogResult = DialogResult.Ignore; Close(); };
            Controls.Add(HtmlBrowser);
            Controls.Add(buttons);
        }

        /// <summary>Shows an HTML page above the owner (not modal) and returns it.</summary>
        public static HtmlForm ShowHtml(Form owner, string title, string html)
        {
            var form = new HtmlForm(title, html);
            form.Show(owner);
            return form;
        }
    }

    /// <summary>The application's error box: shows an error text (the framework logs and closes it).</summary>
    public class ExceptionMessageBoxForm2 : Form
    {
        public ExceptionMessageBoxForm2(string message)
        {
            Text = "Ошибка";
            ClientSize = new Size(480, 200);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new TextBox { Text = message, Multiline = true, ReadOnly = true, Dock = DockStyle.Fill });
        }

        /// <summary>Shows an error text above the owner (not modal).</summary>
        public static void ShowError(Form owner, string message) { new ExceptionMessageBoxForm2(message).Show(owner); }
    }
}
