using System.Collections.Generic;
using RalviNix.SmartAnnotation.ViewModels;

namespace RalviNix.SmartAnnotation.Services
{
    /// <summary>
    /// The annotation jobs queued for a batch run, in the order they were added.
    /// </summary>
    public static class BatchJobQueue
    {
        public static List<AnnotationJobRequestViewModel> Jobs { get; } = new List<AnnotationJobRequestViewModel>();
    }
}
