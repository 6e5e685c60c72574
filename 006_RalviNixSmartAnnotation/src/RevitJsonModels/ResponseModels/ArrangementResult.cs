/*
 * Abstract base of arrangement results, whose Type string names the kind; DimensionResult sets it
 * in its constructor.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels;

public abstract class ArrangementResult
{
    public string Type { get; set; }
}
