using System;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;

namespace RalviNix.SmartAnnotation.Helpers
{
    public static class GeneralAnnotationMethods
    {
        public static string GetEnumDescription(Enum value)
        {
            return value.GetEnumDescription();
        }

        /// <summary>
        /// The elbow of the tag's leader to its first tagged reference.
        /// </summary>
        public static XYZ GetLeaderElbow(IndependentTag tag)
        {
            return tag.LeaderElbow();
        }

        /// <summary>
        /// Centre of the element's model bounding box; null when it has none.
        /// </summary>
        public static XYZ GetGeometryCenterPointOfElement(Element element)
        {
            return element.get_BoundingBox(null)?.Center();
        }
    }
}
