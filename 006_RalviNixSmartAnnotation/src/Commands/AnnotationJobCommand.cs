using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities;
using RalviNix.SmartAnnotation.Services;
using RalviNix.SmartAnnotation.Views;

namespace RalviNix.SmartAnnotation.Commands
{
    /// <summary>
    /// Runs one annotation job of the lite pipeline on the active view: the user picks the
    /// setting template, then the elements are tagged or dimensioned and arranged.
    /// </summary>
    public abstract class AnnotationJobCommand : IExternalCommand
    {
        protected abstract AnnotationJobAction Action { get; }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try
            {
                var progressWindow = new ProgressbarWindow(commandData.Application);
                try
                {
                    var service = new LiteTaggingService(commandData.Application, progressWindow);
                    service.TagAndArrange(commandData.Application.ActiveUIDocument.ActiveView, Action);
                }
                finally
                {
                    progressWindow.CloseWindow();
                }
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Cancelled;
            }
            catch (OperationCanceledException)
            {
                return Result.Cancelled;
            }
            catch (Exception e)
            {
                Logger.SendFeedbackToSupport(commandData.Application.Application, GetType().Name, e);
                return Result.Failed;
            }
        }
    }

    [Transaction(TransactionMode.Manual)]
    public class TagAndArrangeCommand : AnnotationJobCommand
    {
        protected override AnnotationJobAction Action => AnnotationJobAction.TagAndArrange;
    }

    [Transaction(TransactionMode.Manual)]
    public class ArrangeCommand : AnnotationJobCommand
    {
        protected override AnnotationJobAction Action => AnnotationJobAction.Arrange;
    }

    [Transaction(TransactionMode.Manual)]
    public class TagAllCommand : AnnotationJobCommand
    {
        protected override AnnotationJobAction Action => AnnotationJobAction.TagAll;
    }

    [Transaction(TransactionMode.Manual)]
    public class CreateDimensionCommand : AnnotationJobCommand
    {
        protected override AnnotationJobAction Action => AnnotationJobAction.DimensionAndArrange;
    }
}
