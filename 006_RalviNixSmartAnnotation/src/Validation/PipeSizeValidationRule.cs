using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Validation
{
    /// <summary>
    /// Accepts text that reads as a pipe size in the document units and is not negative.
    /// </summary>
    public class PipeSizeValidationRule : LengthValidationRule
    {
        public PipeSizeValidationRule(Units units) : base(units)
        {
        }

        protected override ForgeTypeId Spec => SpecTypeId.PipeSize;
    }
}
