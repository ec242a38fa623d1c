/*
 * Tests Statistics.DrawLines and Statistics.All against a store seeded with tasks, logs and error
 * rows, reading the resulting charts back as text. Series walks a control and all its descendants
 * and maps each chart series name to "argument=values@hint" strings, so assertions compare plain
 * lists. Log builds log rows at fixed second offsets from T0. PrepareRuns seeds runs placed around
 * a date range so that each one meets or misses exactly one condition of All.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Allabex.Core.Testing.Data;
using Allabex.Core.Testing.Data.Autotest;
using DevExpress.XtraCharts;
using Xunit;

namespace Allabex.DWH2.Testing.Tests
{
    /// <summary>Statistics over a store prepared with known tasks, logs and errors.</summary>
    public class StatisticsTests : StoreFile
    {
        /// <summary>
        /// A fixed base time makes the point arguments predictable, since every log row is dated T0
        /// plus a whole number of seconds.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2024, 3, 1, 10, 0, 0);

        private static log Log(int task, MessageType type, string form, int second, bool? newRegime = null, double? memory = null)
        {
            // newRegime and memory stay null unless they are given; a Memory row with null memory
            // charts as 0, as the X.Other point shows.
            return new log { task_link = task, message_type = type.ToString(), form_regime = form, date_when = T0.AddSeconds(second), new_regime = newRegime, memory = memory };
        }

        /// <summary>Job 12: the run's line charts, its coverage pie (remaining slice as counts differ) and its error pie.</summary>
        [Fact]
        public void DrawLines_ChartsTheRunFromItsLog()
        {
            using (var c = new AutotestContext())
            {
                // Configured screens are counted once each, so S.A listed twice gives 3 in all.
                // Among the logs, S.C's BeginRegime has new_regime false and S.B appears only in
                // an Info row, so neither counts as seen.
                c.tasks.Add(new task { link = 1, parameters = Host.Program.Parameters("S.A", "S.B", "S.A", "S.C") });
                c.tasks.Add(new task { link = 2, parameters = Host.Program.Parameters("S.B") });
                c.logs.AddRange(new[]
                {
                    Log(1, MessageType.BeginRegime, "S.A", 0, true),
                    Log(1, MessageType.Memory, "S.A", 1, memory: 100.5),
                    Log(1, MessageType.BeginRegime, "S.A", 2, true),
                    Log(1, MessageType.BeginRegime, "S.C", 3, false),
                    Log(1, MessageType.Info, "S.B", 4, true),
                    Log(1, MessageType.BeginRegime, "X.Other", 5, true),
                    Log(1, MessageType.Memory, "X.Other", 6),
                    Log(1, MessageType.Error, "X.Other", 7), Log(1, MessageType.Error, "X.Other", 8), Log(1, MessageType.Error, "X.Other", 9),
                    Log(2, MessageType.BeginRegime, "S.B", 10, true), Log(2, MessageType.Memory, "S.B", 11, memory: 50), Log(2, MessageType.Error, "S.B", 12),
                });
                // Task 1 has two error records against three Error log rows; the record and the
                // log rows of task 2 must not count toward task 1's pie.
                c.errors.Add(new error { task_link = 1, message = "e1" });
                c.errors.Add(new error { task_link = 1, message = "e2" });
                c.errors.Add(new error { task_link = 2, message = "e3" });
                c.SaveChanges();
            }
            var panel = new Panel();

            // Only task 1 is drawn; task 2's Memory row and its Error row must leave no trace.
            Statistics.DrawLines(1, panel);

            var series = Series(panel);
            // Only Memory rows give points, with the form as the tooltip hint. The RAM values are
            // 100.5 and, for the null memory, 0; GDI and UserObjects are 0 because no such values
            // were logged.
            Assert.Equal(new[] { "2024-03-01 10:00:01=100.5@S.A", "2024-03-01 10:00:06=0@X.Other" }, series["Использование ОЗУ"]);
            Assert.Equal(new[] { "2024-03-01 10:00:01=0@S.A", "2024-03-01 10:00:06=0@X.Other" }, series["Использование GDI"]);
            Assert.Equal(new[] { "2024-03-01 10:00:01=0@S.A", "2024-03-01 10:00:06=0@X.Other" }, series["UserObjects"]);
            // Configured: S.A (listed twice), S.B, S.C = 3; new regimes seen: S.A, X.Other = 2; tested: S.A.
            Assert.Equal(new[] { "Протестированно=1", "Осталось (или пропущено)=2" }, series["Полнота тестировния"]);
            // 3 logged errors, 2 unique records: 1 repeat.
            Assert.Equal(new[] { "Повторы=1", "Уникальные=2" }, series["Ошибки"]);
            // Three line series plus the coverage pie and the error pie.
            Assert.Equal(5, series.Count);
            // The error pie sits beside the coverage pie, not under it.
            var pies = panel.Controls.OfType<Panel>().Single().Controls.OfType<ChartControl>().ToList();
            // The left-docked pie's right edge equals the fill pie's left edge, so both share one
            // row inside the single child Panel.
            Assert.Equal(pies.Single(p => p.Dock == DockStyle.Left).Right, pies.Single(p => p.Dock == DockStyle.Fill).Left);
        }

        /// <summary>Every configured screen seen: only the tested slice; no memory samples, no errors: no other chart.</summary>
        [Fact]
        public void DrawLines_NoRemainingSliceWhenCountsAreEqual()
        {
            using (var c = new AutotestContext())
            {
                c.tasks.Add(new task { link = 1, parameters = Host.Program.Parameters("S.A", "S.B") });
                // S.B begun twice still counts once, so tested (2) equals configured (2) and no
                // remaining slice is drawn.
                c.logs.AddRange(new[] { Log(1, MessageType.BeginRegime, "S.A", 0, true), Log(1, MessageType.BeginRegime, "S.B", 1, true), Log(1, MessageType.BeginRegime, "S.B", 2, true) });
                c.SaveChanges();
            }
            var panel = new Panel();

            Statistics.DrawLines(1, panel);

            var series = Series(panel);
            Assert.Equal(new[] { "Протестированно=2" }, series["Полнота тестировния"]);
            // Only the coverage pie is present: there are no Memory rows for line charts and no
            // errors for an error pie.
            Assert.Single(series);
        }

        /// <summary>
        /// Job 13: one point per passed, finished run of the product whose execution date is in the range (both ends
        /// included), at its finish time, valued by its error records; Desktop with a pack_link, Web without.
        /// </summary>
        [Fact]
        public void All_ChartsErrorsOfPassedFinishedRunsByKind()
        {
            var from = new DateTime(2024, 3, 1);
            var to = new DateTime(2024, 3, 10);
            PrepareRuns(from, to);
            var chart = new ChartControl();

            // Task 1 has a pack_link, so it is Desktop, plotted at its finish (from plus 2 hours)
            // with 2 errors. Task 2 is Web at mid plus 12 hours with 1 error, and task 3 is Web at
            // to plus 1 hour with 0 errors, which shows that the upper bound is included. Tasks 4
            // to 8 are each excluded.
            Statistics.All(7, from, to, chart);

            var series = Series(chart);
            Assert.Equal(new[] { "2024-03-01 02:00:00=2" }, series["Desktop"]);
            Assert.Equal(new[] { "2024-03-05 12:00:00=1", "2024-03-10 01:00:00=0" }, series["Web"]);
            Assert.Equal(2, series.Count);
        }

        /// <summary>A second call on the same chart replaces the points instead of adding series or points.</summary>
        [Fact]
        public void All_SecondCallReplacesPoints()
        {
            var from = new DateTime(2024, 3, 1);
            var to = new DateTime(2024, 3, 10);
            PrepareRuns(from, to);
            var chart = new ChartControl();
            Statistics.All(7, from, to, chart);

            // The new range runs from 4 to 5 days after from, so only task 2, executed at mid,
            // qualifies; the Desktop series stays but has no points.
            Statistics.All(7, from.AddDays(4), from.AddDays(5), chart);

            var series = Series(chart);
            Assert.Empty(series["Desktop"]);
            Assert.Equal(new[] { "2024-03-05 12:00:00=1" }, series["Web"]);
            Assert.Equal(2, series.Count);
        }

        /// <summary>Every series of the charts under root (root itself included): name -> "argument=values[@hint]" per point.</summary>
        private static Dictionary<string, List<string>> Series(Control root)
        {
            var result = new Dictionary<string, List<string>>();
            // root is included so that a ChartControl passed directly, as for All, works as well
            // as a Panel holding charts, as for DrawLines.
            var charts = new[] { root }.Concat(Descendants(root)).OfType<ChartControl>();
            // Dictionary.Add throws on a repeated name, so series names must be unique across all
            // the charts found.
            foreach (var series in charts.SelectMany(c => c.Series.Items))
                result.Add(series.Name, series.Points.Items.Select(p => p.ArgumentText + "=" + string.Join(";", p.Values.Select(v => v.ToString(CultureInfo.InvariantCulture)))
                    + (p.ToolTipHint == null ? "" : "@" + p.ToolTipHint)).ToList());
            return result;
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            // Recursive and depth-first: each control comes before its own children.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        private void PrepareRuns(DateTime from, DateTime to)
        {
            var pass = TestTaskStatus.Pass.ToString();
            // mid is 4 days after from, well inside the range.
            var mid = from.AddDays(4);
            using (var c = new AutotestContext())
            {
                c.tasks.AddRange(new[]
                {
                    new task { link = 1, product_link = 7, status = pass, pack_link = 5, date_execute = from, date_finished = from.AddHours(2) },
                    new task { link = 2, product_link = 7, status = pass, date_execute = mid, date_finished = mid.AddHours(12) },
                    new task { link = 3, product_link = 7, status = pass, date_execute = to, date_finished = to.AddHours(1) },
                    new task { link = 4, product_link = 7, status = pass, date_execute = from.AddSeconds(-1), date_finished = from },
                    new task { link = 5, product_link = 7, status = pass, pack_link = 5, date_execute = to.AddSeconds(1), date_finished = to.AddHours(1) },
                    new task { link = 6, product_link = 7, status = TestTaskStatus.Fail.ToString(), date_execute = mid, date_finished = mid },
                    new task { link = 7, product_link = 7, status = pass, pack_link = 5, date_execute = mid },
                    new task { link = 8, product_link = 8, status = pass, pack_link = 5, date_execute = mid, date_finished = mid },
                });
                // Error rows: two for task 1, one for task 2 and none for task 3, which is why
                // task 3 charts 0. The rows for tasks 4, 6 and 8 must be ignored along with their
                // tasks.
                foreach (var taskLink in new[] { 1, 1, 2, 4, 6, 6, 8 })
                    c.errors.Add(new error { task_link = taskLink, message = "e" });
                c.SaveChanges();
            }
        }
    }
}
