/*
 * Applies a server's annotation arrangement response to the active Revit view by moving,
 * recoloring or deleting tags and by creating or moving dimensions. ArrangeAnnotations validates
 * the response unless in lite mode, then runs MoveTags and SetDimensions in their own transactions
 * inside one transaction group, which Assimilate merges into a single undo step. A failure on one
 * tag or dimension is logged and added to the shared _warnings list, and the loop carries on.
 * ReportWarnings then gives the warned elements a yellow line override and throws
 * AnnotationWarningException. Dimension results are split into chains, new single dimensions and
 * existing dimensions that only need moving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Constant;
using RalviNix.SmartAnnotation.Exceptions;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Managers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Properties;
using RalviNix.SmartAnnotation.RevitJsonModels;
using RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels;
using RalviNix.SmartAnnotation;
using Newtonsoft.Json;
using Serilog;
using SmartArrangerException = RalviNix.SmartAnnotation.Exceptions.SmartArrangerException;

namespace RalviNix.SmartAnnotation.Services
{
    internal class AnnotationArranger
    {
        private readonly DimensionBuilder _dimensionBuilder;
        private readonly Document _document;
        private readonly View _activeView;
        private readonly ILogger _logger;
        /// <summary>
        /// Filled by MoveTag, MoveDimension and DimensionBuilder.CreateNewDimension, and never
        /// cleared here, so a second ArrangeAnnotations call on the same instance reports the
        /// earlier warnings as well.
        /// </summary>
        private readonly IList<AnnotationWarning> _warnings;

        public AnnotationArranger(Document document, View activeView, ILogger logger)
        {
            _document = document;
            // The builder shares this document, view and logger, and adds its own failures to
            // _warnings when called from SetDimensions.
            _dimensionBuilder = new DimensionBuilder(_document, activeView, logger);
            _activeView = activeView;
            _warnings = new List<AnnotationWarning>();
            _logger = logger;
        }

        /// <summary>
        /// Lite mode skips both validation and warning reporting, so its failures are only logged
        /// and stay in _warnings. Tags are processed before dimensions, and both transactions end
        /// up in one group.
        /// </summary>
        public void ArrangeAnnotations(AnnotationResponse annotationResponse, bool isLiteService = false)
        {
            if (!isLiteService)
            {
                ValidateAnnotationResult(annotationResponse);
            }
            using (var tGroup = new TransactionGroup(_document, ja.wn.ag()))
            {
                tGroup.Start();
                MoveTags(annotationResponse);
                SetDimensions(annotationResponse);
                tGroup.Assimilate();
            }
            if (!isLiteService)
            {
                // Runs after Assimilate, so when ReportWarnings throws, the arranged tags and
                // dimensions are already in the model.
                ReportWarnings();
            }
        }

        /// <summary>
        /// The yellow overrides go in their own transaction after the group. If that transaction
        /// fails, the error is only logged, and the AnnotationWarningException is thrown either way
        /// whenever the list is not empty.
        /// </summary>
        private void ReportWarnings()
        {
            if (!_warnings.Any()) return;
            var overrideGraphicSetting = new OverrideGraphicSettings();
            overrideGraphicSetting.SetProjectionLineColor(ColorsPalette.Yellow);
            try
            {
                using var tr = new Transaction(_document, ja.wn.aH());
                tr.Start();
                foreach (var warning in _warnings)
                {
                    // Warnings from dimensions whose id string did not parse carry
                    // InvalidElementId and cannot be highlighted.
                    if(warning.ElementId == ElementId.InvalidElementId){
                        continue;
                    }
                    _activeView.SetElementOverrides(warning.ElementId, overrideGraphicSetting);
                }
                tr.Commit();
            }
            catch (Exception exception)
            {
                _logger.Warning(exception, ja.wn.ah());
            }
            throw new AnnotationWarningException(_warnings);
        }

        /// <summary>
        /// A null response, null Results or no DimensionResult entries make this a no-op. New
        /// dimensions are created before existing ones are moved, all in one transaction.
        /// </summary>
        internal void SetDimensions(AnnotationResponse? responseFromServer)
        {
            var dimensions = responseFromServer?.Results?.Where(r => r is DimensionResult).Cast<DimensionResult>().ToList() ?? [];

            if (!dimensions.Any()) return;
            // Items holds dimensions to create (chains and new single dimensions).
            // DimensionResults holds ChainId 0 entries with a positive id, which already exist and
            // are only moved.
            var (items, dimensionResults) = GetDimensionsRequest(dimensions);
            using var tRans = new Transaction(_document, Resources.CreateDimensionsTransactionTitle);
            tRans.Start();
            foreach (var dimensionRequestModel in items)
            {
                _dimensionBuilder.CreateNewDimension(dimensionRequestModel, _logger, _warnings);
            }

            foreach (var dimension in dimensionResults)
            {
                MoveDimension(dimension);
            }

            tRans.Commit();
        }

        /// <summary>
        /// Pinned results are left alone. The dimension is shifted so that its origin lies on the
        /// unbound line through the first two reference origins. Example: origins (0,0,0) and
        /// (10,0,0) with the dimension origin at (5,3,0) project to (5,0,0), so the dimension moves
        /// by (0,-3,0).
        /// </summary>
        private void MoveDimension(DimensionResult dimensionModel)
        {
            if (dimensionModel.Pinned) return;
            var dimensionElementId = ParseElementId(dimensionModel.ElementId);
            try
            {
                var dimension =
                    _document.GetElement(dimensionElementId) as Autodesk.Revit.DB.Dimension
                    ?? throw new Exception(ja.wn.aI() + dimensionModel.ElementId);

                // Fewer than two references cannot define the line, so this throws into the catch
                // below and becomes a warning for this dimension only.
                if (dimensionModel.References.Count < 2) throw new Exception(ja.wn.ai());
                var origin1 = dimensionModel.References[0].Origin.ToXYZ();
                var origin2 = dimensionModel.References[1].Origin.ToXYZ();
                var dimensionLine = Autodesk.Revit.DB.Line.CreateUnbound(origin1, origin2 - origin1);
                var dimensionProjectedOrigin = dimensionLine.Project(dimension.Origin).XYZPoint;
                var translationVector = dimensionProjectedOrigin - dimension.Origin;
                ElementTransformUtils.MoveElement(_document, dimension.Id, translationVector);
                // The text position is applied after the move, so the server's value is the final
                // one and is not shifted by the translation.
                if (dimensionModel.TextLocation != null)
                    dimension.TextPosition = dimensionModel.TextLocation.ToXYZ();
            }
            catch (Exception exception)
            {
                _logger.Warning(exception, ja.wn.aJ());
                _logger.Warning(JsonConvert.SerializeObject(dimensionModel));
                _warnings.Add(new AnnotationWarning(dimensionElementId, exception));
            }
        }


        /// <summary>
        /// "123" gives element id 123, while a non-numeric string or one outside the int range
        /// gives InvalidElementId instead of throwing.
        /// </summary>
        private ElementId ParseElementId(string elementIdString)
        {
            var elementId = ElementId.InvalidElementId;
            if (int.TryParse(elementIdString, out var id))
            {
                elementId = new ElementId((long)id);
            }

            return elementId;
        }

        /// <summary>
        /// Checks run in order: a null response, then Success false, then null or empty Results.
        /// Each throws SmartArrangerException carrying the request id, which is null for a null
        /// response.
        /// </summary>
        private void ValidateAnnotationResult(AnnotationResponse? responseFromServer)
        {
            if (responseFromServer == null)
            {
                throw new SmartArrangerException(null, new Exception(ja.wn.aj()));
            }

            if (!responseFromServer.Success)
            {
                throw new SmartArrangerException(responseFromServer.RequestId,
                    new Exception(ja.wn.aK() + responseFromServer.ErrorMessage +
                                  ja.wn.ak() + responseFromServer.TaskState));
            }

            if (responseFromServer.Results == null || !responseFromServer.Results.Any())
                throw new SmartArrangerException(responseFromServer.RequestId,
                    new Exception(ja.wn.aL()));
        }

        /// <summary>
        /// All tag results share one transaction. MoveTag catches its own errors, so one bad tag
        /// does not roll back the others.
        /// </summary>
        internal void MoveTags(AnnotationResponse? responseFromServer)
        {
            var tags = responseFromServer?.Results?.Where(r => r is TagArrangementResult).Cast<TagArrangementResult>().ToList() ?? [];

            if (!tags.Any()) return;

            _logger.Information(ja.wn.al());
            using var tRans = new Transaction(_document, Resources.MoveAnnotaionsTransactionTitle);
            tRans.Start();
            foreach (var annotationResult in tags)
            {
                MoveTag(annotationResult);
            }

            tRans.Commit();
        }

        /// <summary>
        /// Order matters here. A missing element, or one ProxyTag cannot wrap, is skipped silently.
        /// DeleteTag is honoured before the pinned checks, so even a pinned tag is deleted. A tag
        /// pinned in the model or in the result is left untouched, including its color. Otherwise
        /// the color is set before the tag is moved.
        /// </summary>
        private void MoveTag(TagArrangementResult annotationResult)
        {
            var tagElementId = annotationResult.ElementId.CreateElementId();
            try
            {
                var tag = _document.GetElement(tagElementId)?.ProxyTag();
                if (tag == null) return;
                if (annotationResult.DeleteTag)
                {
                    _document.Delete(tagElementId);
                    return;
                }

                if (tag.Pinned) return;
                if (annotationResult.Pinned) return;
                ChangeTagColorIfNotFeasible(annotationResult, tag);

                if (tag is SpotTagProxy spotTag)
                {
                    MoveSpotTag(spotTag, annotationResult);
                }
                else
                {
                    MoveTagToPreferredLocation(annotationResult, tag);
                    SetTagLeader(annotationResult, tag);
                }
            }
            catch (Exception exception)
            {
                _logger.Warning(exception, ja.wn.aM());
                _warnings.Add(new AnnotationWarning(tagElementId, exception));
            }
        }

        /// <summary>
        /// Spot tags are only changed when a leader is requested. Otherwise they keep both position
        /// and leader. The elbow is set before the move. If the head crosses the elbow's X during
        /// the move (for example, head at x=2, elbow at x=5, head ends at x=8), the tag is moved
        /// again by twice the vector from its head to the computed start position, which is the
        /// center minus the translation.
        /// </summary>
        private void MoveSpotTag(SpotTagProxy spotTag, TagArrangementResult annotationArrangementResult)
        {
            if (!annotationArrangementResult.Leader) return;
            spotTag.HasLeader = true;
            var leaderElbow = new XYZ(annotationArrangementResult.ElbowPointX, annotationArrangementResult.ElbowPointY,
                annotationArrangementResult.ElbowPointZ);
            var targetPosition = new XYZ(annotationArrangementResult.CenterX, annotationArrangementResult.CenterY, 0);
            var translation = new XYZ(annotationArrangementResult.Dx, annotationArrangementResult.Dy, annotationArrangementResult.Dz);
            var startPosition = targetPosition - translation;
            var initialDepartureVector = startPosition - spotTag.TagHeadPosition;
            spotTag.LeaderElbow = leaderElbow;
            var startHeadPoint = spotTag.TagHeadPosition;
            spotTag.Move(translation);
            var endHeadPoint = spotTag.TagHeadPosition;
            var needFix = startHeadPoint.X > spotTag.LeaderElbow.X && endHeadPoint.X < spotTag.LeaderElbow.X;
            needFix |= startHeadPoint.X < spotTag.LeaderElbow.X && endHeadPoint.X > spotTag.LeaderElbow.X;
            if (needFix)
            {
                var doubleSizedInitialDepartureVector = initialDepartureVector * 2;
                spotTag.Move(doubleSizedInitialDepartureVector);
            }
        }
        /// <summary>
        /// IsFeasible 0 clears any earlier override on the tag. Every other value gets a colored
        /// projection line from PickColor.
        /// </summary>
        private void ChangeTagColorIfNotFeasible(TagArrangementResult annotationArrangementResult, ITagProxy tag)
        {
            if (annotationArrangementResult.IsFeasible == 0)
            {
                var overrideClear = new OverrideGraphicSettings();
                _activeView.SetElementOverrides(tag.Id, overrideClear);
                return;
            }
            var overrideNotFeasible = new OverrideGraphicSettings();
            var targetColor = PickColor(annotationArrangementResult.IsFeasible);
            overrideNotFeasible.SetProjectionLineColor(targetColor);
            _activeView.SetElementOverrides(tag.Id, overrideNotFeasible);
        }

        /// <summary>
        /// Values 1 to 8 each map to a palette color. Any other value, including negatives, falls
        /// back to red, the same as 1.
        /// </summary>
        private Color PickColor(int isFeasibleValue)
        {
            return isFeasibleValue switch
            {
                1 => ColorsPalette.Red,
                2 => ColorsPalette.Yellow,
                3 => ColorsPalette.Orange,
                4 => ColorsPalette.Violet,
                5 => ColorsPalette.Green,
                6 => ColorsPalette.Blue,
                7 => ColorsPalette.DarkGreen,
                8 => ColorsPalette.Brown,
                _ => ColorsPalette.Red
            };
        }

        /// <summary>
        /// With IsDifference, Dx/Dy/Dz is a relative offset. Otherwise it is an absolute target and
        /// the move is target minus head: target (10,5,0) with head (4,1,0) moves by (6,4,0).
        /// </summary>
        private void MoveTagToPreferredLocation(TagArrangementResult annotationArrangementResult, ITagProxy tag)
        {
            var translation = new XYZ(annotationArrangementResult.Dx, annotationArrangementResult.Dy, annotationArrangementResult.Dz);
            var movement = annotationArrangementResult.IsDifference ? translation : translation - tag.TagHeadPosition;
            var isMaterialTag = tag is IndependentTagProxy independentTag &&
                                independentTag.Category.ToBuiltInCategory() == BuiltInCategory.OST_MaterialTags;

            XYZ? bendPoint = null;
            // Material tags get a leader forced on, and their leader end is saved and restored
            // after the move so it stays on the tagged point.
            if (isMaterialTag)
            {
                tag.HasLeader = true;
                bendPoint = tag.LeaderEnd;
            }

            tag.Move(movement);
            if (isMaterialTag && bendPoint != null)
            {
                tag.LeaderEnd = bendPoint;
            }
        }

        /// <summary>
        /// Sets leader visibility, end condition, end point and elbow. The order matters because
        /// each later step is applied only when the tag still has a leader after the earlier ones.
        /// </summary>
        private void SetTagLeader(TagArrangementResult annotationArrangementResult, ITagProxy tag)
        {
            if (tag is not SpatialTagProxy)
            {
                tag.HasLeader = false;
                tag.HasLeader = annotationArrangementResult.Leader;
            }

            var tagLinkInstance = _document.GetElement(tag.TaggedElementId.LinkInstanceId) as RevitLinkInstance;
            // Tags on elements in a linked model use the link's transform. Tags on host elements
            // fall back to the identity, so the inverse leaves points unchanged.
            var transform = tagLinkInstance?.GetTransform() ?? Transform.Identity;

            if (tag is SpatialTagProxy spatialTag)
            {
                var tagPosition = spatialTag.TagHeadPosition;
                // A spatial tag whose head lies outside its host in this view always gets a
                // leader, even if the result asked for none. In that case the leader keeps its
                // current end, because the method returns at the Leader check below.
                if (spatialTag.Host.IsPointInside(transform.Inverse.OfPoint(tagPosition), _activeView) == false)
                {
                    tag.HasLeader = true;
                }
                else
                {
                    spatialTag.TurnOffLeader();
                    tag.HasLeader = annotationArrangementResult.Leader;
                }
            }

            if (!tag.HasLeader) return;
            if (!annotationArrangementResult.Leader) return;
            // An automatic leader stays attached to the element, and no end or elbow point is
            // applied.
            if (annotationArrangementResult.AutomaticLeader)
            {
                tag.LeaderEndCondition = LeaderEndCondition.Attached;
                return;
            }

            tag.LeaderEndCondition = LeaderEndCondition.Free;
            // Material tags keep the leader end restored in MoveTagToPreferredLocation.
            if (tag.Category.ToBuiltInCategory() != BuiltInCategory.OST_MaterialTags)
            {
                if (!IsLeaderEndPointNaN(annotationArrangementResult))
                {
                    var leaderEnd = new XYZ(annotationArrangementResult.LeaderEndPointX, annotationArrangementResult.LeaderEndPointY,
                        annotationArrangementResult.LeaderEndPointZ);
                    tag.LeaderEnd = leaderEnd;
                }
                else
                {
                    // When all three end coordinates are NaN, the leader points to the center of
                    // the tagged element's bounding box in this view.
                    var linkedElement = _document.GetLinkElement(tag.TaggedElementId);
                    var linkedBbox = linkedElement.get_BoundingBox(_activeView);
                    var linkCenter = (linkedBbox.Min + linkedBbox.Max) / 2;
                    tag.LeaderEnd = linkCenter;
                }
            }

            var type = LeaderTypes.TOP_CENTER;
            // An unknown or null LeaderType falls back to TOP_CENTER.
            if (Enum.TryParse<LeaderTypes>(annotationArrangementResult.LeaderType, out var typeValue))
            {
                type = typeValue;
            }

            // Direct leader types have no elbow, so one is only set for the other types and when
            // the elbow is given.
            if (IsLeaderElbowPointNaN(annotationArrangementResult) ||
                type is LeaderTypes.RIGHT_LEFT_DIRECT or LeaderTypes.UP_DOWN_DIRECT) return;
            // The elbow is reset to the origin before the real elbow point is set.
            tag.LeaderElbow = XYZ.Zero;
            var elbowPoint = new XYZ(annotationArrangementResult.ElbowPointX, annotationArrangementResult.ElbowPointY,
                annotationArrangementResult.ElbowPointZ);
            tag.LeaderElbow = elbowPoint;
        }

        /// <summary>
        /// Only a point with all three coordinates NaN counts as missing. A point with one or two
        /// NaN coordinates is still used as given.
        /// </summary>
        private bool IsLeaderEndPointNaN(TagArrangementResult tagArrangement)
        {
            return double.IsNaN(tagArrangement.LeaderEndPointX)
                   && double.IsNaN(tagArrangement.LeaderEndPointY)
                   && double.IsNaN(tagArrangement.LeaderEndPointZ);
        }

        private bool IsLeaderElbowPointNaN(TagArrangementResult tagArrangement)
        {
            return double.IsNaN(tagArrangement.ElbowPointX)
                   && double.IsNaN(tagArrangement.ElbowPointY)
                   && double.IsNaN(tagArrangement.ElbowPointZ);
        }


        /// <summary>
        /// Each nonzero ChainId becomes one request. Its members are ordered along the direction of
        /// the first member's first two references, using their text locations. From each member
        /// the lowest reference is taken, with ties broken by Reference, and the highest reference
        /// of the last member is added. Example: segments [0,3], [3,7] and [7,12] along X give
        /// references 0, 3, 7 and 12, with one text location per segment. The style comes from the
        /// first member, while leader and pinned are true if any member has them. Every member
        /// needs a TextLocation, and the first member needs at least two references.
        /// </summary>
        internal (List<DimensionCreationRequest>, List<DimensionResult>) GetDimensionsRequest(List<DimensionResult> dimensions)
        {
            var items = new List<DimensionCreationRequest>();
            var chains = (from x in dimensions where x.ChainId != 0 group x by x.ChainId).ToList();
            foreach (var chain in chains)
            {
                var references = new List<ReferencesJsonModel>();
                var textLocations = new List<XYZModel>();

                var firstDimension = chain.First();
                var dimensionDirection = (firstDimension.References[0].Origin.ToXYZ()
                                          - firstDimension.References[1].Origin.ToXYZ()).Normalize();

                var sortedChain = chain.OrderBy(g => g.TextLocation.ToXYZ().DotProduct(dimensionDirection))
                    .ToList();
                foreach (var data in sortedChain)
                {
                    var firstReference = data.References.OrderBy(r => r.Origin.ToXYZ().DotProduct(dimensionDirection))
                        .ThenBy(r => r.Reference)
                        .First();
                    references.Add(firstReference);
                    textLocations.Add(data.TextLocation);
                }
                var lastDimension = sortedChain.Last();
                var secondReference = lastDimension.References.OrderBy(r => r.Origin.ToXYZ().DotProduct(dimensionDirection))
                    .ThenBy(r => r.Reference)
                    .Last();
                references.Add(secondReference);

                var dimensionStyleId = firstDimension.DimensionStyleId;
                var leader = chain.Any(r => r.Leader);
                var pinned = chain.Any(r => r.Pinned);
                var item = new DimensionCreationRequest(chain.Key, textLocations, references,
                    dimensionStyleId, leader, pinned);
                items.Add(item);
            }

            // Unchained results whose ElementId is not a positive integer do not exist yet, so
            // each becomes its own creation request with one text location.
            var simpleDimensions = dimensions.Where(x => x.ChainId == 0 && (!int.TryParse(x.ElementId, out var id) || id <= 0)).ToList();
            foreach (var simpleDimension in simpleDimensions)
            {
                var item = new DimensionCreationRequest(simpleDimension.ChainId, [
                    simpleDimension.TextLocation
                ], simpleDimension.References, simpleDimension.DimensionStyleId, simpleDimension.Leader, simpleDimension.Pinned);
                items.Add(item);
            }

            // Only unchained results with a positive id are moved. Chained results are always
            // rebuilt through the builder, even when they carry an id.
            var fixedDimensions = dimensions.Where(x => x.ChainId == 0 && int.TryParse(x.ElementId, out var id) && id > 0).ToList();
            return new ValueTuple<List<DimensionCreationRequest>, List<DimensionResult>>(items, fixedDimensions);
        }
    }
}
