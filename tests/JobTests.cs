/*
 * Runs real job steps, named by type and method, through the StepRun base's Run and Start helpers,
 * then checks the autotest log and the in-memory Catalogue for their effects. Steps write Info
 * messages carrying the ID of the object they picked, and Ids extracts those IDs so the assertions
 * can find that object in the catalogue. Several tests call Catalogue.Seed before taking counts.
 * Some tests remove what they created, because later steps pick templates at random and expect
 * them to have dictionaries or edit forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Allabex.Core.Testing.Data;
using Allabex.Core.Testing.Data.Autotest;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Allabex.Core.WinViews.Forms;
using Allabex.DWH2.DataModel.Data;
using Allabex.DWH2.DataModel.Data.VirtualObjects;
using Allabex.DWH2.Dynamic.Data;
using Xunit;

namespace Allabex.DWH2.Testing.Tests
{
    /// <summary>One short test a job: the steps run as the host runs them, against the application stand-in.</summary>
    public class JobTests : StepRun
    {
        [Fact]
        public void HandTest_RunsTheReferencesInOrderThenClosesTheApplication()
        {
            // References are passed without a namespace, and the BeginRegime entries show them
            // prefixed with the suite namespace, in the order given.
            var link = Run("EodTest.RefreshEodVerification", "MainMenuTest.SettingsVerification");

            Assert.Equal(new[] { "Allabex.DWH2.Testing.TestSuite.EodTest.RefreshEodVerification", "Allabex.DWH2.Testing.TestSuite.MainMenuTest.SettingsVerification" },
                Log(link).Where(l => l.message_type == MessageType.BeginRegime.ToString()).Select(l => l.form_regime));
            Assert.Empty(Messages(link, MessageType.Error.ToString()));
        }

        [Fact]
        public void HandTest_AnUnknownTypeStopsTheStepsAfterIt()
        {
            // The unknown reference fails the task, so only the first step logs BeginRegime, the
            // third never starts, and exactly one Error entry is written.
            Assert.NotEqual(0, Start("EodTest.RefreshEodVerification", "NoSuchTest.Method", "MainMenuTest.SettingsVerification"));

            using (var context = new AutotestContext())
            {
                // Single works without a link filter because this test's store holds only the one
                // task Start created.
                var task = context.tasks.Single();
                Assert.Equal(TestTaskStatus.Fail.ToString(), task.status);
                var begun = context.logs.Where(l => l.message_type == MessageType.BeginRegime.ToString()).Select(l => l.form_regime);
                Assert.Equal(new[] { "Allabex.DWH2.Testing.TestSuite.EodTest.RefreshEodVerification" }, begun);
                Assert.Single(context.logs, l => l.message_type == MessageType.Error.ToString());
            }
        }

        [Fact]
        public void MainMenu_OpensEverySettingsItemAndAnswersTheResetQuestion()
        {
            // Cleared first so that Any below sees only forms opened by this step.
            TestingForms.Clear();
            var link = Run("MainMenuTest.SettingsVerification");

            // A non-zero Handle shows that the form's window was actually created.
            Assert.True(TestingForms.Any(form => form.Handle != IntPtr.Zero), "no settings form was found open");
            var infos = Messages(link, MessageType.Info.ToString());
            Assert.Contains("Открываем пункт \"Сбросить состояния окон приложения\".", infos);
            Assert.Empty(Messages(link, MessageType.Error.ToString()));
        }
        /// <summary>The ids the step's log reports ("(ID=n)"), in order, from the Info entries that start with the text.</summary>
        private static List<int> Ids(int link, string start)
        {
            // For example, an Info message starting with the text and containing "(ID=42)" yields
            // 42. Messages that do not start with the text are skipped even if they carry an ID,
            // and a matching message without "(ID=" leaves the group empty, so int.Parse throws.
            return Messages(link, MessageType.Info.ToString()).Where(m => m.StartsWith(start))
                .Select(m => int.Parse(Regex.Match(m, @"\(ID=(\d+)\)").Groups[1].Value)).ToList();
        }

        private static void NoError(int link)
        {
            Assert.Empty(Messages(link, MessageType.Error.ToString()));
        }

        private static IEnumerable<EntityObject> Objects(EntityType type)
        {
            // Flattens the objects of every template of the type, so an object can be looked up by
            // ID whatever template owns it.
            return Catalogue.Templates(type).SelectMany(e => e.Objects);
        }

        [Fact]
        public void DictionaryTemplates_CreatedTemplateIsInTheCatalogue()
        {
            var link = Run("DictionariesTest.CreateMaketDictionaryVerification");

            // Single fails if the step logged no matching ID or more than one.
            var id = Ids(link, "Макет справочника").Single();
            Assert.Contains(Catalogue.Templates(EntityType.Dictionary), e => e.Id == id);
            NoError(link);
            // The steps of later tests pick any template at random: none may be left without dictionaries.
            Catalogue.Entities.RemoveAll(e => e.Id == id);
        }

        [Fact]
        public void DictionaryTemplates_SynchronisationMessageIsClosedByItsOk()
        {
            // hooked.Add returns false for a form already seen, so each ChooseForm gets exactly
            // one FormClosed handler, however often watch runs.
            var hooked = new HashSet<Form>();
            var answers = new List<DialogResult>();
            // watch is handed to Run along with the step; each call scans the open ChooseForm
            // instances for ones not yet hooked.
            EventHandler watch = (s, e) =>
            {
                foreach (var form in Application.OpenForms.OfType<ChooseForm>().Where(hooked.Add).ToList())
                    form.FormClosed += (f, c) => answers.Add(((Form)f).DialogResult);
            };

            var link = Run(watch, "DictionariesTest.SynchronizeMaketDictionaryVerification");

            // Exactly one ChooseForm must have closed, and it must have closed with OK.
            Assert.Equal(DialogResult.OK, Assert.Single(answers));
            NoError(link);
        }

        [Fact]
        public void Dictionaries_DeletedDictionaryLeavesItsTemplate()
        {
            var link = Run("DictionariesTest.DeleteDictionaryVerification");

            var id = Ids(link, "Выбираем произвольный(ую)").Single();
            // The ID is searched for among the objects of every dictionary template, so it must be
            // absent under every owner.
            Assert.DoesNotContain(Objects(EntityType.Dictionary), o => o.Id == id);
            NoError(link);
        }

        [Fact]
        public void DictionaryEditForms_DeletedFormLeavesItsDictionary()
        {
            var link = Run("DictionariesTest.DeleteFormEditVerification");

            var id = Ids(link, "Выделяем произвольную форму").Single();
            // Forms are gathered from every dictionary object, so the deleted form must be gone
            // wherever it was.
            Assert.DoesNotContain(Objects(EntityType.Dictionary).SelectMany(o => o.Forms), f => f.Id == id);
            NoError(link);
        }

        [Fact]
        public void DataSourceTemplates_DeletedTemplateLeavesTheCatalogue()
        {
            var link = Run("DocumentsTest.DeleteMaketDocumentVerification");

            var id = Ids(link, "Выбираем произвольный").Single();
            // Searches Catalogue.Entities itself, so the whole template must be gone, not just one
            // of its objects.
            Assert.DoesNotContain(Catalogue.Entities, e => e.Id == id);
            NoError(link);
        }

        [Fact]
        public void DataSourceTemplates_ExportedTemplateIsImportedAmongThem()
        {
            // Counts are taken after Seed and compared after both steps: the export followed by
            // the import must add exactly one source template and no dictionary template.
            Catalogue.Seed();
            var sources = Catalogue.Templates(EntityType.Source).Count;
            var dictionaries = Catalogue.Templates(EntityType.Dictionary).Count;

            var link = Run("DocumentsTest.ExportMaketDocumentVerification", "DocumentsTest.ImportMaketDocumentVerification");

            Assert.Equal(sources + 1, Catalogue.Templates(EntityType.Source).Count);
            Assert.Equal(dictionaries, Catalogue.Templates(EntityType.Dictionary).Count);
            NoError(link);
        }

        [Fact]
        public void DataSources_CreatedDocumentWithVerifiedAttributesIsInItsTemplate()
        {
            Catalogue.Seed();
            // IDs are taken before the step, so created holds exactly the objects whose ID did not
            // exist before; one is expected, of type Document.
            var before = Objects(EntityType.Source).Select(o => o.Id).ToList();

            var link = Run("DocumentsTest.CreateDocumentVerification");

            var created = Objects(EntityType.Source).Where(o => !before.Contains(o.Id)).ToList();
            Assert.Single(created);
            Assert.Equal(EntityObjectType.Document, created[0].Type);
            NoError(link);
            // Nor any document without edit forms.
            created[0].Owner.Objects.Remove(created[0]);
        }

        [Fact]
        public void DataSourceEditForms_ClonedFormIsAddedToItsDocument()
        {
            Catalogue.Seed();
            // Total number of forms over all source objects. Cloning must raise it by one, for
            // example from 10 to 11, whichever document received the clone.
            var before = Objects(EntityType.Source).Sum(o => o.Forms.Count);

            var link = Run("DocumentsTest.CloneFormEditDocumentVerification");

            Assert.Equal(before + 1, Objects(EntityType.Source).Sum(o => o.Forms.Count));
            NoError(link);
        }

        [Fact]
        public void Eod_DeletedTemplateLeavesTheCatalogue()
        {
            var link = Run("EodTest.DeleteEodVerification");

            // EOD templates are held in Catalogue.EodTemplates, not in Entities, so that list is
            // searched.
            var id = Ids(link, "Выбираем произвольный шаблон ЭОД").Single();
            Assert.DoesNotContain(Catalogue.EodTemplates, t => t.Id == id);
            NoError(link);
        }

        [Fact]
        public void GlobalIndicators_CreatedIndicatorIsInTheCatalogue()
        {
            Catalogue.Seed();
            var before = Catalogue.Indicators.Count;

            var link = Run("GlobalIndicatorsTest.CreateVerification");

            // Exactly one indicator must be added over the seeded count.
            Assert.Equal(before + 1, Catalogue.Indicators.Count);
            NoError(link);
        }

        [Fact]
        public void RdlReports_ClonedReportIsInTheCatalogue()
        {
            Catalogue.Seed();
            var before = Catalogue.Reports.Count;

            var link = Run("ReportsRdlTest.CloneReportsRdlVerification");

            // Exactly one report must be added over the seeded count.
            Assert.Equal(before + 1, Catalogue.Reports.Count);
            NoError(link);
        }
    }
}
