using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Properties;
using RalviNix.SmartAnnotation.ViewModels;
using Serilog;

namespace RalviNix.SmartAnnotation.Services
{
    /// <summary>
    /// The annotation jobs queued for a batch run, in the order they were added.
    /// </summary>
    public static class BatchJobQueue
    {
        public static List<AnnotationJobRequestViewModel> Jobs { get; } = new List<AnnotationJobRequestViewModel>();

        /// <summary>
        /// Runs the queued jobs one after the other, each with the action, arrangement mode and setting template
        /// chosen for it; a job leaves the queue once it has run, a failed one stays, a cancel stops the run.
        /// Answers the message that reports the outcome.
        /// </summary>
        public static string Run(Action<View, AnnotationSetting> runJob)
        {
            var jobs = Jobs.ToList();
            foreach (var job in jobs)
            {
                try
                {
                    runJob(job.View, new AnnotationSetting { Action = job.Action, ArrangementMode = job.ArrangementMode, SettingTemplate = job.SelectedTemplate });
                    Jobs.Remove(job);
                }
                catch (Exception e) when (e is OperationCanceledException or Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    return Resources.AnnotaionJobCanceledMessage;
                }
                catch (Exception e)
                {
                    Log.Error(e, "Batch job of view {View} failed", job.ViewTitle);
                }
            }

            var failed = jobs.Count(Jobs.Contains);
            return failed == 0 ? Resources.SmartAnnotationSuccessPrompt
                : failed == jobs.Count ? Resources.AnnotaionJobFailedMessage : Resources.AnnotaionJobPartialyFailedMessage;
        }
    }
}
