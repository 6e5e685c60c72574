using Autodesk.Revit;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using System;

namespace RalviNix.SmartAnnotation.Helpers
{
    public class TagCreation
    {
        /// <summary>
        /// Needs an open transaction and a wall with a location curve in the active view. Without a
        /// location curve, lc is null and the curve access throws.
        /// </summary>
        public static IndependentTag CreateIndependentTag(Document document, Wall wall)
        {
            View view = document.ActiveView;
            bool hasLeader = true;
            var tagMode = new TagMode();
            var tagOrientation = new TagOrientation();
            // get placing options
            var lc = wall.Location as LocationCurve;
            XYZ P0 = lc.Curve.GetEndPoint(0);
            XYZ P1 = lc.Curve.GetEndPoint(1);
            // The normalized parameter 0.5 is halfway along the curve.
            XYZ midPoint = lc.Curve.Evaluate(0.5, true);

            var reference = new Reference(wall);

            // create a tag at wall.
            IndependentTag tag = IndependentTag.Create(document, document.ActiveView.Id, reference, hasLeader, tagMode, tagOrientation, midPoint);
            if (tag == null)
            {
                throw new Exception("Failed to create wall tag.");
            }

            // set parameter
            var wallType = wall.WallType;
            var parameter = wallType.LookupParameter("Tag Key Schedule");
            // This is set on the wall type, so every wall of that type gets "Walls". If the type
            // lacks the parameter, the call throws.
            var IsSet = parameter.Set("Walls");// Tag Text

            // Changing Location of leader then Tag will move along with Leader elbow
            tag.LeaderEndCondition = LeaderEndCondition.Free;
            // Offsets are in internal feet: the elbow sits 5 ft along X and Y from the midpoint,
            // and the head sits 10 ft.
            XYZ _lElbow = midPoint + new XYZ(5, 5, 0);
            tag.SetLeaderElbow(_lElbow);

            // Move Tag Position, spacing between tag head and Leader Elbow will remain same
            XYZ _htag = midPoint + new XYZ(10, 10, 0);
            tag.TagHeadPosition = _htag;

            return tag;
        }
    }
}
