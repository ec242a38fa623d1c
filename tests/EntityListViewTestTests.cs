/*
 * Tests EntityListViewTest.Opened against real EntityListView forms. The constructor sets the step
 * pause to zero and clears the main-thread synchronization context. Dispose restores the pause and
 * empties TestingForms, so no registered form carries over between tests. Show opens a list view
 * and processes pending window messages with Application.DoEvents before returning it. One test
 * runs every known entity type, selects its single row and compares the Info log lines; the other
 * checks that an unknown type throws and registers nothing.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Allabex.Core.Multithreading.SynchronizationContexts;
using Allabex.Core.Testing.Data;
using Allabex.Core.Testing.Data.Autotest;
using Allabex.Core.Testing.Data.Autotest.Settings;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.DWH2.Dynamic.Data;
using Allabex.DWH2.Testing.WinViews;
using Allabex.DWH2.WinViews.UI;
using Xunit;

namespace Allabex.DWH2.Testing.Tests
{
    /// <summary>EntityListViewTest.Opened on a shown EntityListView of each entity type (UI calls run inline here).</summary>
    public class EntityListViewTestTests : StoreFile
    {
        /// <summary>
        /// Saved so that Dispose can restore the shared TestingUtils.Pause, which the constructor
        /// sets to zero for these tests.
        /// </summary>
        private readonly int _pause = TestingUtils.Pause;

        public EntityListViewTestTests()
        {
            MainThreadSynchronizationContext.Context = null;
            SystemParameters.TaskLink = 1;
            TestingUtils.Pause = 0;
        }

        public override void Dispose()
        {
            TestingUtils.Pause = _pause;
            TestingForms.Clear();
            base.Dispose();
        }

        private static EntityListView Show(EntityType type)
        {
            var view = new EntityListView(type);
            view.Show();
            Application.DoEvents();
            return view;
        }

        /// <summary>The label Opened sets names the list in the step's messages; the opened form is registered.</summary>
        [Fact]
        public void Opened_LabelsTheListByItsEntityType()
        {
            var labels = new[]
            {
                Tuple.Create(EntityType.Entity, "объект сущности"), Tuple.Create(EntityType.Dictionary, "макет справочника"),
                Tuple.Create(EntityType.Source, "макет источника данных"), Tuple.Create(EntityType.Report, "отчет"),
                Tuple.Create(EntityType.SqlReport, "запрос"), Tuple.Create(EntityType.Calculator, "запрос"),
                Tuple.Create(EntityType.Indicator, "глобальный показатель"), Tuple.Create(EntityType.ReportPackage, "сводный отчет"),
            };
            foreach (var label in labels)
                using (var view = Show(label.Item1))
                {
                    // The grid holds one row named "n" whose Id is the entity type's own number,
                    // so each expected message can be built from the type alone.
                    view.DwhGridQA.UltraGrid.DataSource = new[] { new NamedRow { Name = "n", Id = (int)label.Item1 } };
                    var page = new EntityListViewTest();

                    // Opened is read before the selection because it sets the label that the
                    // selection message uses and registers the form.
                    Assert.True(page.Opened);
                    Assert.True(TestingForms.Any(f => f.Handle == view.Handle));
                    Assert.True(page.SelectRandomEntity());
                }

            // Expects exactly one Info message per type, in the order of labels. For Indicator the
            // message is Выбираем произвольный глобальный показатель "n"(ID=…) with the type's
            // number as the ID. SqlReport and Calculator share the label "запрос".
            using (var c = new AutotestContext())
                Assert.Equal(labels.Select(l => "Выбираем произвольный " + l.Item2 + " \"n\"(ID=" + (int)l.Item1 + ")"),
                    c.logs.Where(l => l.message_type == MessageType.Info.ToString()).Select(l => l.message));
        }

        [Fact]
        public void Opened_ThrowsOnAnUnknownEntityTypeAndLeavesTheFormUnregistered()
        {
            // This test treats (EntityType)0 as a value that Opened does not recognise.
            using (var view = Show((EntityType)0))
            {
                var page = new EntityListViewTest();

                Assert.Throws<ArgumentOutOfRangeException>(() => page.Opened);
                // The exception comes before registration, so the view's handle must be absent
                // from TestingForms.
                Assert.False(TestingForms.Any(f => f.Handle == view.Handle));
            }
        }
    }
}
