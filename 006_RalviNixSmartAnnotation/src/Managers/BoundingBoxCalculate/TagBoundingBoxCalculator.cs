/*
 * Computes view-aligned 2D bounding boxes, each with a text padding, for annotation tags:
 * independent, spot and spatial tags. CalculateBoundingBox runs all work inside one transaction
 * that it rolls back. In that transaction it turns off tag-type auto-rotation and moves each tag
 * to an anchor point, keeping the vector back. It reads each tag's annotation crop box and
 * converts it into BoundingBox2D values through the rotation-only view transform. It then renders
 * the tags and tagged elements with the custom exporter: spot tags get their boxes from that
 * geometry, and every box gets a padding measured from the rendered text. After the rollback, each
 * box is shifted by its stored vector so it matches the tag's real position.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RalviNix.SmartAnnotation.Constant;
using RalviNix.SmartAnnotation.Exceptions;
using RalviNix.SmartAnnotation.Export;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using static RalviNix.SmartAnnotation.OtherImportantFunctionalities.GeometryExtensions;
using RalviNix.SmartAnnotation.Repositories;
using RalviNix.SmartAnnotation.RevitJsonModels;
using RalviNix.SmartAnnotation.Services;
using Serilog;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;

namespace RalviNix.SmartAnnotation.Managers.BoundingBoxCalculate
{
    internal class TagBoundingBoxCalculator
    {
        private readonly View _activeView;
        private readonly Document _document;
        private readonly UIDocument _uiDocument;
        private readonly ITagTypeRepository _tagTypeRepository;
        /// <summary>
        /// Rotation-only copy of the view's bounding-box transform, set once in the constructor;
        /// its Inverse maps model points and vectors into the view box's own axes, and every box
        /// and rendered point in this class is compared in those axes.
        /// </summary>
        private readonly Transform _viewTransform;
        private readonly Parameter _viewScopeBoxParameter;
        /// <summary>
        /// Shared exporter used once per CalculateBoundingBox call to render the tags and their
        /// tagged elements to line segments and text boxes.
        /// </summary>
        private readonly CustomContextExporter _custom2DExporter;
        private readonly Element _viewScopeBox;
        private readonly ILogger _logger;

        /// <summary>
        /// Lower limit for a BoundingBox2D half-width or half-height, so a flat or point-like tag
        /// still gets a box with a non-zero area.
        /// </summary>
        private const double BoundingBoxMinSize = 0.01;
        /// <summary>
        /// Tolerance passed to Contains2D when deciding whether a rendered text belongs inside a
        /// tag's box during padding calculation.
        /// </summary>
        private const double PaddingThreshould = 0.5;
        /// <summary>
        /// Enlargement factor for tag boxes in 3D views: a half-extent of 1.0 becomes 1.2.
        /// </summary>
        private const double View3DTagBoundingBoundingBoxPaddingRatio = 1.2;

        public TagBoundingBoxCalculator(UIDocument uiDocument, View view,
            ITagTypeRepository tagTypeRepository, ILogger logger, ISanoConfigurationService configurationService)
        {
            _uiDocument = uiDocument;
            _activeView = view;
            _document = _activeView.Document;
            _tagTypeRepository = tagTypeRepository;
            _logger = logger;


            // The view's own bounding box carries a transform whose basis follows the view; the
            // next step removes its translation. CreateTranslation(-origin).Multiply(T) gives the
            // point T(p) - origin, so the origin becomes zero and only the basis (the rotation)
            // stays.
            _viewTransform = _activeView.get_BoundingBox(_activeView).Transform;
            // Ignore the transform of view crop box center
            _viewTransform = Transform.CreateTranslation(_viewTransform.Origin * -1).Multiply(_viewTransform);

            _viewScopeBoxParameter = _activeView.get_Parameter(BuiltInParameter.VIEWER_VOLUME_OF_INTEREST_CROP);
            // A missing parameter gives null and an id value of -1 means no scope box; in both
            // cases the scope box element is null.
            var _viewScopeBoxId = _viewScopeBoxParameter?.AsElementId();
            _viewScopeBox = _viewScopeBoxId != null && _viewScopeBoxId.GetIDValue() != -1 ? _document.GetElement(_viewScopeBoxId) : null;

            _custom2DExporter = new CustomContextExporter(_document, _activeView, _logger, configurationService);
        }

        public Dictionary<Element, List<BoundingBox2D>> CalculateBoundingBox(IList<ITagProxy> tagsList,
            AnnotationJobAction annotationType, CancellationToken ct)
        {
            // Cache the calculated boundingbox
            Dictionary<Element, List<BoundingBox2D>> tagLookup = new(new ElementEqualityComparer());
            Dictionary<Element, XYZ> transformedVectorLookup = new(new ElementEqualityComparer());

            // All edits made below (unpinning, moving tags, leader changes, auto-rotate
            // parameters, orientation) are temporary: the transaction is rolled back before
            // returning, so the model is unchanged and only the computed boxes survive.
            using (var trans = new Transaction(_document, TransactionNames.TransactionName_CalculateTagsBoundingBox))
            {
                trans.Start(TransactionNames.TransactionName_CalculateTagsBoundingBox_StartWait);
                // Has to run before any box is read, because it changes tag orientation and
                // regenerates the document.
                FixAutoRotateTags(tagsList);

                // Do not calculate for element borrowed from linked doc
                foreach (ITagProxy tag in tagsList)
                {
                    ct.ThrowIfCancellationRequested();

                    // Tags that belong to a linked document are never moved and get no entry in
                    // either lookup.
                    if (tag.Element.Document.IsLinked) continue;

                    // Moves the tag to its anchor and stores the vector that leads from the moved
                    // position back to the original one; boxes are measured at the moved position
                    // and shifted back by this vector after the rollback.
                    transformedVectorLookup[tag.Element] = MoveTagToHost(tag);

                    // Gives one or two boxes per tag; spot tags give none here because their raw
                    // box is null, so they get an entry only from the render pass below.
                    var boundingBox2DList = GetTagBoundingBox2D(tag, annotationType)
                        .Where(b => b != null)
                        .ToList();

                    if (boundingBox2DList.Any()) tagLookup[tag.Element] = boundingBox2DList;
                }

                // Rendering happens after every tag has been moved, so the exported geometry lines
                // up with the boxes measured above and with the same stored vectors.
                var customExportResult = RenderTags(tagsList, annotationType, ct);

                // Spot tags: the box is the axis-aligned hull, in view axes, of all rendered
                // line-segment endpoints plus every corner of every rendered text box.
                foreach (var spotTag in tagsList.Where(t => t is SpotTagProxy))
                {
                    ct.ThrowIfCancellationRequested();

                    // MAK-4047 Spot Height Bounding Box work
                    customExportResult.ElementRenderResult.TryGetValue(spotTag.Element, out ElementRenderResult renderResult);

                    List<XYZ> cornerPoints = [];
                    if (renderResult != null)
                    {
                        // Segment endpoints are in model coordinates and are brought into view
                        // axes with the inverse view transform.
                        cornerPoints.AddRange(GetLineSegmentsPoints(renderResult.LineSegments).Select(_viewTransform.Inverse.OfPoint));
                    }

                    customExportResult.ElementTexts.TryGetValue(spotTag.Element, out var renderedTexts);
                    foreach (var renderedText in renderedTexts ?? [])
                    {
                        // Text box corners are local to the text box, so its own transform is
                        // applied first and the inverse view transform after it.
                        Transform transform = _viewTransform.Inverse.Multiply(renderedText.BoundingBox.Transform);

                        // Apply transformation correction on the boundingBox
                        var textPoints = renderedText.BoundingBox.GetPoints().Select(transform.OfPoint);
                        cornerPoints.AddRange(textPoints);
                    }

                    // No rendered geometry means no box; the spot tag then has no entry and is
                    // left out of the result.
                    if (!cornerPoints.Any()) continue;
                    var (min, max) = GetMinMax(cornerPoints);
                    var boundingBox = new BoundingBox(min, max);
                    // Width and Height hold half-extents. With min (0,0,0) and max (2,1,0) the
                    // center is (1,0.5,0), half is (1,0.5,0), so Width is 1 and Height is 0.5,
                    // each raised to at least 0.01.
                    var center = (min + max) / 2;
                    var half = max - center;

                    var boundingBox2D = new BoundingBox2D
                    {
                        BasisX = XYZ.BasisX,
                        BasisY = XYZ.BasisY,
                        Width = Math.Max(Math.Abs(half.X), BoundingBoxMinSize),
                        Height = Math.Max(Math.Abs(half.Y), BoundingBoxMinSize),
                        Center = center,
                        Min = min,
                        Max = max,
                        Type = boundingBox.Type
                    };

                    // Replaces any earlier list for this spot tag with this single box.
                    tagLookup[spotTag.Element] = [boundingBox2D];
                }

                foreach (var tag in tagsList)
                {
                    ct.ThrowIfCancellationRequested();

                    if (!tagLookup.TryGetValue(tag.Element, out var boundingBox2Ds)) continue;

                    // OrderBy puts false before true, so any box whose Type is not Original comes
                    // first; a box typed Original is picked only when the list holds nothing else.
                    // The lists stored above are never empty, so null does not occur for them.
                    var original = boundingBox2Ds
                        .OrderBy(t => t.Type == BoundingBoxType.Original)
                        .FirstOrDefault();
                    if (original == null) continue;

                    // Padding is computed once from the chosen box and the same Padding instance
                    // is assigned to all of the tag's boxes.
                    var padding = CalculatePadding(tag, original, customExportResult);
                    boundingBox2Ds.ForEach(b => b.Padding = padding);
                }

                // Rollback restores every moved, unpinned or re-oriented tag and the tag-type
                // parameters; the boxes keep the moved coordinates until the shift below.
                trans.RollBack();

                // NOTE: Move the BoundingBox2D back to the position of original position (The toggle will change the tag location)
                // e.g. _document.Regenerate() during exporting
                foreach (var boundingBox2Ds in tagLookup)
                {
                    // Entries without a stored vector keep their coordinates as computed.
                    transformedVectorLookup.TryGetValue(boundingBox2Ds.Key, out var vector);
                    if (vector == null) continue;

                    // The stored vector is in model coordinates; rotating it into view axes
                    // matches the coordinates the boxes are stored in. Example: a tag moved by
                    // (+2,0,0) stored (-2,0,0), and each of its boxes moves by that vector
                    // expressed in view axes.
                    var transformedVector = _viewTransform.Inverse.OfVector(vector);
                    boundingBox2Ds.Value.ForEach(b => b.Move(transformedVector));
                }
                return tagLookup;
            }
        }

        /// <summary>
        /// Moves the tag to a reference position and returns the vector from that position back to
        /// where the tag was. Orphaned tags are not moved and return zero.
        /// </summary>
        private XYZ MoveTagToHost(ITagProxy tag)
        {
            if (tag.IsOrphaned) return XYZ.Zero;

            // Toggle the pinned status to allow tag movement
            if (tag.Element.CanBeLocked())
            {
                // A pinned tag cannot be moved, so it is unpinned first; the rollback restores the
                // pin.
                tag.Pinned = false;
            }

            if (tag is IndependentTagProxy independentTag)
            {
                var taggedElement = independentTag.GetTaggedElement();
                // When the tagged element comes from a link, its location point is in the link's
                // coordinates and needs the link's total transform; for host elements the
                // transform is Identity.
                var revitLinkInstance = taggedElement.Id.LinkInstanceId != ElementId.InvalidElementId ?
                    _document.GetElement(taggedElement.Id.LinkInstanceId) as RevitLinkInstance : null;
                Transform linkTransform = revitLinkInstance?.GetTotalTransform() ?? Transform.Identity;

                var tagHeadPosition = XYZ.Zero;
                XYZ leaderEnd = null;
                // A free leader end is the target: the tag head is moved onto it. Otherwise the
                // leader is removed and the head is moved onto the tagged element's location
                // point, or onto its center point in the view when it has no location point.
                if (tag.HasLeader && independentTag.LeaderEndCondition == LeaderEndCondition.Free)
                {
                    tagHeadPosition = independentTag.LeaderEnd;
                    leaderEnd = independentTag.LeaderEnd;
                }
                else
                {
                    independentTag.HasLeader = false;
                    // Calculate the Bounding Box of tag by fixation of coordinate offset
                    var taggedElementLocationPoint = taggedElement.Element.GetElementLocationPoint();
                    tagHeadPosition = taggedElementLocationPoint != null ? 
                        linkTransform.OfPoint(taggedElementLocationPoint) : 
                        taggedElement.Element.GetElementCenterPoint(_activeView);
                }

                var tagHeadPositionFixed = independentTag.TagHeadPosition;
                // Target minus current head; moving by this places the head on the target, and the
                // reversed vector is what is returned.
                var transformedVector = tagHeadPosition - independentTag.TagHeadPosition;
                // Avoid the boundingbox not calculated due to 0 displacement
                if (transformedVector.IsZeroLength()) transformedVector += _activeView.UpDirection * 0.001;

                var transformedVectorReversed = transformedVector * -1;
                // Move the tag to the position of tagged object
                independentTag.Move(transformedVector);

                // NOTE: Retain the position of leader origin when table overlap
                if (independentTag.HasLeader && independentTag.LeaderEndCondition == LeaderEndCondition.Free)
                {
                    // The move also shifts the free leader end, so the end and the elbow are put
                    // back on the point saved before the move.
                    independentTag.SetLeaderEnd(leaderEnd);
                    independentTag.SetLeaderElbow(leaderEnd);
                }

                return transformedVectorReversed;
            }
            else if (tag is SpotTagProxy spotElementTag)
            {
                // Spot tags are moved only when they have a leader; without one, MoveToOrigin is
                // not called and the returned vector is zero.
                var initialTextPosition = spotElementTag.TextPosition;

                if (spotElementTag.HasLeader)
                {
                    spotElementTag.MoveToOrigin();
                    // Regenerate makes TextPosition reflect the move before it is read again.
                    _document.Regenerate();
                }

                // Original text position minus the new one, the same "back to original" sense as
                // the vector returned for independent tags.
                var transformedVector = initialTextPosition - spotElementTag.TextPosition;
                return transformedVector;
            }
            else if (tag is SpatialTagProxy spatialElementTag)
            {
                // NOTE: We won't have any use of individual tag bounding box for spatial tags,
                //       however we only need the cropRegionOuterBound from GetSpatialTagCropRegion()
                //       which is generated from 3 different bounding box:
                //       i) viewBoundingBox     (Bounding box for the annotation crop region (or the 2 bounding boundingbox below))
                //       j) croppedBoundingBox  (Bounding box for the view's crop region)
                //       k) visibleBoundingBox  (Bounding box for the view's crop region -> for 3dView its the cutPlanes)

                spatialElementTag.HasLeader = true;
                // Forces a leader on and moves the tag by Double.Epsilon, the smallest positive
                // double, to the right; the matching move to the left below makes the two moves
                // cancel.
                spatialElementTag.Location.Move(_activeView.RightDirection * Double.Epsilon);
                var tagLocationOriginal = spatialElementTag.TagHeadPosition;
                if (spatialElementTag.HasLeaderElbow) spatialElementTag.ResetLeader();
                // ResetLeader is called once more when the leader has an elbow; the head position
                // read before the reset gives the returned vector.
                spatialElementTag.ResetLeader();
                spatialElementTag.Location.Move(_activeView.RightDirection * -double.Epsilon);

                // Original head minus the head after the reset: the vector that leads back to the
                // original position.
                var currentVectorPosition = tagLocationOriginal - spatialElementTag.TagHeadPosition;
                return currentVectorPosition;
            }

            else throw new System.NotSupportedException();
        }
        
        /// <summary>
        /// Returns how far the rendered tag geometry lies inside the given box along each side;
        /// spot tags get Padding.Zero, any exception is logged and gives Padding.Zero, and a tag
        /// with no rendered geometry gives null.
        /// </summary>
        private Padding CalculatePadding(ITagProxy tag, BoundingBox2D boundingBox, CustomExportResult tagRenderResult)
        {
            try
            {
                if (tag is SpotTagProxy)
                    return Padding.Zero; // MAK-4047 Spot Height Bounding Box work

                // The axes are swapped, and below Height is used along dirX and Width along dirY.
                // The pairing still puts Width along BasisX: with BasisX (1,0,0), Width 2, Height
                // 1 and center at the origin, the max corner is (2,1,0) and the min corner
                // (-2,-1,0).
                var dirX = boundingBox.BasisY; // NOTE: Rotate the BoundingBox90degree
                var dirY = boundingBox.BasisX; // NOTE: Rotate the BoundingBox90degree

                // NOTE: We will calculate the padding using the bounding box boundaries
                var boundingBoxMax = boundingBox.Center + dirX * boundingBox.Height + dirY * boundingBox.Width;
                var boundingBoxMin = boundingBox.Center - dirX * boundingBox.Height - dirY * boundingBox.Width;
                var boundingBoxOutline = new Outline(boundingBoxMin, boundingBoxMax);

                Outline textOutline = null;

                tagRenderResult.ElementRenderResult.TryGetValue(tag.Element, out var renderResult);
                if (renderResult != null)
                {
                    // Starts the geometry outline from all rendered line-segment endpoints in view
                    // axes; an empty segment list makes GetMinMax throw, which ends in the catch
                    // and gives Padding.Zero.
                    var cornerPoints = GetLineSegmentsPoints(renderResult.LineSegments).Select(_viewTransform.Inverse.OfPoint).ToList();
                    var (min, max) = GetMinMax(cornerPoints);
                    textOutline = new Outline(min, max);
                }

                tagRenderResult.ElementTexts.TryGetValue(tag.Element, out var renderedTexts);
                foreach (var renderedText in renderedTexts ?? [])
                {
                    Transform transform = _viewTransform.Inverse.Multiply(renderedText.BoundingBox.Transform);

                    // Apply transformation correction on the boundingBox
                    var textPoints = renderedText.BoundingBox.GetPoints().Select(transform.OfPoint);
                    // Calculate the min-max XYZ coordinate
                    var (min, max) = GetMinMax(textPoints);

                    // Both corners of a text must lie within the box, with the 0.5 tolerance, for
                    // the text to count.
                    var containsMin = boundingBoxOutline.Contains2D(min, PaddingThreshould);
                    var containsMax = boundingBoxOutline.Contains2D(max, PaddingThreshould);
                    if (!containsMin || !containsMax)
                        // If text not inside boundingbox its likely to be text which is not part of current tag e.g. view name or level name
                        continue;

                    if (textOutline == null) textOutline = new Outline(min, max);
                    else
                    {
                        textOutline.AddPoint(min);
                        textOutline.AddPoint(max);
                    }
                }

                // Neither segments nor any accepted text were found, so there is nothing to
                // measure against.
                if (textOutline == null) return null;

                // NOTE: Normalize the value of Min, Max XYZ coordinate  
                var textOutlineMin = new XYZ
                    (Math.Min(textOutline.MaximumPoint.X, textOutline.MinimumPoint.X),
                     Math.Min(textOutline.MaximumPoint.Y, textOutline.MinimumPoint.Y),
                     Math.Min(textOutline.MaximumPoint.Z, textOutline.MinimumPoint.Z));

                var textOutlineMax = new XYZ
                    (Math.Max(textOutline.MaximumPoint.X, textOutline.MinimumPoint.X),
                     Math.Max(textOutline.MaximumPoint.Y, textOutline.MinimumPoint.Y),
                     Math.Max(textOutline.MaximumPoint.Z, textOutline.MinimumPoint.Z));

                // Each value is the gap between the geometry and the box along one axis; because
                // of the swap, the "X" values are measured along BasisY and the "Y" values along
                // BasisX. Example: box min at 0 and geometry min at 0.2 along dirX give
                // paddingMinX 0.2.
                var paddingMinX = textOutlineMin.DotProduct(dirX) - boundingBoxMin.DotProduct(dirX);
                var paddingMaxX = boundingBoxMax.DotProduct(dirX) - textOutlineMax.DotProduct(dirX);
                var paddingMinY = textOutlineMin.DotProduct(dirY) - boundingBoxMin.DotProduct(dirY);
                var paddingMaxY = boundingBoxMax.DotProduct(dirY) - textOutlineMax.DotProduct(dirY);
                return new Padding(paddingMaxX, paddingMaxY, paddingMinX, paddingMinY);
            }

            catch (Exception ex)
            {
                _logger.Warning($"Cannot calculate individual bounding box "
                    + $"for tag id: {tag?.Id} tag category: {tag?.Element?.Category?.Name}", ex);
                return Padding.Zero; // NOTE: Ignore the padding calculation error
            }
        }

        /// <summary>
        /// Exports the tags together with the elements they tag, so the render result holds
        /// geometry keyed by both.
        /// </summary>
        private CustomExportResult RenderTags(IList<ITagProxy> tagsList, AnnotationJobAction annotationType, CancellationToken ct)
        {
            var tagIdList = tagsList.Select(t => new LinkElementId(t.Id));
            var taggedElementIdList = tagsList.Select(t => t.TaggedElementId)
                .Distinct(new LinkElementIdComparer());
            // Tag ids and distinct tagged-element ids are merged with Union into one list of ids.
            var elementIdList = tagIdList.Union(taggedElementIdList);

            // Each id is resolved to its element, which may be in a linked document; unresolved
            // ids and invalid elements are dropped before export.
            var elementIdWithLocationPoint = elementIdList.Select(id => new
            {
                EleemtnIdWithDoc = new LinkElement(_document.GetLinkElement(id), id)
            })
                .Where(e => e.EleemtnIdWithDoc.Id != null)
                .Where(e => e.EleemtnIdWithDoc.Element != null && e.EleemtnIdWithDoc.Element.IsValidObject);

            var customExportResult = _custom2DExporter.Export(
                [.. elementIdWithLocationPoint.Select(e => e.EleemtnIdWithDoc)],
                annotationType, ct);
            return customExportResult;
        }



        /// <summary>
        /// Turns the tag's raw box into one or two BoundingBox2D values: always one, plus a
        /// RotatedTag box with an identity transform when the tag type rotates with its component
        /// and the tagged element is not a riser/dropper location curve.
        /// </summary>
        private IEnumerable<BoundingBox2D> GetTagBoundingBox2D(ITagProxy tag, AnnotationJobAction annotationType)
        {
            var tagOrigin = tag.Origin;

            var boundingBox = GetTagBoundingBox(tag, annotationType); // Rotation is not considered here
            // A null raw box, which spot tags always give, yields an empty sequence.
            if (boundingBox == null) return Enumerable.Empty<BoundingBox2D>();

            var tagTypeVersion12 = _tagTypeRepository.TagTypesLookup[tag.GetTypeId().GetIDValue()].FirstOrDefault();

            var taggedElement = _document.GetLinkElement(tag.TaggedElementId);
            List<BoundingBox2D> boundingBox2DList = [];

            // MAK-1590 & MAK-1263 & MAK-1259 2D View Additional work
            if (_activeView.ViewType == ViewType.FloorPlan && !_viewTransform.IsIdentity)
            {
                // In a rotated floor plan the raw box corners are rotated about the tag origin by
                // the view's rotation angle, taken from the view basis. Example: BasisX (0,1,0)
                // gives atan2(1,0) = π/2.
                double rotationAngle = Math.Atan2(_viewTransform.BasisX.Y, _viewTransform.BasisX.X);
                Transform tagTransform = Transform.CreateRotationAtPoint(XYZ.BasisZ, rotationAngle, tagOrigin);
                XYZ RotatedMin = tagTransform.OfPoint(boundingBox.Min);
                XYZ RotatedMax = tagTransform.OfPoint(boundingBox.Max);

                if (tagTypeVersion12?.RotateWithComponent == true && !Elements.IsRisserDropperLocationCurve(taggedElement, _activeView))
                {
                    // The Original box keeps the raw box's transform, which for independent tags
                    // may carry the auto-rotate rotation.
                    boundingBox2DList.Add(CalculateTagBoundingBox2D(tag, tagTypeVersion12, new BoundingBox(RotatedMin, RotatedMax, boundingBox.Transform)
                    {
                        Type = BoundingBoxType.Original
                    }));

                    var rotatedTagBoundingBox = new BoundingBox(RotatedMin, RotatedMax, Transform.Identity)
                    {
                        Type = BoundingBoxType.RotatedTag
                    };

                    boundingBox2DList.Add(CalculateTagBoundingBox2D(tag, tagTypeVersion12, rotatedTagBoundingBox));
                }
                else
                {
                    var boundingBoxVersion11 = new BoundingBox(RotatedMin, RotatedMax, boundingBox.Transform)
                    { Type = BoundingBoxType.Original };
                    boundingBox2DList.Add(CalculateTagBoundingBox2D(tag, tagTypeVersion12, boundingBoxVersion11));
                }

            }
            else
            {
                // This first box keeps whatever Type the raw box already has.
                boundingBox2DList.Add(CalculateTagBoundingBox2D(tag, tagTypeVersion12, boundingBox));

                if (tagTypeVersion12?.RotateWithComponent == true && !Elements.IsRisserDropperLocationCurve(taggedElement, _activeView))
                {
                    // Identity transform: the RotatedTag box is measured without the auto-rotate
                    // rotation.
                    var transform =  Transform.Identity; 

                    var rotatedTagBoundingBox = new BoundingBox(boundingBox.Min, boundingBox.Max, transform)
                    {
                        Type = BoundingBoxType.RotatedTag
                    };
                    boundingBox2DList.Add(CalculateTagBoundingBox2D(tag, tagTypeVersion12, rotatedTagBoundingBox));
                }
            }
            return boundingBox2DList.Where(b => b != null).ToList();
        }

        /// <summary>
        /// Picks the raw box reader by proxy kind; any other proxy kind throws
        /// NotImplementedException.
        /// </summary>
        internal BoundingBox GetTagBoundingBox(ITagProxy tag, AnnotationJobAction annotationType)
        {
            if (tag is IndependentTagProxy independentTag)
            {
                return GetIndependentTagBoundingBox(independentTag);
            }
            else if (tag is SpotTagProxy spotElementTag)
            {
                return GetSpotTagBoundingBox(spotElementTag, annotationType);
            }
            else if (tag is SpatialTagProxy spatialElementTag)
            {
                return GetSpatialElementTagBoundingBox(spatialElementTag);
            }
            else throw new NotImplementedException("Tag type not Implemented: " + tag.GetType().Name);
        }

        /// <summary>
        /// Converts a raw box into view axes: Width and Height are half-extents, at least
        /// BoundingBoxMinSize; the box's own transform gives the basis and is applied to Center,
        /// Min and Max. A null box gives null.
        /// </summary>
        private BoundingBox2D CalculateTagBoundingBox2D(ITagProxy tag, TagTypeModel tagType, BoundingBox boundingBox)
        {
            if (boundingBox == null) return null;

            var iTransform = boundingBox.Transform ?? Transform.Identity;

            var min = _viewTransform.Inverse.OfPoint(boundingBox.Min);
            var max = _viewTransform.Inverse.OfPoint(boundingBox.Max);
            var center = (min + max) / 2;

            var width = 0.0;
            var height = 0.0;
            // In 3D views each half-extent is the larger of two measures: the model diagonal
            // projected on the world axis nearest to the view's right or up direction, and the
            // diagonal's X or Y in view axes; the result is then multiplied by 1.2.
            if (_activeView is View3D)
            {
                var localBoundingBoxVector = boundingBox.Max - boundingBox.Min;
                // Example: diagonal (2,0,1) and right direction (0.8,0.6,0). The nearest axis is
                // X, so this half-width is 1; with a view-axis half-width of 0.9 the width becomes
                // max(1, 0.9) × 1.2 = 1.2.
                var halfWidthView3DAxist = Math.Abs(localBoundingBoxVector.DotProduct(FindMaxAxis(_activeView.RightDirection)) / 2);
                var halfHeightView3DAxist = Math.Abs(localBoundingBoxVector.DotProduct(FindMaxAxis(_activeView.UpDirection)) / 2);

                // NOTE: The Revit BoundingBox in 3D View will not look like this -> [_boundingBox]
                //       When the global axis point towards another direction it will looks like this -> [/_boundingBox\]
                //       Its chamfered and isn't a regular rectangle, so we correct it here

                var halfWidthLocalAxist = (_viewTransform.Inverse.OfPoint(boundingBox.Max)
                    - _viewTransform.Inverse.OfPoint(boundingBox.Min)).X / 2;
                var halfHeightLocalAxist = (_viewTransform.Inverse.OfPoint(boundingBox.Max)
                    - _viewTransform.Inverse.OfPoint(boundingBox.Min)).Y / 2;

                width = Math.Max(halfWidthView3DAxist, halfWidthLocalAxist) * View3DTagBoundingBoundingBoxPaddingRatio;
                height = Math.Max(halfHeightView3DAxist, halfHeightLocalAxist) * View3DTagBoundingBoundingBoxPaddingRatio;
            }
            else
            {
                var half = max - center;
                // In other views the half-width is the larger of the X and Z half-extents in view
                // axes; the half-height is the Y half-extent.
                width = Math.Max(Math.Abs(half.X), Math.Abs(half.Z));
                height = Math.Abs(half.Y);
            }

            var boundingBox2D = new BoundingBox2D
            {
                BasisX = iTransform.BasisX,
                BasisY = iTransform.BasisY,
                Width = Math.Max(Math.Abs(width), BoundingBoxMinSize),
                Height = Math.Max(Math.Abs(height), BoundingBoxMinSize),
                Center = iTransform.OfPoint(center),
                Min = iTransform.OfPoint(min),
                Max = iTransform.OfPoint(max),
                Type = boundingBox.Type
            };

            // NOTE: Fix for MAK-154
            if (tag.TagOrientation == TagOrientation.Vertical && iTransform.IsIdentity && !tagType.RotateWithComponent)
            {
                (boundingBox2D.BasisX, boundingBox2D.BasisY) = (boundingBox2D.BasisY, boundingBox2D.BasisX);
                (boundingBox2D.Width, boundingBox2D.Height) = (boundingBox2D.Height, boundingBox2D.Width);
            }

            return boundingBox2D;
        }

        /// <summary>
        /// Returns the positive world basis axis on which the vector has its largest absolute
        /// component; ties go to X, then Y. Example: (0.6,-0.8,0) gives BasisY.
        /// </summary>
        private XYZ FindMaxAxis(XYZ point)
        {
            var x = Math.Abs(point.X);
            var y = Math.Abs(point.Y);
            var z = Math.Abs(point.Z);
            var max = new double[] { x, y, z }.Max();
            if (max.IsAlmostEqual(x)) return XYZ.BasisX;
            else if (max.IsAlmostEqual(y)) return XYZ.BasisY;
            else return XYZ.BasisZ;
        }

        /// <summary>
        /// Always null, so spot tags get no box from GetTagBoundingBox2D; their box is built from
        /// rendered geometry in CalculateBoundingBox.
        /// </summary>
        private BoundingBox GetSpotTagBoundingBox(SpotTagProxy tag, AnnotationJobAction annotationType)
        {
            // MAK-4047 Spot Height Bounding Box work is implemented in CalculateBoundingBox function
            return null;
        }

        /// <summary>
        /// Reads the spatial tag's annotation crop box. The leader and rotation changes here happen
        /// inside the rolled-back transaction.
        /// </summary>
        private BoundingBox GetSpatialElementTagBoundingBox(SpatialTagProxy tag)
        {
            tag.HasLeader = false;
            double originalAngle = tag.RotationAngle;
            TagOrientation originalTagOrientation = tag.TagOrientation;

            // MAK-1432
            // MAK-1590 & MAK-1263 & MAK-1259 2D View Additional work
            // Ignore view rotation with Spatial tags with Rotated tags
            if (_activeView.ViewType == ViewType.FloorPlan && !_viewTransform.IsIdentity)
            {
                double viewRotationAngle = Math.Atan2(_viewTransform.BasisX.Y, _viewTransform.BasisX.X);
                tag.TagOrientation = TagOrientation.AnyModelDirection;
                // In a rotated floor plan the tag is set to a model angle of 2π minus the view's
                // rotation, so the box is read with the tag turned back by the view's rotation.
                // Example: a view rotation of π/2 gives 3π/2.
                tag.RotationAngle = 2 * Math.PI - viewRotationAngle;
            }

            var boundingBox = tag.Element.TryGetBoundingBox(_activeView, BoundingBoxTypes.AnnotationCropRegion);
            if (boundingBox == null) return null;

            // MAK-1590 & MAK-1263 & MAK-1259 2D View Additional work
            if (_activeView.ViewType == ViewType.FloorPlan && !_viewTransform.IsIdentity)
            {
                // The corners are then rotated by the tag's original angle about its location
                // point.
                Transform rotationTransform = Transform.CreateRotationAtPoint(XYZ.BasisZ, originalAngle, tag.LocationPoint);
                boundingBox.Min = rotationTransform.OfPoint(boundingBox.Min);
                boundingBox.Max = rotationTransform.OfPoint(boundingBox.Max);
            }

            tag.TagOrientation = originalTagOrientation;
            // The angle is restored only for tags that were already AnyModelDirection; for other
            // orientations, restoring the orientation is enough.
            if (originalTagOrientation == TagOrientation.AnyModelDirection)
                tag.RotationAngle = originalAngle;

            // Returns a new BoundingBox built from the one read.
            return new BoundingBox(boundingBox);
        }

        private BoundingBox GetIndependentTagBoundingBox(IndependentTagProxy tag)
        {
            if (tag == null)
            {
                var message = "Cannot find independent tag";
                throw new BoundingBoxException(message);
            }

            // A tag whose tagged element cannot be found gives no box.
            var taggedElement = tag.GetTaggedElement();
            if (taggedElement == null) return null;

            var revitLinkInstance = taggedElement.Id.LinkInstanceId != ElementId.InvalidElementId ? 
                _document.GetElement(taggedElement.Id.LinkInstanceId) as RevitLinkInstance : null;
            Transform linkTransform = revitLinkInstance?.GetTotalTransform() ?? Transform.Identity;

            double originalAngle = tag.RotationAngle;
            TagOrientation originalTagOrientation = tag.TagOrientation;

            // NOTE: MAK-1432
            // MAK-1590 & MAK-1263 & MAK-1259 ( View Additional work )
            // Ignore view rotation with Spatial tags with Rotated tags
            if (_activeView.ViewType == ViewType.FloorPlan && !_viewTransform.IsIdentity)
            {
                double viewRotationAngle = Math.Atan2(_viewTransform.BasisX.Y, _viewTransform.BasisX.X);
                tag.TagOrientation = TagOrientation.AnyModelDirection;
                // Same temporary re-orientation as for spatial tags: the model angle becomes 2π
                // minus the view's rotation while the crop box is read.
                tag.RotationAngle = 2 * Math.PI - viewRotationAngle;
            }

            var boundingBox = tag.Element.TryGetBoundingBox(_activeView, BoundingBoxTypes.AnnotationCropRegion);
            if (boundingBox == null) return null;

            // Apply transformation correction on the boundingBox
            if (_activeView.ViewType == ViewType.FloorPlan && !_viewTransform.IsIdentity)
            {
                // Corners are rotated by the original tag angle about the tag head.
                Transform rotationTransform = Transform.CreateRotationAtPoint(XYZ.BasisZ, originalAngle, tag.TagHeadPosition);
                boundingBox.Min = rotationTransform.OfPoint(boundingBox.Min);
                boundingBox.Max = rotationTransform.OfPoint(boundingBox.Max);
            }

            tag.TagOrientation = originalTagOrientation;
            if (originalTagOrientation == TagOrientation.AnyModelDirection)
                tag.RotationAngle = originalAngle;

            // MAK-1547
            // MAK-1590 & MAK-1263 & MAK-1259 2D View Additional work
            var transform = Transform.Identity;
            // The tag's type decides whether an auto-rotate transform is attached to the box;
            // otherwise the box carries Identity.
            var taggedElementType = _tagTypeRepository.TagTypesLookup[tag.GetTypeId().GetIDValue()].FirstOrDefault();
            // Get the direction of element based on their angle in 3D space
            if (taggedElementType?.RotateWithComponent == true && !Elements.IsRisserDropperLocationCurve(taggedElement.Element, _activeView))
            {
                if (taggedElement.Element.Location is LocationCurve locationCurve)
                {
                    var curve = locationCurve.Curve;
                    // A location curve without a curve gives no box at all.
                    if (curve == null) return null;

                    // The curve endpoints are placed in host coordinates, then projected onto the
                    // plane spanned by the view's right and up directions. The direction between
                    // them is used, or BasisX when they are closer than the short-curve tolerance,
                    // so no line is built from near-coincident points.
                    Plane cameraAngleFrame = Plane.CreateByOriginAndBasis(XYZ.Zero, _activeView.RightDirection, _activeView.UpDirection);

                    var curveStartLocation = cameraAngleFrame.ProjectOnto(linkTransform.OfPoint(curve.GetEndPoint(0)));
                    var curveEndLocation = cameraAngleFrame.ProjectOnto(linkTransform.OfPoint(curve.GetEndPoint(1)));
                    var elementDirection = curveStartLocation.DistanceTo(curveEndLocation) > RevitApplication.ShortCurveTolerance ?
                                Line.CreateBound(curveStartLocation, curveEndLocation).Direction : XYZ.BasisX;

                    transform = CalculateAutoRotateTagTransform(tag.TagHeadPosition, elementDirection);
                }
                else if (taggedElement.Element is FamilyInstance fi && fi.Category?.RespondToAutoRotate() == true
                    && _activeView.ViewType != ViewType.Section)
                {
                    // Family instances use their X axis in host coordinates; section views are
                    // excluded from this branch.
                    var elementTransform = linkTransform.Multiply(fi.GetTotalTransform());
                    transform = CalculateAutoRotateTagTransform(tag.TagHeadPosition, elementTransform.BasisX);
                }
            }

            // Rotating the corners can swap coordinates between Min and Max, so they are ordered
            // again per coordinate before the box is built.
            var min = new XYZ(
                Math.Min(boundingBox.Min.X, boundingBox.Max.X),
                Math.Min(boundingBox.Min.Y, boundingBox.Max.Y),
                Math.Min(boundingBox.Min.Z, boundingBox.Max.Z)
                );

            var max = new XYZ(
                Math.Max(boundingBox.Min.X, boundingBox.Max.X),
                Math.Max(boundingBox.Min.Y, boundingBox.Max.Y),
                Math.Max(boundingBox.Min.Z, boundingBox.Max.Z)
                );

            return new BoundingBox(min, max, transform);
        }

        /// <summary>
        /// Builds a rotation about the view's Z axis at the tag head, in view axes, that turns
        /// BasisX onto the element direction.
        /// </summary>
        private Transform CalculateAutoRotateTagTransform(XYZ tagHeadPosition, XYZ elementDirection)
        {
            elementDirection = _viewTransform.Inverse.OfVector(elementDirection);
            tagHeadPosition = _viewTransform.Inverse.OfPoint(tagHeadPosition);

            // MAK-1544
            // MAK-3236 Element Direction
            if (elementDirection.DotProduct(XYZ.BasisX) < 0 && !elementDirection.DotProduct(XYZ.BasisX).IsAlmostEqual(0))
            {
                elementDirection *= -1;
            }
            else if (elementDirection.DotProduct(XYZ.BasisX).IsAlmostEqual(0) && elementDirection.DotProduct(XYZ.BasisY) < 0)
            {
                elementDirection *= -1;
            }

            var transform = Transform.CreateRotationAtPoint(XYZ.BasisZ,
                XYZ.BasisX.AngleOnPlaneTo(elementDirection, XYZ.BasisZ), tagHeadPosition);
            return transform;
        }

        /// <summary>
        /// Copy from OtherImportantFunctionalities.OtherImportantFunctionalities.CorrectViewRotation()
        /// </summary>
        private void CorrectViewRotation()
        {
            if (_viewTransform.IsIdentity || _activeView.ViewType != ViewType.FloorPlan)
                return;

            // This seems to be a bug in revit, when view rotated and temporary view mode is active,
            // regardless of temporary view mode, flag FileLoadRequired will be true.
            // When revit is loading for temporary view mode, the rotated view will be off-screen.
            // So we have to deactivate temporary view mode if it's active
            if (_activeView.IsTemporaryViewPropertiesModeEnabled())
            {
                _activeView.TemporaryViewModes.DeactivateAllModes();
            }

            if (_viewScopeBox != null)
            {
                _viewScopeBoxParameter.Set(new ElementId(-1));
            }
            else if (_activeView.CropBox != null)
            {
                if (!_activeView.CropBoxActive)
                {
                    _activeView.CropBoxActive = true;
                    _document.Regenerate();
                }

                var cropBoxCenter = (_activeView.CropBox.Min + _activeView.CropBox.Max) / 2;
                var axis = Line.CreateBound(cropBoxCenter, cropBoxCenter + _activeView.ViewDirection);
                var cropBoxId = GetCropBoxFor(_activeView);
                var angle = Math.Atan2(_activeView.RightDirection.Y, _activeView.RightDirection.X);
                ElementTransformUtils.RotateElement(_document, cropBoxId, axis, -angle);
            }

            _activeView.CropBoxActive = false;
            _document.Regenerate();
            _uiDocument.FindUIViwe(_activeView.Id)?.ZoomToFit();
        }

        private ElementId GetCropBoxFor(View view)
        {
            var provider = new ParameterValueProvider(ElementExtensions.CreateElementId(BuiltInParameter.ID_PARAM));
            var idCatId = new FilterElementIdRule(provider, new FilterNumericEquals(), view.Id);
            var filter = new ElementParameterFilter(idCatId);
            return new FilteredElementCollector(view.Document)
                .WherePasses(filter)
                .ToElementIds().Where(a => a.GetIDValue() != view.Id.GetIDValue())
                .FirstOrDefault();
        }

        /// <summary>
        /// Turns off auto-rotation on the used tag types that have it, sets their tags to
        /// Horizontal, and regenerates so the boxes read later reflect this; all of it is undone by
        /// the rollback.
        /// </summary>
        private void FixAutoRotateTags(IList<ITagProxy> tagsList)
        {
            HashSet<long> currentTagsTypeSet = new(tagsList.Select(t => t.GetTypeId().GetIDValue()));
            var autorotateTagTypeList = _tagTypeRepository.DocumentTagTypes
                .Where(t => t.AutoRotate)
                .Where(t => currentTagsTypeSet.Contains(t.TagId))
                .ToList();

            HashSet<long> autoRotateTagTypeIdSet = new(autorotateTagTypeList.Select(t => t.TagId));
            foreach (var tagType in autorotateTagTypeList)
            {
                // The parameter is set to 0 only when it exists and is writable; the tags are set
                // to Horizontal either way.
                var autoRotateParameter = tagType.GetParameter(BuiltInParameter.AUTO_ROTATE_TAGS);
                if (autoRotateParameter != null && !autoRotateParameter.IsReadOnly)
                    autoRotateParameter.Set(0);
            }

            foreach (var tag in tagsList.Where(t => autoRotateTagTypeIdSet.Contains(t.GetTypeId().GetIDValue())))
            {
                tag.TagOrientation = TagOrientation.Horizontal;
            }

            _document.Regenerate();
        }

        /// <summary>
        /// Lazily yields each segment's start and then its end point, two points per segment.
        /// </summary>
        private IEnumerable<XYZ> GetLineSegmentsPoints(List<LineSegmentRecord> lineSegments)
        {
            foreach (var segment in lineSegments)
            {
                yield return segment.Start;
                yield return segment.End;
            }
        }

        /// <summary>
        /// Componentwise minimum and maximum corners. The sequence is enumerated six times, so a
        /// lazy Select is re-evaluated on each pass; an empty sequence makes Min throw
        /// InvalidOperationException.
        /// </summary>
        private (XYZ, XYZ) GetMinMax(IEnumerable<XYZ> points)
        {
            var minX = points.Min(p => p.X);
            var minY = points.Min(p => p.Y);
            var minZ = points.Min(p => p.Z);

            var maxX = points.Max(p => p.X);
            var maxY = points.Max(p => p.Y);
            var maxZ = points.Max(p => p.Z);

            return (
                new XYZ(minX, minY, minZ),
                new XYZ(maxX, maxY, maxZ)
            );
        }
    }
}
