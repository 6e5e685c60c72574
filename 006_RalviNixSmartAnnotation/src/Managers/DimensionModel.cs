/*
 * Pairs a fabrication dimension definition with a writable name that starts as the definition's
 * own name.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Managers;

internal class DimensionModel(FabricationDimensionDefinition dimensionDefinition) : IFabricationDimensionName
{
	public FabricationDimensionDefinition DimensionDefinition { get; } = dimensionDefinition;
	public string Name { get; set; } = dimensionDefinition.Name;
}
