namespace RalviNix.SmartAnnotation.Models
{
    /// <summary>
    /// A class that contains the metadata of an element used in the JSON files.
    /// </summary>
    public class ElementModel
    {
        /// <summary>
        /// Shared by all element metadata read from the JSON files.
        /// </summary>
        public string Title { get; set; }
        public Autodesk.Revit.DB.BuiltInCategory TagCategory { get; set; }
        public Autodesk.Revit.DB.BuiltInCategory ElementCategory { get; set; }
        public ElementCategoryClass Class { get; set; }
    }
}
