/*
 * Holds a Revit Reference together with its element, a string Guid, an origin and a kind. It can
 * be compared with a raw Reference and converted for a RevitLinkInstance.
 */
using Autodesk.Revit.DB;

using System;

namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    public interface IReference
    {
        Element Element { get; }
        Reference Reference { get; }
        string Guid { get; } 
        XYZ Origin { get; }
        ElementReferenceType Type { get; }

        bool Equals(Reference reference);

        void ConvertToLinkReference(RevitLinkInstance revitLinkInstance);
    }
}
