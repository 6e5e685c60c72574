/*
 * Tests the batch annotation queue held in the static BatchJobQueue.Jobs list. The command leaves
 * a job queued when its run fails and reports an empty queue through a task dialog. Run passes
 * each job's chosen action and template to its callback and empties the list. Because the list is
 * static, each test leaves it empty: the first test clears it itself, and the second relies on
 * Run.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using RalviNix.SmartAnnotation.Commands;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Properties;
using RalviNix.SmartAnnotation.Services;
using RalviNix.SmartAnnotation.ViewModels;
using Xunit;

namespace RalviNix.SmartAnnotation.Tests.Settings
{
    /// <summary>
    /// AddBatchJob reads the project's templates through SettingsTemplateRepository, which stops at ja.wn, so the tests
    /// queue their jobs themselves; BatchJobQueue's window does not load under Mono, so the queue is run beneath it.
    /// </summary>
    public class BatchTests
    {
        [Fact]
        public void A_queued_job_stays_queued_until_it_has_run_and_an_empty_queue_says_so()
        {
            var host = new RevitHost.Host(typeof(BatchJobQueueCommand).Assembly.Location);
            var document = TemplateTests.Project();
            var template = new SettingTemplateModel { Name = "Ducts", TagSettings = new List<TagSettingModel>() };
            // The job starts with Arrange over all tags and the "Ducts" template, which has no tag
            // settings.
            var job = new AnnotationJobRequestViewModel(document.ActiveView, [template], template, AnnotationJobAction.Arrange, ArrangementMode.AllTags);
            BatchJobQueue.Jobs.Add(job);

            // The run is expected to fail, and the job must still be the only one in the queue.
            Assert.Equal(Result.Failed, host.Run(typeof(BatchJobQueueCommand).FullName, document));
            Assert.Same(job, BatchJobQueue.Jobs.Single());

            BatchJobQueue.Jobs.Clear();
            Assert.Equal(Result.Succeeded, host.Run(typeof(BatchJobQueueCommand).FullName, document));
            // TaskDialog.Shown collects the texts shown. EndsWith only requires the shown text to
            // end with the message.
            Assert.Contains(TaskDialog.Shown.ToList(), s => s.EndsWith(Resources.NoBatchAnnotationJobMessage));
        }

        [Fact]
        public void The_queue_runs_each_job_with_the_action_and_template_chosen_for_it()
        {
            var model = new PipeModel();
            var templates = new List<SettingTemplateModel> { new() { Name = "Default", IsDefault = true }, new() { Name = "Ducts" } };
            var job = new AnnotationJobRequestViewModel(model.View, templates, templates[0], AnnotationJobAction.TagAndArrange, ArrangementMode.OnlyNewTags);
            // The action and template are changed after construction, so the run must use the
            // job's current choices, not the ones passed to the constructor.
            job.Action = AnnotationJobAction.Arrange;
            job.SelectedTemplate = templates[1];
            BatchJobQueue.Jobs.Add(job);
            var runs = new List<AnnotationSetting>();

            // The callback receives each job's view and AnnotationSetting, and it records the
            // setting instead of annotating.
            var outcome = BatchJobQueue.Run((view, setting) => runs.Add(setting));

            Assert.Equal((AnnotationJobAction.Arrange, "Ducts"), (runs.Single().Action, runs.Single().SettingTemplate.Name));
            Assert.Empty(BatchJobQueue.Jobs);
            // After the single job has run, Run returns the success prompt.
            Assert.Equal(Resources.SmartAnnotationSuccessPrompt, outcome);
        }
    }
}
