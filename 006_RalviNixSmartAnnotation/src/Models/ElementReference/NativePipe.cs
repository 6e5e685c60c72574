/*
 * Provides dimension references for pipes, which offer only the center line. Both GetReferences
 * overloads delegate to the GetDuctPipeCenterLineReference extension, the same one NativeDuct uses
 * for its center line. Unlike ducts, pipes never return face edges.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models.DimensionReference;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    internal class NativePipe : IElementReferenceModel
    {
        /// <summary>
        /// Each access builds a new descriptor with the single center-line placement.
        /// </summary>
        public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel
        {
            Title = Labels.Pipe,
            Category = BuiltInCategory.OST_PipeCurves,
            Id = Guid.Parse(Constants.PipeId),
            Placements = new List<DimensionPlacement>
                { DimensionPlacement.CenterLine }
        };
        public BuiltInCategory Category => BuiltInCategory.OST_PipeCurves;

        public IEnumerable<IReference> GetReferences(Element element, View view)
        {
            return GetCenterLineReference(element, view);
        }

        private IEnumerable<IReference> GetCenterLineReference(Element element, View view)
        {
            return element.GetDuctPipeCenterLineReference(view);
        }

        public IEnumerable<IReference> GetReferences(Element element, View view, ElementReferenceType type)
        {
            // Requests for any type other than center line give an empty sequence.
            if (type == ElementReferenceType.CenterLine)
                return GetCenterLineReference(element, view);

            return Enumerable.Empty<IReference>();
        }
    }
}
