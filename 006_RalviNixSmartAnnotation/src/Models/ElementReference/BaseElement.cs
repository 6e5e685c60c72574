namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    /// <summary>
    /// Title and template id of the base elements offered as dimension anchors.
    /// </summary>
    internal static class BaseElement
    {
        public static class Wall
        {
            public static string Title => "Walls";
            public static string Guid => "bf2a8ae9-8c9b-447d-aa37-d5d7fa590ab3";
        }
    }
}
