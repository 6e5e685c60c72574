/*
 * Callback that receives the largest indentation once indentation calculation finishes.
 */
namespace RalviNix.SchematicTools.Models.Schematic.Actions.Observers
{
    public interface IIndentationObserver
    {
        void OnIndentationCalculationFinished(int maxIndentation);
    }
}
