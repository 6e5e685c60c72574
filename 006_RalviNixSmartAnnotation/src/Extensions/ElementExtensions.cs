using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using RalviNix.SmartAnnotation.Constant;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.RevitJsonModels;

namespace RalviNix.SmartAnnotation.Extensions
{
    /// <summary>
    /// Extension methods for Revit Element objects
    /// </summary>
    public static class ElementExtensions
    {

        #region NestedElements

        /// <summary>
        /// Returns if the given element is a nested element
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool IsNestedElement(this Element element)
        {
            // Only a top-level family instance with sub-components counts as nested; a shared
            // child whose SuperComponent is set does not, so it is not expanded again from inside
            // its parent.
            if (element is AssemblyInstance)
                return true;
            if (element is Group)
                return true;
            if (element is FamilyInstance f && f.SuperComponent == null && f.GetSubComponentIds().Any())
                return true;
            return false;
        }

        /// <summary>
        /// Recursively go through all nested elements, flatten the nested structure and return a
        /// flat list of all the nested elements. 
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static IEnumerable<Element> GetNestedElementMembers(this Element element)
        {
            // The checks mirror IsNestedElement, so anything that test rejects yields an empty
            // sequence here, never null.
            if (element is AssemblyInstance inst)
                return inst.GetMembers();
            if (element is Group group)
                return group.GetMembers();
            if (element is FamilyInstance f && f.SuperComponent == null && f.GetSubComponentIds().Any())
                return f.GetMembers();
            return Enumerable.Empty<Element>();
        }


        /// <summary>
        /// Get a list of nested elements of a Group
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        public static IEnumerable<Element> GetMembers(this Group group)
        {
            if (group == null)
                return new List<Element>();

            var output = new List<Element>();
            // Member groups are expanded recursively, so the result holds only leaf elements and
            // never a Group; ids that resolve to null are dropped.
            foreach (var elementId in group.GetMemberIds())
            {
                var el = group.Document.GetElement(elementId);

                // Nested Groups
                if (el is Group g)
                    output.AddRange(g.GetMembers());
                else if (el != null)
                    output.Add(el);
            }

            return output;
        }

        /// <summary>
        /// Get a list of nested elements of an AssemblyInstance
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static IEnumerable<Element> GetMembers(this AssemblyInstance instance)
        {
            // Ids are resolved lazily through the document, and unlike the Group overload nothing
            // filters out null results or expands nested assemblies.
            var output = instance.GetMemberIds().Select(instance.Document.GetElement);
            return output;
        }

        /// <summary>
        /// Get a list of nested elements of a FamilyInstance
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static IEnumerable<Element> GetMembers(this FamilyInstance instance)
        {
            var output = instance.GetSubComponentIds().Select(instance.Document.GetElement);
            return output;
        }

        /// <summary>
        /// For nested elements, i.e. Groups and AssemblyInstance, 
        /// Returns null if the element is not nested
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static Element GetParentElement(this Element element)
        {
            // Group membership is checked first, so a shared family child inside a group reports
            // the group, not its super component.
            if (element.GroupId != ElementId.InvalidElementId)
                return element.Document.GetElement(element.GroupId);
            if (element is FamilyInstance f && f.SuperComponent != null)
                return f.SuperComponent;
            // Insulation and lining report the pipe or duct they wrap as their parent.
            if (element is InsulationLiningBase b)
                return element.Document.GetElement(b.HostElementId);
            return null;
        }

        #endregion NestedElements

        #region Annotations

        /// <summary>
        /// Public method for checking if a Revit Element is a "Annotative" element, 
        /// i.e. Text, dimension, tag, or another element that "annotates" the model
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool IsAnnotation(this Element element)
        {
            // The null-conditional calls let a null element fall through to false instead of
            // throwing.
            if (element?.IsTag() ?? false)
                return true;
            if (element?.IsDimension() ?? false)
                return true;
            if (element?.Category?.CategoryType == CategoryType.Annotation)
                return true;
            return false;
        }

        /// <summary>
        /// Checks if the given element is a level, grid, or text note
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool IsTextElement(this Element element)
        {
            if (element is Grid)
                return true;
            if (element is Level)
                return true;
            if (element is TextNote)
                return true;
            // Category is read without a null check here, so an element with no category throws at
            // this line.
            if (element != null && (long)element.Category.ToBuiltInCategory() == -2000278)
                return true;
            return false;
        }

        /// <summary>
        /// Checks if the given element is a tag of any kind
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool IsTag(this Element element)
        {
            if (element is IndependentTag tag)
            {
                var category = tag.Category;
                var builtInCategory = category.ToBuiltInCategory();
                // Tags in these built-in categories point at a parameter of an element rather than
                // the element itself, so they are not treated as tags.
                if ((long)builtInCategory == -2005111 || (long)builtInCategory == -2005110 || (long)builtInCategory == -2001104)
                {

                    // someone tagged a builtin parameter for an element instead of the element itself
                    return false;
                }
                return true;
            }

            // finished with the most common tag types, moving on
            if (element is SpotDimension)
                return true;
            if (element is SpatialElementTag)
                return true;

            // check revit category, should return tags of any element with a tag element
            if (element?.Category?.IsTagCategory == true)
                return true;
            return false;
        }

        /// <summary>
        /// Returns whether an element is a dimension, does not include spot dimensions
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool IsDimension(this Element element)
        {
            // Spot dimensions derive from Dimension, so they must be excluded before the Dimension
            // check below.
            if (element is SpotDimension)
                return false;
            // Only linear dimensions count; angular, radial and other shapes return false.
            if (element is Dimension d && d.DimensionShape == DimensionShape.Linear)
                return true;
            return false;
        }

        /// <summary>
        /// Checks if the given element is a "Chain" dimension
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool IsChainDimension(this Element element)
        {
            if (element is Dimension dim)
            {
                // A dimension with a single segment reports zero segments, so more than one means
                // a chain.
                if (dim.NumberOfSegments > 1)
                    return true;
            }

            return false;
        }

        #endregion Annotations

        #region Connectors

        /// <summary>
        /// Converts a ConnectorSet object to an enumerable
        /// </summary>
        /// <param name="connectorSet"></param>
        /// <returns></returns>
        public static IEnumerable<Connector> ToEnumerable(this ConnectorSet connectorSet)
        {
            foreach (Connector connector in connectorSet)
            {
                yield return connector;
            }
        }

        #endregion

        #region ViewStuff

        /// <summary>
        /// Return the friendly name of this Element type name
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        public static string GetViewTypeTitle(this View view)
        {
            if (view == null)
                return ViewType.Undefined.ToString();

            // The type's family name is the text shown to users; the enum name is the fallback
            // when the type cannot be found.
            var viewTypeEl = view.Document.GetElement(view.GetTypeId()) as ElementType;
            return viewTypeEl?.FamilyName ?? view.ViewType.ToString();
        }

        #endregion

        #region ElementLocation

        /// <summary>
        /// Gets the location point from a given element, accounting for different element types
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static XYZ GetElementLocationPoint(this Element element)
        {
            if (element == null)
                return null;

            // Curve elements
            if (element.Location is LocationCurve crv)
            {
                // For a bound curve the normalized parameter 0.5 is the midpoint. For an unbound
                // curve such as a circle the raw parameter 0 is used.
                return crv.Curve.IsBound 
                    ? crv.Curve.Evaluate(0.5, true) // center if bound
                    : crv.Curve.Evaluate(0, false); // start point if not bound
            }

            // Point-based elements
            if (element.Location is LocationPoint point)
                return point.Point;

            // Fabrication parts
            if (element is FabricationPart fp)
                return fp.Origin;

            return null;
        }

        /// <summary>
        /// Gets the center point of element's bounding box in view space
        /// </summary>
        /// <param name="element"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        public static XYZ GetElementCenterPoint(this Element element, View view)
        {
            // The bounding box is taken in the given view, so for a 10×4 box the center is midway
            // along both axes, then flattened onto the view plane.
            var bb = element?.get_BoundingBox(view);
            if (bb == null)
                return null;

            // Calculate center point of element's bounding box
            var center = (bb.Max + bb.Min) / 2.0;

            // Create view-aligned plane
            var viewPlane = view.CreatePlane();

            // Project that point onto the view plane
            return viewPlane.ProjectOnto(center);
        }

        public static bool HasValidBoundingBox(this ElementJsonModel model)
        {
            if (model == null)
                return false;

            // A list counts only if it holds at least one non-null box; a list of nulls is treated
            // as no bounding box.
            if (model.BoundingBoxList != null && model.BoundingBoxList.Any(b => b != null))
                return true;

            if (model.BoundingBoxPoints != null && model.BoundingBoxPoints.Any())
                return true;

            return false;
        }

        #endregion ElementLocation

        #region LinkElementId

        /// <summary>
        /// Converts a LinkElementId to a unique string
        /// </summary>
        /// <param name="linkElementId"></param>
        /// <returns></returns>
        public static string ToUniqueId(this LinkElementId linkElementId)
        {
            // Linked elements are keyed as "linkInstance:linkedElement", and host elements by
            // their id alone, so the two kinds of key cannot collide.
            if (linkElementId.LinkInstanceId != ElementId.InvalidElementId)
            {
                return $"{linkElementId.LinkInstanceId}:{linkElementId.LinkedElementId}";
            }
            else
            {
                return $"{linkElementId.HostElementId}";
            }
        }

        #endregion LinkElementId

        public static IEnumerable<Element> GetInsulations(this IList<LinkElementId> selectedElementIds, Document doc,View view)
        {
         
            // Elements picked inside linked models are skipped, because insulation is collected
            // only from the host document.
            var revitSelection = selectedElementIds
                .Where(x => x.LinkInstanceId == ElementId.InvalidElementId)
                .Select(x => new LinkElement(doc.GetLinkElement(x)));

            return revitSelection.ToList().GetInsulations(doc,view);
        }

        public static IEnumerable<Element> GetInsulations(
          this IList<LinkElement> selectedElements, Document doc, View view)
        {

            var revitSelection = selectedElements.Where(e => e.Id.HostElementId != ElementId.InvalidElementId).Select(e => e.Id.HostElementId);

            var hostElementIdHashSet = new HashSet<ElementId>(revitSelection);

            // Only insulation visible in the view whose host is among the selected elements is
            // kept.
            var insulations = new FilteredElementCollector(doc, view.Id)
                .OfClass(typeof(InsulationLiningBase))
                .Cast<InsulationLiningBase>()
                .Where(i => hostElementIdHashSet.Contains(i.HostElementId))
                .ToList();

            // Filter all elements belonging to Fabrication Insulation & Airdomain categories
            var insulationWithCategoryFilter = new ElementMulticategoryFilter(
                ElementTypeRepository.FabricationInsulationAndLiningCategories
            );

            // Fabrication insulation in these categories is taken for the whole view, not only for
            // the selected hosts.
            var insulationsForDuctsAndPipes = new FilteredElementCollector(doc, view.Id)
                .WherePasses(insulationWithCategoryFilter)
                .Where(i => i.IsValidObject)
                .ToList();

            // Union removes any element that both collectors returned.
            return insulations.Union(insulationsForDuctsAndPipes);
        }

        public static LinkElementId ToLinkElementId(this Reference reference)
        {
            if (reference.LinkedElementId != ElementId.InvalidElementId)
                return new LinkElementId(reference.ElementId, reference.LinkedElementId);
            return new LinkElementId(reference.ElementId);
        }

        /// <summary>
        /// Checks whether the given point lies within this spatial element.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="point"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        public static bool? IsPointInside(this SpatialElement element, XYZ point, View view)
        {
            // A missing bounding box gives null, meaning unknown, which is kept separate from
            // false, meaning outside.
            var centerPoint = element.CenterPoint();
            if (centerPoint == null)
                return null;

            // create a secondary point from the Z value of the spatial element
            var secondPoint = new XYZ(point.X, point.Y, centerPoint.Z);
            switch (element)
            {
                case Room room:
                    return room.IsPointInRoom(secondPoint);
                case Space space:
                    return space.IsPointInSpace(secondPoint);
                case Area area:
                {
                    return area.IsPointInsideArea(secondPoint, false);
                }
            }

            // Other spatial element types are reported as outside.
            return false;
        }

        /// <summary>
        /// Returns the central point of an spatial element
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static XYZ CenterPoint(this SpatialElement element)
        {
            return element.get_BoundingBox(null)?.Center();
        }

        internal static ITagProxy ProxyTag(this Element element)
        {
            // Only these three tag kinds have a proxy; any other element gives null.
            switch (element)
            {
                case IndependentTag tag:
                    return new IndependentTagProxy(tag);
                case SpatialElementTag tag:
                    return new SpatialTagProxy(tag);
                case SpotDimension tag:
                    return new SpotTagProxy(tag);
            }

            return null;
        }

        public static Transform GetElementTransform(this Element element)
        {
            switch (element)
            {
                case FamilyInstance instance:
                    return instance.GetTotalTransform();
                case FabricationPart part:
                    return part.GetTransform();
            }

            return null;
        }

        /// <summary>
        /// Attempts to compute a 2D view-aligned transform for a given element.
        ///
        /// Supported logic:
        /// - For elements with a bound LocationCurve, computes the transform from the curve direction
        ///   using `CalculateCurveTransform`.
        /// - For a FamilyInstance, uses its total transform and projects it into 2D via `Calculate2DTransform`.
        /// - For a FabricationPart, uses its transform in the same way.
        ///
        /// This method returns `null` for any other element.
        /// </summary>
        /// <param name="element">The Revit element to analyze.</param>
        /// <param name="view">The view context to project the transform into.</param>
        /// <returns>
        /// A `Transform` representing the 2D projection of the element in the given view,
        /// or `null` if such a transform cannot be determined.
        /// </returns>
        public static Transform GetElement2DTransform(this Element element, View view)
        {
            // A bound location curve takes priority, so a curve-based family instance is oriented
            // by its curve and not by its transform.
            if (element.Location is LocationCurve { Curve.IsBound: true } crv)
                return CalculateCurveTransform(crv.Curve, view);

            switch (element)
            {
                case FamilyInstance instance:
                    return Calculate2DTransform(instance.GetTotalTransform(), view);
                case FabricationPart part:
                    return Calculate2DTransform(part.GetTransform(), view);
            }

            return null;
        }

        private static Transform Calculate2DTransform(Transform transform, View view)
        {
            // calculate transform in 2D view translation space
            var viewTransform = view.get_BoundingBox(view).Transform;
            // This removes the translation from the view's transform so that only the rotation is
            // left; element positions are not shifted.
            viewTransform = Transform.CreateTranslation(viewTransform.Origin * -1).Multiply(viewTransform);
            var newTransform = viewTransform.Inverse.Multiply(transform);

            // no transform planning when element is parallel to view plane
            var zDotView = Math.Abs(newTransform.BasisZ.DotProduct(XYZ.BasisZ));
            // When the element's Z axis is parallel to the view direction it already lies in the
            // view plane, so its transform is returned unchanged.
            if (PointExtensions.IsAlmostEqual(zDotView, 1, 0.001))
                return transform;

            // align all directional vectors to be on 2d plane
            if (!new XYZ(newTransform.BasisX.X, newTransform.BasisX.Y, 0.0).Normalize().IsZeroLength())
            {
                newTransform.BasisX = new XYZ(newTransform.BasisX.X, newTransform.BasisX.Y, 0.0).Normalize();
                newTransform.BasisY = new XYZ(-newTransform.BasisX.Y, newTransform.BasisX.X, 0.0).Normalize();
            }
            else
            {
                newTransform.BasisY = new XYZ(newTransform.BasisY.X, newTransform.BasisY.Y, 0.0).Normalize();
                newTransform.BasisX = new XYZ(newTransform.BasisY.Y, -newTransform.BasisY.X, 0.0).Normalize();
            }
            // The result is a 2D transform in view space whose Z always faces the viewer.
            newTransform.BasisZ = XYZ.BasisZ;

            var correctedTransform = viewTransform.Multiply(newTransform);
            return correctedTransform;
        }

        public static Transform CalculateCurveTransform(this Curve elementLocationCurve, View view)
        {
            if (elementLocationCurve == null)
                return null;

            var viewTransform = view.get_BoundingBox(view).Transform;
            // As in Calculate2DTransform, only the rotation of the view is kept.
            viewTransform = Transform.CreateTranslation(viewTransform.Origin * -1).Multiply(viewTransform);
            var inversedViewTransform = viewTransform.Inverse;

            // transform to view space
            var startPoint = inversedViewTransform.OfPoint(elementLocationCurve.Evaluate(0, elementLocationCurve.IsBound));
            var endPoint = inversedViewTransform.OfPoint(elementLocationCurve.Evaluate(1, elementLocationCurve.IsBound));

            // project onto view plane
            var plane = Plane.CreateByOriginAndBasis(XYZ.Zero, XYZ.BasisX, XYZ.BasisY);
            var projectedStartPoint = plane.ProjectOnto(startPoint);
            var projectedEndPoint = plane.ProjectOnto(endPoint);

            // not a valid curve when flat
            if (projectedStartPoint.DistanceTo(projectedEndPoint) <= RevitApplication.ShortCurveTolerance)
                return null;

            var projectedCurve = Line.CreateBound(projectedStartPoint, projectedEndPoint);

            // vector of the location curve
            var direction = projectedCurve.Direction;
            // The direction is made to point right, or upward when vertical, so that the two ends
            // of a line give the same rotation.
            direction = GeometryExtentions.CorrectDirectionVector(direction);

            // create rotation transform
            var rotation = Transform.CreateRotation(XYZ.BasisZ, XYZ.BasisX.AngleOnPlaneTo(direction, XYZ.BasisZ));

            var correctedTransform = viewTransform.Multiply(rotation);
            return correctedTransform;
        }

        public static long GetIDValue(this ElementId elementId)
        {
            return elementId.Value;
        }

        public static ElementId CreateElementId(this long value)
        {
            return new ElementId(value);
        }

        public static ElementId CreateElementId(this BuiltInParameter value)
        {
            return new ElementId((long)value);
        }
    }
}
