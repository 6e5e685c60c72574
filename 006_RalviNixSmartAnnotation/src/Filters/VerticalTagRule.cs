using System;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Controls;
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Filters
{
    /// <summary>
    /// A vertical curve element (riser or dropper) running in the rule's direction is tagged only
    /// when the tag position's direction filter holds RiserDropper; other elements pass.
    /// </summary>
    public abstract class VerticalTagRule : IElementCondition
    {
        private readonly TagPosition _tagPosition;
        private readonly int _sign;

        protected VerticalTagRule(TagPosition tagPosition, int sign)
        {
            _tagPosition = tagPosition;
            _sign = sign;
        }

        public bool Validate(Element element)
        {
            if (!(element.Location is LocationCurve locationCurve)) return true;
            var curve = locationCurve.Curve;
            var direction = (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
            if (Math.Abs(direction.Z) < 0.99 || Math.Sign(direction.Z) != _sign) return true;
            return _tagPosition.DirectionFilter.HasFlag(ElementDirection.RiserDropper);
        }
    }

    public class VerticalUpTagRule : VerticalTagRule
    {
        public VerticalUpTagRule(TagPosition tagPosition) : base(tagPosition, 1) { }
    }

    public class VerticalDownTagRule : VerticalTagRule
    {
        public VerticalDownTagRule(TagPosition tagPosition) : base(tagPosition, -1) { }
    }
}
