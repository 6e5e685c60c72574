// Stand-in for Revit's Autodesk.Revit.DB.DXFExportOptions: options of a DXF export.
namespace Autodesk.Revit.DB
{
    public class DXFExportOptions
    {
        public string LayerMapping { get; set; }
        public PropOverrideMode PropOverrides { get; set; }
        public bool ExportingAreas { get; set; }
        public SolidGeometry ExportOfSolids { get; set; }
        public ExportColorMode Colors { get; set; }
        public ACADVersion FileVersion { get; set; }
        public LineScaling LineScaling { get; set; }
        public string LinetypesFileName { get; set; }
        public bool MarkNonplotLayers { get; set; }
        public string NonplotSuffix { get; set; }
        public bool SharedCoords { get; set; }
        public ExportUnit TargetUnit { get; set; }
        public TextTreatment TextTreatment { get; set; }
    }
}
