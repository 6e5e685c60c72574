/*
 * Records for dimension requests: each pairs source and target references with placements, plus
 * style id, optional direction, chain path and setting.
 */
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Services;

internal record DimensionRequest(ReferenceRequest Source, ReferenceRequest Target, long DimensionStyleId, XYZ? Direction, int ChainPathId, Models.DimensionSettingModel Setting);

internal record ReferenceRequest(Models.ElementReference.IReference Reference, Models.DimensionPlacement Placement);
