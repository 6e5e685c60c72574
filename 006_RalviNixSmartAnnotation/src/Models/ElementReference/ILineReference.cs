/*
 * A reference extended with a direction vector and a list of points.
 */
using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    public interface ILineReference : IReference
    {
        XYZ Direction { get; }
        IList<XYZ> Points { get; }
    }
}
