using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Exceptions;

namespace RalviNix.SmartAnnotation.Validation
{
    /// <summary>
    /// Tags are placed only in plan, section, elevation and detail views, and not in view templates
    /// or perspective 3D views.
    /// </summary>
    internal class ViewValidator
    {
        public void EnsureIsValid(View view)
        {
            if (view == null || view.IsTemplate) throw new InvalidViewException();

            switch (view.ViewType)
            {
                case ViewType.FloorPlan:
                case ViewType.CeilingPlan:
                case ViewType.EngineeringPlan:
                case ViewType.AreaPlan:
                case ViewType.Section:
                case ViewType.Elevation:
                case ViewType.Detail:
                    return;
                case ViewType.ThreeD when view is View3D { IsPerspective: false }:
                    return;
                default:
                    throw new InvalidViewException();
            }
        }
    }
}
