using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class TextNoteJsonModel
{
    public TextNoteJsonModel()
    {
    }

    /// <summary>
    /// Copies identity fields only; Text and Direction stay null. A null argument throws.
    /// </summary>
    public TextNoteJsonModel(ElementJsonModel elementModel) : this()
    {
        ElementId = elementModel.ElementId;
        FamilyName = elementModel.FamilyName;
        TypeName = elementModel.TypeName;
        TypeId = elementModel.TypeId;
        CategoryName = elementModel.CategoryName;
        Pinned = elementModel.Pinned;
        // ToList makes a separate list that holds the same point objects; a null source list stays
        // null.
        BoundingBoxPoints = elementModel.BoundingBoxPoints?.ToList();
    }

    /// <summary>
    /// This will be for text notes, view type elements (like section, plan),...
    /// </summary>
    public string ElementId { get; set; }
    public string FamilyName { get; set; }
    public string TypeName { get; set; }
    public long TypeId { get; set; }
    public string CategoryName { get; set; }
    public bool Pinned { get; set; }
    public List<XYZModel> BoundingBoxPoints { get; set; }

    /// <summary>
    /// If the ElementId parameter is the id of a text note element, this property must be null.
    /// </summary>
    public string Text { get; set; }

    /// <summary>
    /// If the ElementId parameter is the id of a text note element, this property must be null.
    /// </summary>
    public XYZModel Direction { get; set; }
}
