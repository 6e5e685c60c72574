/*
 * Tag-specific view over an element proxy with equality: head position, origin, text and tagged
 * ids are read-only, orientation and leader members are settable, and Move shifts the tag by a
 * vector.
 */
using Autodesk.Revit.DB;

using System;

namespace RalviNix.SmartAnnotation.Models
{
    internal interface ITagProxy : IElementProxy, IEquatable<ITagProxy>
    {
        XYZ TagHeadPosition { get; }
        bool IsOrphaned { get; }
        XYZ Origin { get; }
        TagOrientation TagOrientation { get; set; }
        LinkElementId TaggedElementId { get; }
        ElementId TaggedLocalElementId { get; }
        string TagText { get; }

        bool HasLeader { get; set; }
        LeaderEndCondition LeaderEndCondition { get; set; }
        XYZ LeaderEnd { get; set; }
        XYZ LeaderElbow { get; set; }
        void Move(XYZ vector);
    }
}
