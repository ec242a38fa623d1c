// Stand-in for the application's EOD views: the EOD template list (EODTemplatesListView), the template editor
// (EodTemplateView) and the log of a template's runs (EODLogView), with the log kept in the catalogue.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.WinViews.UI.Abstract;
using Allabex.DWH2.DataModel.Data;
using Allabex.DWH2.Designer.Controls;

namespace Allabex.DWH2.DataModel.Data
{
    /// <summary>A run of an EOD template (EODLogView rows).</summary>
    public class EodLogEntry
    {
        public EodLogEntry(EodTemplate template, string message) { TemplateId = template.Id; Template = template.Name; Date = DateTime.Now; Message = message; }
        public int TemplateId { get; }
        public string Template { get; }
        public DateTime Date { get; }
        public string Message { get; }
    }

    public static partial class Catalogue
    {
        public static readonly List<EodLogEntry> EodLog = new List<EodLogEntry>();

        static partial void SeedEodLog() { foreach (var t in EodTemplates) EodLog.Add(new EodLogEntry(t, "Шаблон выполнен")); }
    }
}

namespace Allabex.DWH2.WinViews.UI
{
    /// <summary>The list of EOD templates.</summary>
    public class EODTemplatesListView : WinView
    {
        public readonly DwhGrid DwhGridQa;

        public EODTemplatesListView()
        {
            DwhGridQa = ViewKit.Grid(this, "Шаблоны ЭОД");
            ViewKit.Tools(this, OnTool, "Создать", "Редактировать", "Клонировать", "Удалить", "Запустить", "Лог", "Обновить");
            Refill();
        }

        private void Refill() { DwhGridQa.UltraGrid.DataSource = Catalogue.EodTemplates.ToList(); }

        private EodTemplate Add(string code, string name)
        {
            var template = new EodTemplate(code, name);
            if (code == null) template.Code = "EOD" + template.Id;
            Catalogue.EodTemplates.Add(template);
            Refill();
            return template;
        }

        private void OnTool(string tool)
        {
            var row = ViewKit.Row<EodTemplate>(DwhGridQa);
            if (tool == "Создать") { new EodTemplateView(Add(null, "Новый шаблон")).Show(this); return; }
            if (tool == "Обновить") { ViewKit.Fog(this, 500, Refill); return; }
            if (row == null) return;
            switch (tool)
            {
                case "Редактировать": new EodTemplateView(row).Show(this); break;
                case "Лог": new EODLogView(row).Show(this); break;
                case "Запустить":
                    Catalogue.EodLog.Add(new EodLogEntry(row, "Шаблон выполнен"));
                    new EODLogView(row).Show(this);
                    break;
                case "Клонировать":
                    if (ChooseForm.Ask(this, "Клонировать шаблон \"" + row.Name + "\"?", ChooseForm.Yes, ChooseForm.No) == DialogResult.Yes)
                        Add(row.Code + "_copy", row.Name + " (копия)");
                    break;
                case "Удалить":
                    if (ChooseForm.Ask(this, "Удалить шаблон \"" + row.Name + "\"?", ChooseForm.Yes, ChooseForm.No) != DialogResult.Yes) return;
                    Catalogue.EodTemplates.Remove(row);
                    Refill();
                    break;
            }
        }
    }

    /// <summary>The editor of an EOD template.</summary>
    public class EodTemplateView : WinView
    {
        public EodTemplateView(EodTemplate template)
        {
            Text = "ЭОД: " + template.Name;
            Size = new Size(700, 400);
            Controls.Add(new Label { Text = "Шаблон \"" + template.Name + "\" (" + template.Code + ")", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }
    }

    /// <summary>The runs of an EOD template.</summary>
    public class EODLogView : WinView
    {
        public EODLogView(EodTemplate template)
        {
            ViewKit.Grid(this, "Лог шаблона ЭОД: " + template.Name).UltraGrid.DataSource = Catalogue.EodLog.Where(e => e.TemplateId == template.Id).ToList();
        }
    }
}
