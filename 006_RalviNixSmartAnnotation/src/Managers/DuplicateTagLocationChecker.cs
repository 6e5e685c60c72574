using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Controls;

namespace RalviNix.SmartAnnotation.Managers
{
    /// <summary>
    /// Remembers where each tag type was placed during one run: true the first time an element
    /// location is met for a tag type, false when that tag type already stands at that location.
    /// </summary>
    public class DuplicateTagLocationChecker
    {
        private readonly HashSet<string> _locations = new HashSet<string>();

        public bool IsLocationCollide(Element element, TagPosition tagPosition)
        {
            XYZ point = element.Location switch
            {
                LocationCurve locationCurve => locationCurve.Curve.Evaluate(0.5, true),
                LocationPoint locationPoint => locationPoint.Point,
                _ => null
            };
            if (point == null) return true;
            return _locations.Add($"{tagPosition.TagId}:{Math.Round(point.X, 6)}:{Math.Round(point.Y, 6)}:{Math.Round(point.Z, 6)}");
        }
    }
}
