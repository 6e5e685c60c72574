/*
 * An immutable box given by Min and Max corners plus a transform; every constructor sets Type to
 * Original, and only an object initializer can change it.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.RevitJsonModels;

namespace RalviNix.SmartAnnotation.Models
{
    public sealed class BoundingBox
    {
        public XYZ Min { get; }
        public XYZ Max { get; }
        public Transform Transform { get; }
        public BoundingBoxType Type { get; init; }

        public BoundingBox()
        {
            Transform = Transform.Identity;
            Min = XYZ.Zero;
            Max = XYZ.Zero;
            Type = BoundingBoxType.Original;
        }

        public BoundingBox(XYZ min, XYZ max) : this(min, max, Transform.Identity)
        {
        }

        public BoundingBox(XYZ min, XYZ max, Transform transform)
        {
            Min = min;
            Max = max;
            Transform = transform;
            Type = BoundingBoxType.Original;
        }

        /// <summary>
        /// Only the corners of the Revit box are copied, not its own transform; the single-argument
        /// overload uses the identity transform instead.
        /// </summary>
        public BoundingBox(BoundingBoxXYZ boundingBox, Transform transform) : this(boundingBox.Min, boundingBox.Max,
            transform)
        {
        }

        public BoundingBox(BoundingBoxXYZ boundingBox) : this(boundingBox.Min, boundingBox.Max, Transform.Identity)
        {
        }
    }
}
