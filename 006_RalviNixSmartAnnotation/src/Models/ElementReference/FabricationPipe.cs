/*
 * Links fabrication pipework to the shared FabricationPartReferences logic, which produces its
 * center-line and face references. The static descriptor lists only the CenterLine placement and
 * is rebuilt on each access.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models.DimensionReference;
using System;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    internal class FabricationPipe : FabricationPartReferences
    {
        public override BuiltInCategory Category => BuiltInCategory.OST_FabricationPipework;

        public static IDimensionReferenceModel DimensionReferences => new DimensionReferenceModel()
        {
            Title = ja.wn.JF(),
            Category = BuiltInCategory.OST_FabricationPipework,
            Id = Guid.Parse(ja.wn.Jf()),
            Placements = new List<DimensionPlacement>
            {
                DimensionPlacement.CenterLine
            }
        };
    }
}
