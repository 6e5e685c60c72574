/*
 * A planar UV direction paired with a scalar length.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models.Graph
{
    public interface IDirectionalElement
    {
        UV Direction { get; }

        double Length { get; }
    }
}
