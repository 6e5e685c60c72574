/*
 * OnProgressStart passes a total step count and an action label, while OnProgress carries no
 * arguments.
 */
namespace RalviNix.SmartAnnotation.Export
{
    public interface ILongRunningProgress
    {
        event ProgressStart OnProgressStart;
        event Progress OnProgress;
    }
  
    public delegate void Progress();
    public delegate void ProgressStart(int totalSteps, string action);
}
