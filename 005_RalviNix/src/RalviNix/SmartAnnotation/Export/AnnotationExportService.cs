/*
 * Declares two rendering result holders: one lists an element's line segments, and the other pairs
 * a text with its location and bounding box. Each property returns its private readonly field
 * directly.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;


namespace RalviNix.SmartAnnotation.Export
{
    public class ElementRenderResult
    {
        /// <summary>
        /// Readonly fixes the list reference, not its contents; the property hands out that same
        /// list, so callers can add or remove segments through it.
        /// </summary>
        private readonly List<LineSegmentRecord> _lineSegments;
        public List<LineSegmentRecord> LineSegments => _lineSegments;
    }

    public class RenderedText
    {
        private readonly BoundingBox _boundingBox;
        private readonly XYZ _location;
        private readonly string _text;
        public BoundingBox BoundingBox => _boundingBox;
        public XYZ Location => _location;
        public string Text => _text;
    }
}
