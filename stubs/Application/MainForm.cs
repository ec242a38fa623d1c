// Stand-in for the application's main window: the menus "Обработка" and "Настройки" that open its views.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.WinViews.UI.Password;
using Allabex.DWH2.DataModel.Data;
using Allabex.DWH2.Dynamic.Data;
using Allabex.DWH2.WinViews.RDL.UI;
using Allabex.DWH2.WinViews.UI;
using Allabex.Meta.WinViews.UI;
using Infragistics.Win.UltraWinToolbars;

namespace Allabex.Core.WinViews.UI
{
    public class MainForm : Form
    {
        private readonly Dictionary<ToolBase, Func<Form>> _actions = new Dictionary<ToolBase, Func<Form>>();

        public MainForm()
        {
            Catalogue.Seed();
            Allabex.DWH2.WinViews.Controls.MonoSendKeys.Fix(); // so that the steps' SendKeys type F4, DEL and ESC
            Text = "Allabex DWH2";
            ClientSize = new Size(1000, 700);
            var toolbars = new UltraToolbarsManager(this);
            var processing = toolbars.AddMenu("Обработка");
            Add(processing, "Глобальные показатели", () => new EntityMeasureListView());
            Add(processing, "Макеты справочников", () => new EntityListView(EntityType.Dictionary));
            Add(processing, "Макеты источников данных", () => new EntityListView(EntityType.Source));
            Add(processing, "Отчеты RDL", () => new ReportListView());
            Add(processing, "ЭОД", () => new EODTemplatesListView());
            var settings = toolbars.AddMenu("Настройки");
            Add(settings, "Настройки", () => new ObjSettingsView());
            Add(settings, "Параметры", () => new FormConfigurationEdit2());
            Add(settings, "Реквизиты пользователя", () => new DocumentEditView("Реквизиты пользователя"));
            Add(settings, "Изменение пароля", () => new ChangePasswordView());
            Add(settings, "Пользователи", () => new DocumentListView("Пользователи"));
            Add(settings, "Группы пользователей", () => new DocumentListView("Группы пользователей"));
            Add(settings, "Шаблоны создания пользователей", () => new DocumentListView("Шаблоны создания пользователей"));
            Add(settings, "АРМы...", () => new ArmsView());
            Add(settings, "Сбросить состояния окон приложения", () =>
            {
                ChooseForm.Ask(this, "Сбросить состояния окон приложения?", ChooseForm.Yes, ChooseForm.No);
                return null;
            });
            Add(settings, "Работать в автономном режиме", () => null);
            toolbars.ToolClick += (s, e) =>
            {
                Func<Form> open;
                if (!_actions.TryGetValue(e.Tool, out open)) return;
                var form = open();
                if (form != null) form.Show(this);
            };
        }

        private void Add(PopupMenuTool menu, string caption, Func<Form> open) { _actions[menu.AddButton(caption)] = open; }
    }
}
