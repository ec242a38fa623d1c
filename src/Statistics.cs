/*
 * Builds the charts shown for autotest runs, reading run logs, task records and error records
 * through LogHelper and AutotestContext. DrawLines rebuilds a container panel for one test task.
 * It adds three line charts of memory, GDI and user-object readings taken from the task log. It
 * can also add a coverage pie that checks the configured Type.Method screens against the forms the
 * run reached, and beside it an error pie. All fills two line series on a chart the caller
 * supplies, one point per passing task in a date range, plotting that task's error count against
 * its finish time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using Allabex.Core.Testing.Data;
using Allabex.Core.Testing.Data.Autotest;
using Allabex.Core.Testing.Data.Autotest.Settings;
using Allabex.Core.Testing.Data.UI.Helpers;
using Allabex.Core.Testing.Data.UI.Editors;

namespace Allabex.DWH2.Testing
{
    /// <summary>
    /// Кастомные параметры тестирования
    /// </summary>
    [Description("Параметры тестирования")]
    public class TestTaskParameters : AbstractTestTaskParameters<TestTaskParameters>
    {
        /// <summary>
        /// Each element's Type and Method are joined as "Type.Method" in DrawLines to form the set
        /// of screens expected to be reached; the property is edited through the editor registered
        /// as "CombinedEditor".
        /// </summary>
        [Description("Детализация настроек тестирования")]
        [TestPropertyEditor("CombinedEditor")]
        public List<CombinedType> References { get; set; }
    }

    /// <summary>
    /// Статистика по тестам (параметры, сведения, графики, и т.д.)
    /// </summary>
    public static class Statistics
    {
        /// <summary>
        /// Отрисовка графиков
        /// </summary>
        /// <param name="taskLink">Код текущего тестирования</param>
        /// <param name="containerPanel">Панель на которой будут располагатся графики</param>
        public static void DrawLines(int taskLink, Panel containerPanel)
        {
            // Any exception in the drawing is caught below and discarded after layout is resumed,
            // so the panel keeps whatever charts were added before the failure.
            try
            {
                // Layout stays suspended while several docked controls are added, so the panel
                // lays them out once at ResumeLayout instead of after every Add.
                containerPanel.SuspendLayout();
                // The charts of an earlier drawing are disposed: removing them alone keeps their
                // window handles.
                while (containerPanel.Controls.Count > 0)
                    containerPanel.Controls[0].Dispose();

                // загрузка параметров выполнения теста
                TestTaskParameters taskParameters = TestTaskParameters.Load(taskLink);
                // The context is used only by the error queries inside the coverage branch, and it
                // is disposed when this block ends.
                using (var helper = new AutotestContext())
                {
                    //Работает для обычного тестирования (не фреймового), т.к. форма закрывается при переходах (для фреймового всегда графа Memory будет пустой)
                    var logs = LogHelper.GetLogList(taskLink);
                    // Log rows hold the message type as a string, so the enum name is computed
                    // once and compared as text inside the filter.
                    string mtBeginReg = MessageType.BeginRegime.ToString();
                    // Distinct form names of rows that begin a new regime, so a form entered many
                    // times counts once; this count is compared later with the number of
                    // configured screens.
                    var forms = logs.Where(l => l.TaskLink == taskLink && l.NewRegime.HasValue && l.NewRegime.Value && l.MessageType == mtBeginReg)
                        .Select(e => e.FormRegime).Distinct().ToList();

                    string mtMemory = MessageType.Memory.ToString();
                    // Each memory row yields one point on each of the three line charts, in the
                    // order the log returns them.
                    var descForms = logs.Where(l => l.TaskLink == taskLink && l.MessageType == mtMemory).ToList();
                    // Without memory rows, no line charts are added and the panel may hold only
                    // the coverage panel.
                    if (descForms.Count > 0)
                    {
                        // The three charts share the same size and Dock Top, so they stack
                        // vertically above one another in the panel.
                        var chartMemory = new ChartControl()
                        {
                            Location = new System.Drawing.Point(5, 0),
                            Width = containerPanel.Width - 5,
                            Height = 200,
                            Visible = true,
                            Dock = DockStyle.Top
                        };
                        // Each chart's SuspendLayout is paired with the ResumeLayout calls made
                        // after styling, just before the chart joins the panel.
                        chartMemory.SuspendLayout();
                        var chartGdi = new ChartControl()
                        {
                            Location = new System.Drawing.Point(5, 0),
                            Width = containerPanel.Width - 5,
                            Height = 200,
                            Visible = true,
                            Dock = DockStyle.Top
                        };
                        chartGdi.SuspendLayout();
                        var chartUserObjects = new ChartControl()
                        {
                            Location = new System.Drawing.Point(5, 0),
                            Width = containerPanel.Width - 5,
                            Height = 200,
                            Visible = true,
                            Dock = DockStyle.Top
                        };
                        chartUserObjects.SuspendLayout();

                        // описание серии графиков
                        var seriesMemory = new Series("Использование ОЗУ", ViewType.Line);
                        // A DateTime argument scale places each point at the log row's DateWhen on
                        // a time axis.
                        seriesMemory.ArgumentScaleType = ScaleType.DateTime;
                        // The crosshair shows the argument time, the value with no decimals
                        // followed by the megabyte unit, and then the form name stored as the
                        // point's hint.
                        seriesMemory.CrosshairLabelPattern = "{A}\r\n{V:0} Мб\r\n{HINT}";
                        var seriesGdi = new Series("Использование GDI", ViewType.Line);
                        seriesGdi.ArgumentScaleType = ScaleType.DateTime;
                        seriesGdi.CrosshairLabelPattern = "{A}\r\n{V:0}\r\n{HINT}";
                        var seriesUserObjects = new Series("UserObjects", ViewType.Line);
                        seriesUserObjects.ArgumentScaleType = ScaleType.DateTime;
                        seriesUserObjects.CrosshairLabelPattern = "{A}\r\n{V:0}\r\n{HINT}";
                        // парсинг из журнала событий
                        foreach (var d in descForms)
                        {
                            // A missing reading becomes 0, so a row without a memory value plots
                            // as a drop to zero instead of a gap; the same holds for the GDI and
                            // UserObjects points below.
                            var point = new SeriesPoint(d.DateWhen, new double[] { d.Memory ?? 0 })
                            {
                                // The hint carries the active form, so hovering a point shows
                                // which form the reading was taken in.
                                ToolTipHint = d.FormRegime
                            };
                            seriesMemory.Points.Add(point);
                            var point2 = new SeriesPoint(d.DateWhen, new double[] { d.Gdi ?? 0 })
                            {
                                ToolTipHint = d.FormRegime
                            };
                            seriesGdi.Points.Add(point2);
                            var point3 = new SeriesPoint(d.DateWhen, new double[] { d.UserObjects ?? 0 })
                            {
                                ToolTipHint = d.FormRegime
                            };
                            seriesUserObjects.Points.Add(point3);
                        }
                        // отрисовка графиков
                        chartMemory.Series.Add(seriesMemory);
                        // Each series sits in its own chart, so memory megabytes and GDI or
                        // user-object counts get separate Y scales.
                        chartGdi.Series.Add(seriesGdi);
                        chartUserObjects.Series.Add(seriesUserObjects);
                        // стилевое оформление
                        XYDiagram diagram = (XYDiagram)chartMemory.Diagram;
                        // The diagram is read only after a series is added, because its type
                        // follows the series view; line series give an XYDiagram, which makes this
                        // cast valid.
                        diagram.AxisX.Title.Visibility = DevExpress.Utils.DefaultBoolean.True;
                        diagram.AxisX.Title.Alignment = System.Drawing.StringAlignment.Center;
                        diagram.AxisX.Title.Text = "Дата";
                        diagram.AxisX.Title.EnableAntialiasing = DevExpress.Utils.DefaultBoolean.True;                        
                        // The X axis uses a one-second grid, so readings are placed by second
                        // rather than by day.
                        diagram.AxisX.DateTimeScaleOptions.MeasureUnit = DateTimeMeasureUnit.Second;
                        diagram.AxisY.Title.Visibility = DevExpress.Utils.DefaultBoolean.True;
                        diagram.AxisY.Title.Text = "МБ";
                        // стилевое оформление
                        XYDiagram diagram2 = (XYDiagram)chartGdi.Diagram;
                        // GDI and UserObjects get only an X-axis title; just the memory chart
                        // labels its Y axis.
                        diagram2.AxisX.Title.Visibility = DevExpress.Utils.DefaultBoolean.True;
                        diagram2.AxisX.Title.Alignment = System.Drawing.StringAlignment.Center;
                        diagram2.AxisX.Title.Text = "Дата";
                        diagram2.AxisX.Title.EnableAntialiasing = DevExpress.Utils.DefaultBoolean.True;
                        diagram2.AxisX.DateTimeScaleOptions.MeasureUnit = DateTimeMeasureUnit.Second;
                        // стилевое оформление
                        XYDiagram diagram3 = (XYDiagram)chartUserObjects.Diagram;
                        diagram3.AxisX.Title.Visibility = DevExpress.Utils.DefaultBoolean.True;
                        diagram3.AxisX.Title.Alignment = System.Drawing.StringAlignment.Center;
                        diagram3.AxisX.Title.Text = "Дата";
                        diagram3.AxisX.Title.EnableAntialiasing = DevExpress.Utils.DefaultBoolean.True;
                        diagram3.AxisX.DateTimeScaleOptions.MeasureUnit = DateTimeMeasureUnit.Second;

                        // Chart layout is resumed before each chart is added to the
                        // still-suspended panel.
                        chartMemory.ResumeLayout();
                        chartGdi.ResumeLayout();
                        chartUserObjects.ResumeLayout();
                        // Docking is laid out from the back of the z-order and each Add puts a
                        // control at the back, so the chart added last ends up highest in the
                        // panel.
                        containerPanel.Controls.Add(chartMemory);
                        containerPanel.Controls.Add(chartGdi);
                        containerPanel.Controls.Add(chartUserObjects);
                    }

                    // круговая диаграма полноты тестирования
                    if (forms.Count > 0)
                    {
                        // Maps each configured "Type.Method" name to whether the run reached it;
                        // duplicate names in the settings are kept once.
                        Dictionary<string, bool> viewList = new Dictionary<string, bool>();
                        foreach (var v in TestTaskParameters.Instance.References)
                        {
                            // For example, Type "Orders" with Method "Open" gives "Orders.Open",
                            // and only a form name with exactly this text, compared
                            // case-sensitively by the default comparer, marks it reached.
                            string viewName = string.Format("{0}.{1}", v.Type, v.Method);
                            if (!viewList.ContainsKey(viewName))
                            {
                                viewList.Add(viewName, false);
                            }
                        }
                        // Reached forms that are not configured are skipped here, but they still
                        // count in forms.Count for the slice choice below.
                        foreach (var viewName in forms)
                        {
                            if (viewList.ContainsKey(viewName))
                            {
                                viewList[viewName] = true;
                            }
                        }
                        // протестировано
                        int viewsTested = viewList.Count(e => e.Value == true);
                        var viewsUntested = viewList.Where(e => e.Value == false).ToList();

                        // This 200-pixel panel holds the coverage pie on the left and, when errors
                        // exist, the error pie filling the rest.
                        var panelTest = new Panel()
                        {
                            Dock = DockStyle.Top,
                            Height = 200
                        };
                        containerPanel.Controls.Add(panelTest);
                        
                        var viewChartControl = new ChartControl();

                        // The series name is reused below as the pie's title.
                        Series titleSeries = new Series("Полнота тестировния", ViewType.Pie);
                        // The "remaining" slice is drawn when the number of configured screens
                        // differs from the number of distinct forms seen, or when a configured
                        // screen was never reached. For example, 10 configured screens with 7
                        // matching forms gives slices of 7 and 3. When every configured screen
                        // was reached and the two counts are equal, only the tested slice appears.
                        if (viewList.Count != forms.Count || viewsUntested.Count > 0)
                        {
                            titleSeries.Points.Add(new SeriesPoint("Протестированно", new double[] { viewsTested }));
                            // This slice can be 0: with 5 configured screens all reached plus 2
                            // unconfigured forms, the counts are 5 and 7, so both slices are drawn
                            // with values 5 and 0.
                            titleSeries.Points.Add(new SeriesPoint("Осталось (или пропущено)", new double[] { viewsUntested.Count }));
                        }
                        else
                        {
                            // With a single slice the pie is one full circle at 100%.
                            titleSeries.Points.Add(new SeriesPoint("Протестированно", new double[] { viewsTested }));
                        }
                        viewChartControl.Series.Add(titleSeries);

                        // Apply label pattern and specify the label position within sectors.
                        DevExpress.XtraCharts.PieSeriesLabel label = (DevExpress.XtraCharts.PieSeriesLabel)titleSeries.Label;
                        // Shows the slice name, its count and its share with no decimals; for
                        // example, 7 of 10 reads as "Протестированно: 7 (70%)".
                        titleSeries.Label.TextPattern = "{A}: {V} ({VP:p0})";
                        // TwoColumns sets the labels in columns at the pie's sides, away from the
                        // sectors.
                        label.Position = DevExpress.XtraCharts.PieSeriesLabelPosition.TwoColumns;
                        titleSeries.Label.ResolveOverlappingMode = ResolveOverlappingMode.Default;

                        // Customize the series appearance.
                        DevExpress.XtraCharts.PieSeriesView view = (DevExpress.XtraCharts.PieSeriesView)titleSeries.View;
                        view.Titles.Add(new SeriesTitle());
                        view.Titles[0].Text = titleSeries.Name;
                        view.ExplodedPointsFilters.Add(new SeriesPointFilter(SeriesPointKey.Value_1,
                            DataFilterCondition.Equal, 9.0));
                        view.ExplodedPointsFilters.Add(new SeriesPointFilter(SeriesPointKey.Argument,
                            DataFilterCondition.NotEqual, "Others"));
                        // Exploded slices are pulled 30 percent of the radius out, and
                        // RuntimeExploding lets the user click a slice to pull it out or back.
                        view.ExplodedDistancePercentage = 30;
                        view.RuntimeExploding = true;

                        // Hide the legend (if necessary).
                        viewChartControl.Legend.Visibility = DevExpress.Utils.DefaultBoolean.False;
                        // Docked Left at its default width, so the error chart docked Fill takes
                        // the remaining width.
                        viewChartControl.Dock = DockStyle.Left;
                        panelTest.Controls.Add(viewChartControl);

                        // ошибки
                        string mtError = MessageType.Error.ToString();
                        // The error count comes from the context's log table by task and message
                        // type, separately from the LogHelper list used above.
                        var errors = helper.logs.Where(l => l.task_link == taskLink && l.message_type == mtError).ToList();
                        // The error pie is built only here, so a run with errors but with no forms
                        // that began a new regime shows no error chart.
                        if (errors.Count > 0)
                        {
                            // ошибки
                            var helperErrors = helper.errors.Where(l => l.task_link == taskLink).ToList();

                            var chartError = new ChartControl();

                            Series errorSeries = new Series("Ошибки", ViewType.Pie);
                            // Repeats are error log rows minus the error records for the task; for
                            // example, 12 log rows and 5 error records give 7 repeats and 5
                            // unique.
                            errorSeries.Points.Add(new SeriesPoint("Повторы", new double[] { errors.Count - helperErrors.Count }));
                            errorSeries.Points.Add(new SeriesPoint("Уникальные", new double[] { helperErrors.Count }));
                            chartError.Series.Add(errorSeries);

                            // Apply label pattern and specify the label position within sectors.
                            DevExpress.XtraCharts.PieSeriesLabel labelError = (DevExpress.XtraCharts.PieSeriesLabel)errorSeries.Label;
                            errorSeries.Label.TextPattern = "{A}: {V} ({VP:p0})";
                            labelError.Position = DevExpress.XtraCharts.PieSeriesLabelPosition.TwoColumns;
                            errorSeries.Label.ResolveOverlappingMode = ResolveOverlappingMode.Default;

                            // Customize the series appearance.
                            DevExpress.XtraCharts.PieSeriesView viewError = (DevExpress.XtraCharts.PieSeriesView)errorSeries.View;
                            viewError.Titles.Add(new SeriesTitle());
                            viewError.Titles[0].Text = errorSeries.Name;
                            viewError.ExplodedPointsFilters.Add(new SeriesPointFilter(SeriesPointKey.Value_1, DataFilterCondition.Equal, 9.0));
                            viewError.ExplodedPointsFilters.Add(new SeriesPointFilter(SeriesPointKey.Argument, DataFilterCondition.NotEqual, "Others"));
                            // UseFilters makes the exploded slices the ones that match the two
                            // filters above.
                            viewError.ExplodeMode = PieExplodeMode.UseFilters;
                            viewError.RuntimeExploding = true;

                            // Hide the legend (if necessary).
                            chartError.Legend.Visibility = DevExpress.Utils.DefaultBoolean.False;
                            // Fill lets the error chart take the width left to the right of the
                            // coverage pie, which is docked Left: docking is laid out from the back
                            // of the z-order, so the Fill chart must come to the front.
                            chartError.Dock = DockStyle.Fill;
                            panelTest.Controls.Add(chartError);
                            chartError.BringToFront();
                        }
                    }
                }
                // Resuming once lays out every chart and panel added above in a single pass.
                containerPanel.ResumeLayout();
            }
            catch (Exception)
            {
                // Resumes layout on failure too, so the panel is not left suspended; the exception
                // itself is not rethrown.
                containerPanel.ResumeLayout();
            }
        }

        /// <summary>
        /// Refills a caller's chart with the error count of each passing, finished task of a
        /// product in an inclusive date range, on a Web or Desktop line by pack link.
        /// </summary>
        public static void All(Int32 productLink, DateTime fromDateTime, DateTime toDateTime
            , ChartControl chart)
        {
            // Looking a series up by name gives null when the chart has none with that name, in
            // which case a new series is created and configured.
            Series desktopSeries = chart.Series["Desktop"];
            if (desktopSeries == null)
            {
                desktopSeries = new Series("Desktop", ViewType.Line);
                desktopSeries.LabelsVisibility = DevExpress.Utils.DefaultBoolean.True;
                desktopSeries.ArgumentScaleType = ScaleType.DateTime;
            }
            Series webSeries = chart.Series["Web"];
            if (webSeries == null)
            {
                webSeries = new Series("Web", ViewType.Line);
                webSeries.LabelsVisibility = DevExpress.Utils.DefaultBoolean.True;
                webSeries.ArgumentScaleType = ScaleType.DateTime;
            }
            // New series are attached only to an empty chart; otherwise the points of the found
            // series are cleared, so a repeated call replaces the data instead of appending it.
            if (chart.Series.Count == 0)
            {
                chart.Series.Add(desktopSeries);
                chart.Series.Add(webSeries);
            }
            else
            {
                desktopSeries.Points.Clear();
                webSeries.Points.Clear();
            }

            using (AutotestContext helper = new AutotestContext())
            {
                // Task status is stored as a string, so it is compared with the name of the Pass
                // value.
                var succ = TestTaskStatus.Pass.ToString();
                // The date range includes both ends, and tasks that have not finished are
                // excluded; ToList loads all matching tasks before the per-task counts start.
                var etasks = helper.tasks.Where(t => t.product_link == productLink && t.status == succ && t.date_execute >= fromDateTime && t.date_execute <= toDateTime && t.date_finished != null).ToList();
                foreach (var etask in etasks)
                {
                    // Runs one count query per task against the error records linked to it.
                    var errors = helper.errors.Where(t => t.task_link == etask.link).Count();
                    // Tasks without a pack link go to the Web series and tasks with one go to
                    // Desktop; for example, a task finished at 14:30 with 3 error records adds the
                    // point (14:30, 3) to Web.
                    if (etask.pack_link == null)
                    {
                        // The query already requires a finish date, and this check guards the
                        // Value read.
                        if (etask.date_finished != null)
                        {
                            webSeries.Points.Add(new SeriesPoint(etask.date_finished.Value, errors));
                        }
                    }
                    else
                    {
                        if (etask.date_finished != null)
                        {
                            desktopSeries.Points.Add(new SeriesPoint(etask.date_finished.Value, errors));
                        }
                    }
                }
            }
            // The diagram is styled after the series are in the chart, because it exists only once
            // a series has been added.
            XYDiagram diagram = (XYDiagram)chart.Diagram;
            diagram.AxisX.Title.Visibility = DevExpress.Utils.DefaultBoolean.True;
            diagram.AxisX.Title.Alignment = System.Drawing.StringAlignment.Center;
            diagram.AxisX.Title.Text = "Дата";
            diagram.AxisX.Title.EnableAntialiasing = DevExpress.Utils.DefaultBoolean.True;
            // Finish times are placed on an hourly grid on the X axis, while the Y axis shows the
            // error count.
            diagram.AxisX.DateTimeScaleOptions.MeasureUnit = DateTimeMeasureUnit.Hour;
            diagram.AxisY.Title.Visibility = DevExpress.Utils.DefaultBoolean.True;
            diagram.AxisY.Title.Alignment = System.Drawing.StringAlignment.Center;
            diagram.AxisY.Title.Text = "Количество ошибок";
            diagram.AxisY.Title.EnableAntialiasing = DevExpress.Utils.DefaultBoolean.True;
        }
    }    
}
