// Stand-in for the application's settings forms opened from the menu "Настройки" (plain forms that open and close).
using System.Drawing;
using System.Windows.Forms;
using Allabex.Core.WinViews.UI.Abstract;

namespace Allabex.Meta.WinViews.UI
{
    internal static class PlainForm
    {
        /// <summary>Gives a plain form its title, a size and one line of text.</summary>
        internal static void Fill(Form form, string title, string text)
        {
            form.Text = title;
            form.ClientSize = new Size(560, 360);
            form.StartPosition = FormStartPosition.CenterParent;
            form.ShowInTaskbar = false;
            form.Controls.Add(new Label { Text = text, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }
    }

    public class ObjSettingsView : WinView { public ObjSettingsView() { PlainForm.Fill(this, "Настройки", "Настройки объектов"); } }

    public class FormConfigurationEdit2 : Form { public FormConfigurationEdit2() { PlainForm.Fill(this, "Параметры", "Параметры приложения"); } }

    public class DocumentEditView : WinView { public DocumentEditView(string title) { PlainForm.Fill(this, title, title); } }

    /// <summary>A list of documents of one kind (users, groups of users, templates of users).</summary>
    public class DocumentListView : WinView { public DocumentListView(string title) { PlainForm.Fill(this, title, "Список: " + title); } }

    public class ArmsView : WinView { public ArmsView() { PlainForm.Fill(this, "АРМы", "Автоматизированные рабочие места"); } }
}

namespace Allabex.Core.WinViews.UI.Password
{
    public class ChangePasswordView : Form { public ChangePasswordView() { Allabex.Meta.WinViews.UI.PlainForm.Fill(this, "Изменение пароля", "Изменение пароля"); } }
}
