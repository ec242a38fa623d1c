// Stand-in for the application's global indicators views: the indicator list (EntityMeasureListView) and the
// indicator editor (MeasureItemView), whose type field opens the data type picker.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Allabex.Core.WinViews.Forms;
using Allabex.Core.WinViews.UI.Abstract;
using Allabex.DWH2.DataModel.Data;
using Allabex.DWH2.Designer.Controls;
using Allabex.DWH2.WinViews.Controls;
using Allabex.DWH2.WinViews.Forms;

namespace Allabex.DWH2.DataModel.Data
{
    public partial class Indicator { public string DataType { get; set; } = "Дробное число"; }
}

namespace Allabex.DWH2.WinViews.UI
{
    /// <summary>The list of global indicators.</summary>
    public class EntityMeasureListView : WinView
    {
        public readonly DwhGrid DwhGridQA;

        public EntityMeasureListView()
        {
            DwhGridQA = ViewKit.Grid(this, "Глобальные показатели");
            ViewKit.Tools(this, OnTool, "Создать...", "Клонировать", "Конструктор", "Удалить", "Печать", "Экспорт", "Импорт", "Обновить");
            Refill();
        }

        private void Refill() { DwhGridQA.UltraGrid.DataSource = Catalogue.Indicators.ToList(); }

        private void OnTool(string tool)
        {
            var row = ViewKit.Row<Indicator>(DwhGridQA);
            switch (tool)
            {
                case "Создать...": new MeasureItemView(null, Refill).Show(this); return;
                case "Печать": ViewKit.Print(this, Text, Catalogue.Indicators); return;
                case "Импорт": new ImportObjectsView(Catalogue.Indicators, Refill).ShowDialog(this); return;
                case "Обновить": ViewKit.Fog(this, 500, Refill); return;
            }
            if (row == null) return;
            switch (tool)
            {
                case "Конструктор": new MeasureItemView(row, Refill).Show(this); break;
                case "Клонировать": new CloneObjectView(row, Catalogue.Indicators, Refill).Show(this); break;
                case "Экспорт": new ExportObjectsView(new[] { row }).Show(this); break;
                case "Удалить":
                    Catalogue.Indicators.Remove(row);
                    Refill();
                    HtmlForm.ShowHtml(this, "Удаление", "<html><body>Показатель \"" + row.Name + "\" удален.</body></html>");
                    break;
            }
        }
    }

    /// <summary>The editor of an indicator: code, name and data type (a click on the type opens AttributeTypeForm).</summary>
    public class MeasureItemView : WinView
    {
        public readonly LabelTextEditor TextCodeQA = new LabelTextEditor { Dock = DockStyle.Top };
        public readonly MultilineTextEditor TextNameQA = new MultilineTextEditor { Dock = DockStyle.Top };
        public readonly LabelTextEditor TextTypeQA = new LabelTextEditor { Dock = DockStyle.Top, ReadOnly = true };
        private Indicator _indicator;
        private readonly Action _changed;

        /// <summary>indicator null: a new indicator, added to the catalogue when saved.</summary>
        public MeasureItemView(Indicator indicator, Action changed)
        {
            _indicator = indicator;
            _changed = changed;
            Text = indicator == null ? "Новый глобальный показатель" : "Глобальный показатель: " + indicator.Name;
            Size = new Size(700, 360);
            Controls.AddRange(new Control[] { TextTypeQA, ViewKit.Caption("Тип данных"), TextNameQA, ViewKit.Caption("Наименование"), TextCodeQA, ViewKit.Caption("Код") });
            ViewKit.Tools(this, t => Save(), "Сохранить...|Сохранить...");
            TextCodeQA.Text = indicator?.Code ?? "";
            TextNameQA.Text = indicator?.Name ?? "";
            TextTypeQA.Text = indicator?.DataType ?? "Дробное число";
            TextTypeQA.MouseUp += (s, e) => BeginInvoke((Action)ChooseType);
        }

        private void ChooseType()
        {
            using (var form = new AttributeTypeForm(TextTypeQA.Text))
                if (form.ShowDialog(this) == DialogResult.OK) TextTypeQA.Text = form.SelectedType;
        }

        private void Save()
        {
            if (_indicator == null)
            {
                _indicator = new Indicator("", "");
                Catalogue.Indicators.Add(_indicator);
            }
            var code = TextCodeQA.Text.Trim();
            var name = TextNameQA.Text.Trim();
            _indicator.Code = code.Length > 0 ? code : "GI" + _indicator.Id;
            _indicator.Name = name.Length > 0 ? name : "Глобальный показатель " + _indicator.Id;
            _indicator.DataType = TextTypeQA.Text;
            Text = "Глобальный показатель: " + _indicator.Name;
            _changed?.Invoke();
        }
    }
}
