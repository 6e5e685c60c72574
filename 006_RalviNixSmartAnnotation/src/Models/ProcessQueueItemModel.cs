using System;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels;

namespace RalviNix.SmartAnnotation.Models
{
    /// <summary>
    /// A view waiting for, or processed by, the cloud arrangement: its request, state and result.
    /// </summary>
    public class ProcessQueueItemModel
    {
        public int ViewId { get; set; }
        public string ViewTitle { get; set; }
        public ViewModelStatus Status { get; set; }
        public string Message { get; set; }
        public string ProcessRequestId { get; set; }
        public DateTime ProcessStartTime { get; set; }
        public RegeneratedTagsResult ProcessResult { get; set; }
        public ElementId HatchId { get; set; }
    }
}
