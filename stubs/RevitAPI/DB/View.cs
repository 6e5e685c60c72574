// Stand-in for Revit's Autodesk.Revit.DB.View: a view of the model: its type, scale, directions and crop box held in properties.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Keeps view state in settable properties and stands for temporary isolation with one id list.
    /// Disabling any temporary mode clears that list, where Revit ends only the mode named.
    /// Temporary view properties always read as off.
    /// </summary>
    public class View : Element
    {
        public ViewType ViewType { get; set; } = ViewType.FloorPlan;
        public int Scale { get; set; } = 100;
        public XYZ ViewDirection { get; set; } = XYZ.BasisZ;
        public XYZ UpDirection { get; set; } = XYZ.BasisY;
        public XYZ RightDirection { get; set; } = XYZ.BasisX;
        public XYZ Origin { get; set; } = XYZ.Zero;
        public BoundingBoxXYZ CropBox { get; set; } = new BoundingBoxXYZ();
        public bool CropBoxActive { get; set; }
        public bool CropBoxVisible { get; set; }
        public bool IsTemplate { get; set; }
        public ViewDiscipline Discipline { get; set; } = ViewDiscipline.Coordination;
        public Level GenLevel { get; set; }
        public Dictionary<ElementId, OverrideGraphicSettings> Overrides { get; } = new Dictionary<ElementId, OverrideGraphicSettings>();
        public OverrideGraphicSettings GetElementOverrides(ElementId elementId) => Overrides.TryGetValue(elementId, out var settings) ? settings : new OverrideGraphicSettings();
        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings) => Overrides[elementId] = overrideGraphicSettings;

        public List<ElementId> IsolatedIds { get; } = new List<ElementId>();

        public void IsolateElementsTemporary(ICollection<ElementId> elementIds)
        {
            IsolatedIds.Clear();
            IsolatedIds.AddRange(elementIds);
        }

        public void DisableTemporaryViewMode(TemporaryViewMode mode) => IsolatedIds.Clear();

        public ElementId PrimaryViewId { get; set; } = ElementId.InvalidElementId;
        public string Title => $"{ViewType}: {Name}";
        public TemporaryViewModes TemporaryViewModes { get; } = new TemporaryViewModes();
        public ElementId GetPrimaryViewId() => PrimaryViewId;
        public ViewCropRegionShapeManager GetCropRegionShapeManager() => new ViewCropRegionShapeManager(this);
        public bool IsTemporaryViewPropertiesModeEnabled() => false;
        public bool IsTemporaryHideIsolateActive() => IsolatedIds.Count > 0;

        public ElementId ViewTemplateId { get; set; } = ElementId.InvalidElementId;
    }
}
