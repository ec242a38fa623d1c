// Stand-in for the application's RDL report views: the report list (ReportListView), the report designer
// (RdlDesignerView), the pivot table designer (PivotDesignerView) and the cube chooser shown before it (CubesListDlg).
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.WinViews.UI.Abstract;
using Allabex.DWH2.DataModel.Data;
using Allabex.DWH2.Designer.Controls;
using Allabex.DWH2.WinViews.RDL.MdxEditor;
using Allabex.DWH2.WinViews.UI;

namespace Allabex.DWH2.WinViews.RDL.UI
{
    /// <summary>The list of RDL reports.</summary>
    public class ReportListView : WinView
    {
        public readonly DwhGrid DwhGridQA;

        public ReportListView()
        {
            DwhGridQA = ViewKit.Grid(this, "Шаблоны отчетов");
            ViewKit.Tools(this, OnTool, "Создать|Дизайнер отчетов", "Создать|Сводная таблица", "Просмотр", "Клонировать", "Удалить", "Печать списка");
            ViewKit.Tools(this, OnTool, "Экспорт", "Импорт", "Добавить отмеченные в навигатор", "Доступ к объекту", "Обновить");
            Refill();
        }

        private void Refill() { DwhGridQA.UltraGrid.DataSource = Catalogue.Reports.ToList(); }

        /// <summary>A new report in the catalogue (the designers store it as soon as they create it).</summary>
        private RdlReport NewReport(string name)
        {
            var report = new RdlReport("", name);
            report.Code = "RDL" + report.Id;
            Catalogue.Reports.Add(report);
            Refill();
            return report;
        }

        private void OnTool(string tool)
        {
            var row = ViewKit.Row<RdlReport>(DwhGridQA);
            switch (tool)
            {
                case "Создать|Дизайнер отчетов": new RdlDesignerView(NewReport("Новый отчет")).Show(this); return;
                case "Создать|Сводная таблица":
                    string cube;
                    using (var dialog = new CubesListDlg())
                        cube = dialog.ShowDialog(this) == DialogResult.OK ? dialog.Cube : null;
                    new PivotDesignerView(NewReport("Новая сводная таблица"), cube).Show(this);
                    return;
                case "Печать списка": ViewKit.Print(this, Text, Catalogue.Reports); return;
                case "Импорт": new ImportObjectsView(Catalogue.Reports, Refill).ShowDialog(this); return;
                case "Обновить": ViewKit.Fog(this, 500, Refill); return;
            }
            if (row == null) return;
            switch (tool)
            {
                case "Просмотр": new RdlDesignerView(row).Show(this); break;
                case "Клонировать": new CloneObjectView(row, Catalogue.Reports, Refill).Show(this); break;
                case "Экспорт": new ExportObjectsView(new[] { row }).Show(this); break;
                case "Добавить отмеченные в навигатор": new ObjectToNavigatorView(new[] { row }).Show(this); break;
                case "Доступ к объекту": new EntityAccessView(row).Show(this); break;
                case "Удалить":
                    Catalogue.Reports.Remove(row);
                    Refill();
                    HtmlForm.ShowHtml(this, "Удаление", "<html><body>Отчет \"" + row.Name + "\" удален.</body></html>");
                    break;
            }
        }
    }

    /// <summary>The designer of an RDL report.</summary>
    public class RdlDesignerView : WinView
    {
        public RdlDesignerView(RdlReport report)
        {
            Text = "Дизайнер отчетов: " + report.Name;
            Controls.Add(new Label { Text = "Отчет \"" + report.Name + "\" (" + report.Code + ")", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }
    }

    /// <summary>The designer of a pivot table report over a cube.</summary>
    public class PivotDesignerView : WinView
    {
        public PivotDesignerView(RdlReport report, string cube)
        {
            Text = "Сводная таблица: " + report.Name;
            Controls.Add(new Label { Text = "Куб: " + (cube ?? "(не выбран)"), Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }
    }
}

namespace Allabex.DWH2.WinViews.RDL.MdxEditor
{
    /// <summary>The list of cubes a pivot table can be built on; OK takes the selected one.</summary>
    public class CubesListDlg : Form
    {
        private readonly ListBox _cubes = new ListBox { Dock = DockStyle.Fill };

        public CubesListDlg()
        {
            Text = "Выбор куба";
            ClientSize = new Size(360, 260);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            _cubes.Items.AddRange(new object[] { "Продажи", "Остатки", "Платежи" });
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(new Button { Text = "Отмена", DialogResult = DialogResult.Cancel });
            buttons.Controls.Add(new Button { Text = "ОК", DialogResult = DialogResult.OK });
            Controls.Add(_cubes);
            Controls.Add(buttons);
        }

        public string Cube { get { return _cubes.SelectedItem as string; } }
    }
}
