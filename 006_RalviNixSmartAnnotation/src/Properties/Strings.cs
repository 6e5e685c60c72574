/*
 * Collects fixed English literals as expression-bodied properties. Some are captions and user
 * messages, while the two GUID strings and the two prefixes are values other code works with, not
 * text for display.
 */
namespace RalviNix.SmartAnnotation.Properties
{
    /// <summary>
    /// Resource strings of the arrange template window, the dimension templates of structural
    /// elements and the alternate filters' details.
    /// </summary>
    public static class Strings
    {
        public static string ArrangeTemplateSetting_OnApply_SelectTemplate => "The settings were saved. Select the template again to use them.";

        public static string ArrangeTemplateSetting_OnApply_SelectTemplateTitle => "Arrange Template";

        public static string Settings_Dimension_Category_CenterStructureColumns => "Structural Columns (Center)";

        public static string Settings_Dimension_Category_CenterStructureFraming => "Structural Framing (Center)";

        /// <summary>
        /// Unlike the captions around them, these two GUID strings are template identifiers.
        /// Editing one changes the id it carries, not just wording.
        /// </summary>
        public static string DimensionTemplate_Structural_Column => "9c851132-3e87-456d-bb35-671944cbd132";

        public static string DimensionTemplate_Structural_Framing => "97373c99-7a13-4ec0-b7a1-fb45f515e030";

        public static string NotAtRunStartEndDetail => "Not at the start or end of the run";

        public static string TagTextUnchangedDetail => "Tag text unchanged";

        /// <summary>
        /// Both prefixes keep their trailing underscore inside the literal, so code that prepends
        /// them to another string gets the separator without adding it.
        /// </summary>
        public static string TypeProperty_Builtin_ => "Builtin_";

        public static string TypeProperty_Custom_ => "Custom_";

        public static string UnchangedParametersMessage => "Unchanged parameters (current | previous):";

        public static string UnknownPipeOrientationError => "The orientation of the pipe is unknown.";
    }
}
