using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models.ElementReference;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Models.DimensionReference;

/// <summary>
/// Describes which placements a category supports; two models are equal when their Id values match,
/// whatever the title or placements.
/// </summary>
public class DimensionReferenceModel : IDimensionReferenceModel, IEquatable<IDimensionReferenceModel>
{
    #region Properties
    /// <inheritdoc />
    public BuiltInCategory Category { get; set; }

    /// <inheritdoc />
    public IReadOnlyList<DimensionPlacement> Placements { get; set; }

    /// <inheritdoc />
    public Guid Id { get; set; }

    /// <inheritdoc />
    public string Title { get; set; }

    #endregion

    /// <inheritdoc />
    public bool Equals(IDimensionReferenceModel? other) => Id.Equals(other?.Id);
    #region Static Members
    /// <summary>
    ///     Predefined instance of GridLine reference models.
    /// </summary>
    public static IDimensionReferenceModel GridLine = ElementReference.GridLine.DimensionReferences;

    /// <summary>
    ///     Predefined instance of Wall reference models.
    /// </summary>
    public static IDimensionReferenceModel Wall = ElementReference.Wall.DimensionReferences;

    /// <summary>
    ///     Predefined instance of Pipe reference models.
    /// </summary>
    public static IDimensionReferenceModel Pipe = NativePipe.DimensionReferences;

    /// <summary>
    ///     Predefined instance of AirTerminal reference models.
    /// </summary>
    public static IDimensionReferenceModel AirTerminal = ElementReference.AirTerminal.DimensionReferences;

    /// <summary>
    ///     Predefined instance of Conduit reference models.
    /// </summary>
    public static IDimensionReferenceModel Conduit = ElementReference.Conduit.DimensionReferences;

    /// <summary>
    ///     Predefined instance of Duct reference models.
    /// </summary>
    public static IDimensionReferenceModel Duct = NativeDuct.DimensionReferences;

    /// <summary>
    ///     Predefined instance of DuctAccessories reference models.
    /// </summary>
    public static IDimensionReferenceModel DuctAccessories = ElementReference.DuctAccessories.DimensionReferences;

    /// <summary>
    ///     Predefined instance of PipeAccessories reference models.
    /// </summary>
    public static IDimensionReferenceModel PipeAccessories = ElementReference.PipeAccessories.DimensionReferences;

    /// <summary>
    ///     Predefined instance of SpecialityEquipment reference models.
    /// </summary>
    public static IDimensionReferenceModel SpecialityEquipment = ElementReference.SpecialityEquipment.DimensionReferences;

    /// <summary>
    ///     Predefined instance of MechanicalEquipment reference models.
    /// </summary>
    public static IDimensionReferenceModel MechanicalEquipment = ElementReference.MechanicalEquipment.DimensionReferences;

    /// <summary>
    ///     Predefined instance of PlumbingFixture reference models.
    /// </summary>
    public static IDimensionReferenceModel PlumbingFixture = ElementReference.PlumbingFixture.DimensionReferences;

    /// <summary>
    ///     Predefined instance of Spriklers reference models.
    /// </summary>
    public static IDimensionReferenceModel Spriklers = ElementReference.Spriklers.DimensionReferences;

    /// <summary>
    ///     Predefined instance of LightingFixture reference models.
    /// </summary>
    public static IDimensionReferenceModel LightingFixture = ElementReference.LightingFixture.DimensionReferences;

    /// <summary>
    ///     Predefined instance of LightingDevice reference models.
    /// </summary>
    public static IDimensionReferenceModel LightingDevices = LightingDevice.DimensionReferences;

    /// <summary>
    ///     Predefined instance of ElectricalEquipment reference models.
    /// </summary>
    public static IDimensionReferenceModel ElectricalEquipment = ElementReference.ElectricalEquipment.DimensionReferences;

    /// <summary>
    ///     Predefined instance of ElectricalFixture reference models.
    /// </summary>
    public static IDimensionReferenceModel ElectricalFixture = ElementReference.ElectricalFixture.DimensionReferences;

    /// <summary>
    ///     Predefined instance of GenericModel reference models.
    /// </summary>
    public static IDimensionReferenceModel GenericModel = ElementReference.GenericModel.DimensionReferences;

    /// <summary>
    ///     Predefined instance of FabricationDuct reference models.
    /// </summary>
    public static IDimensionReferenceModel FabricationDuct = ElementReference.FabricationDuct.DimensionReferences;

    /// <summary>
    ///     Predefined instance of FabricationPipe reference models.
    /// </summary>
    public static IDimensionReferenceModel FabricationPipe = ElementReference.FabricationPipe.DimensionReferences;

    /// <summary>
    ///     Predefined instance of FabricationHanger reference models.
    /// </summary>
    public static IDimensionReferenceModel FabricationHanger = ElementReference.FabricationHanger.DimensionReferences;

    /// <summary>
    ///     Predefined instance of FabricationContainment reference models.
    /// </summary>
    public static IDimensionReferenceModel FabricationContainment = ElementReference.FabricationContainment.DimensionReferences;

    /// <summary>
    /// Predefined instance of StructuralColumn reference models.
    /// </summary>
    public static IDimensionReferenceModel StructuralColumn = ElementReference.StructuralColumn.DimensionReferences;

    /// <summary>
    /// Predefined instance of lower slab reference models.
    /// </summary>
    public static IDimensionReferenceModel LowerSlabFace = Slab.LoweReferenceModel;

    /// <summary>
    /// Predefined instance of upper slab reference models.
    /// </summary>
    public static IDimensionReferenceModel UpperSlabFace = Slab.UpperReferenceModel;

    /// <summary>
    /// Predefined instance of LevelLine reference models.
    /// </summary>
    public static IDimensionReferenceModel LevelLine = ElementReference.LevelLine.DimensionReferences;

    /// <summary>
    /// Predefined instance of Site reference models.
    /// </summary>
    public static IDimensionReferenceModel Site = ElementReference.Site.DimensionReferences;

    /// <summary>
    /// Predefined instance of DataDevice reference models.
    /// </summary>
    public static IDimensionReferenceModel DataDevice = ElementReference.DataDevice.DimensionReferences;

    /// <summary>
    /// Predefined instance of CableTray reference models.
    /// </summary>
    public static IDimensionReferenceModel CableTray = ElementReference.CableTray.DimensionReferences;

    /// <summary>
    /// Predefined instance of Structural Framing reference models.
    /// </summary>
    public static IDimensionReferenceModel StructuralFraming = ElementReference.StructuralFraming.DimensionReferences;

    /// <summary>
    /// Predefined instance of PipeFitting reference models.
    /// </summary>
    public static IDimensionReferenceModel PipeFitting = ElementReference.PipeFitting.DimensionReferences;


    /// <summary>
    /// Predefined instance of FoodServiceEquipment reference models.
    /// </summary>
    public static IDimensionReferenceModel FoodServiceEquipment = ElementReference.FoodServiceEquipment.DimensionReferences;


    #endregion
    /// <inheritdoc />
    public override bool Equals(object? obj)
    {
        // Exact runtime type match is required, so a different IDimensionReferenceModel
        // implementation with the same Id is unequal here though the typed Equals would accept it.
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != this.GetType()) return false;
        return Equals((IDimensionReferenceModel)obj);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Hash uses Id alone to stay consistent with Equals.
        return Id.GetHashCode();
    }
}
