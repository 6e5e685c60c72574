using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Models.ElementReference;

/// <summary>
/// Provides methods to compare center line references of ducts and pipes.
/// </summary>
internal static class DuctPipeCenterLineRefBase
{
    /// <summary>
    /// Determines whether a reference point is equal to another reference point.
    /// </summary>
    /// <param name="reference">The first reference.</param>
    /// <param name="document">The current active revit document.</param>
    /// <param name="other">The second reference.</param>
    public static bool IsReferenceEqual(this Reference reference, Document document, Reference? other)
    {
        // Exact API equality is tried first; the string comparison is the fallback.
        if (reference.Equals(other)) return true;
        
        // Only the other side is stripped of that token before comparing; a null other never
        // equals.
        var otherRepresentation = other?.ConvertToStableRepresentation(document).Replace("NeverMind", "");
        return reference.ConvertToStableRepresentation(document) == otherRepresentation;
    }
}
