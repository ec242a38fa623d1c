using System;
using System.Linq;
using Allabex.Core.Testing.Data;
using Allabex.Core.Testing.Data.Autotest;
using Allabex.Core.Testing.Data.UI.Tools.Properties;
using Xunit;

namespace Allabex.DWH2.Testing.Tests
{
    /// <summary>One short test a job: the steps run as the host runs them, against the application stand-in.</summary>
    public class JobTests : StepRun
    {
        [Fact]
        public void HandTest_RunsTheReferencesInOrderThenClosesTheApplication()
        {
            var link = Run("EodTest.RefreshEodVerification", "MainMenuTest.SettingsVerification");

            Assert.Equal(new[] { "Allabex.DWH2.Testing.TestSuite.EodTest.RefreshEodVerification", "Allabex.DWH2.Testing.TestSuite.MainMenuTest.SettingsVerification" },
                Log(link).Where(l => l.message_type == MessageType.BeginRegime.ToString()).Select(l => l.form_regime));
            Assert.Empty(Messages(link, MessageType.Error.ToString()));
        }

        [Fact]
        public void HandTest_AnUnknownTypeStopsTheStepsAfterIt()
        {
            Assert.NotEqual(0, Start("EodTest.RefreshEodVerification", "NoSuchTest.Method", "MainMenuTest.SettingsVerification"));

            using (var context = new AutotestContext())
            {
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
            TestingForms.Clear();
            var link = Run("MainMenuTest.SettingsVerification");

            Assert.True(TestingForms.Any(form => form.Handle != IntPtr.Zero), "no settings form was found open");
            var infos = Messages(link, MessageType.Info.ToString());
            Assert.Contains("Открываем пункт \"Сбросить состояния окон приложения\".", infos);
            Assert.Empty(Messages(link, MessageType.Error.ToString()));
        }
    }
}
