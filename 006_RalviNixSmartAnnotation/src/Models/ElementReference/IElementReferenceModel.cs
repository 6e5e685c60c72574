/*
 * For one built-in category, GetReferences yields IReference items for an element in a view,
 * either unfiltered or for one given ElementReferenceType.
 */
using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    public interface IElementReferenceModel
    {
        BuiltInCategory Category { get; }

        IEnumerable<IReference> GetReferences(Element element, View view);

        IEnumerable<IReference> GetReferences(Element element, View view, ElementReferenceType type);
    }
}
