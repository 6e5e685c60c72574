using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Controls
{
    /// <summary>
    /// A tag type paired with the position settings it is placed with.
    /// </summary>
    public class TagSymbol : Models.TagSymbolInfo
    {
        public TagSymbol(FamilySymbol tagSymbol, TagPosition tagPosition) : base(tagSymbol)
        {
            TagPosition = tagPosition;
        }

        public TagPosition TagPosition { get; set; }
    }
}
