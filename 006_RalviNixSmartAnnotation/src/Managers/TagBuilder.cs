/*
 * Creates annotations in the active view. AddNewTag sends each element to a creation routine
 * chosen by the tag type's category and the element's kind: lining, insulation, space, room, area,
 * rebar in a system, rebar, or any other element. CreateNewSpotElevationTag places a spot
 * elevation from a SpotTagModel. Most creators first make the annotation with its default type,
 * then switch it to the requested type; if that type is not valid for the annotation, they delete
 * it, log the element and return null. Elements in linked models are reached through a link
 * instance id. Every creator modifies _document, so callers must have an open Revit transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using RalviNix.SmartAnnotation.Export;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Repositories;
using Serilog;
using System;
using System.Linq;

namespace RalviNix.SmartAnnotation.Managers
{
    internal class TagBuilder
    {
        private readonly Document _document;
        private readonly View _activeView;
        private readonly ILogger _logger;

        public TagBuilder(View activeView, Document document, ILogger logger)
        {
            _document = document;
            _activeView = activeView;
            _logger = logger;
        }

        /// <summary>
        /// The order of the checks matters. The tag type's category is tested first, so a lining or
        /// insulation tag type sends any element, including a room or rebar, to its lining or
        /// insulation. Linked spaces and areas are rejected before the space and area branches, but
        /// rooms are accepted from links. A linkInstanceId of InvalidElementId means the element is
        /// in the host model. Null means no annotation was kept.
        /// </summary>
        public Element AddNewTag(Element element, ElementId linkInstanceId, TagOrientation tagOrient, XYZ placementPosition, FamilySymbol tagType)
        {
            // The branch is chosen from the category of the requested tag type, not from the
            // element's own category.
            var elementCategory = (BuiltInCategory)tagType.Category.Id.GetIDValue();
            var isLink = element.Document.IsLinked;
            if (ElementTypeRepository.LiningTagsCategories.Contains(elementCategory))
            {
                // If the element has no lining, this may be null, and AddElementTag then returns
                // null without logging.
                var liningElement = GetElementLining(element);
                return AddElementTag(liningElement, linkInstanceId, tagOrient, placementPosition, tagType);
            }
            else if (ElementTypeRepository.InsulationTagCategories.Contains(elementCategory))
            {
                var insulationElement = GetElementInsulation(element);
                return AddElementTag(insulationElement, linkInstanceId, tagOrient, placementPosition, tagType);
            }
            else if (isLink && (element is Space || element is Area))
            {
                // We are currently not supporting tagging spaces from linked models
                return null;
            }
            else if (element is Space space && !isLink)
            {
                return AddSpaceTag(space, placementPosition, tagType);
            }
            else if (element is Room)
            {
                // A valid link instance id pairs the link with the room id, so a room in a linked
                // model can be tagged from the host view; otherwise the id refers to a room in the
                // host model.
                LinkElementId spaceIdElementId = linkInstanceId != ElementId.InvalidElementId
                    ? new LinkElementId(linkInstanceId, element.Id)
                    : new LinkElementId(element.Id);
                return AddRoomTag(spaceIdElementId, element, placementPosition, tagType);
            }
            else if (element is Area area && !isLink)
            {
                return AddAreaTag(area, placementPosition, tagType);
            }
            else if (element is RebarInSystem rebarSystem)
            {
                return AddAreaRebarTag(rebarSystem, linkInstanceId, tagOrient, placementPosition, tagType);
            }
            else if (element is Rebar rebar)
            {
                return AddRebarTag(rebar, linkInstanceId, tagOrient, placementPosition, tagType);
            }
            else
            {
                return AddElementTag(element, linkInstanceId, tagOrient, placementPosition, tagType);
            }
        }

        /// <summary>
        /// Tags one bar of the system, the middle subelement; with 5 subelements the index is 5 / 2
        /// = 2, the third bar. The rebar system is passed as the element so that log entries name
        /// the system. A null or empty subelement list returns null without logging.
        /// </summary>
        private Element AddAreaRebarTag(RebarInSystem rebarSystem, ElementId linkInstanceId, TagOrientation tagOrient, XYZ placementPosition, FamilySymbol tagType)
        {
            var subelements = rebarSystem.GetSubelements();
            if (subelements == null || subelements.Count == 0) return null;
            var firstRebarRef = subelements[subelements.Count / 2].GetReference();
            return AddElementTag(firstRebarRef, rebarSystem, linkInstanceId, tagOrient, placementPosition, tagType);
        }

        /// <summary>
        /// Tags the first rebar subelement. This overload of IndependentTag.Create takes the tag
        /// type id directly and adds no leader, so unlike the other creators there is no
        /// validate-then-delete step.
        /// </summary>
        private IndependentTag AddRebarTag(Element element, ElementId linkInstanceId, TagOrientation tagOrient, XYZ placementPosition, FamilySymbol tagType)
        {
            Reference firstRebarRef = element.GetSubelements()?.FirstOrDefault()?.GetReference();
            if (firstRebarRef == null)
            {
                _logger.LogAnnotationEvent(element, tagType.Name + " was not added to rebar elements due to missing rebar subelements");
                return null;
            }
            // As in the generic path, the reference is converted into a link reference so the
            // host-view tag points into the linked model.
            if (linkInstanceId != ElementId.InvalidElementId)
            {
                var link = _document.GetElement(linkInstanceId) as RevitLinkInstance;
                firstRebarRef = firstRebarRef.CreateLinkReference(link);
            }
            var newTag = IndependentTag.Create(_document, tagType.Id, _activeView.Id, firstRebarRef, false, tagOrient, placementPosition);
            return newTag;
        }

        /// <summary>
        /// The room tag is placed at the X and Y of the placement point, and Z is dropped. If the
        /// requested type cannot be applied, the tag is deleted so that no default-type room tag is
        /// left in the view.
        /// </summary>
        private Element AddRoomTag(LinkElementId roomId, Element room, XYZ placementPosition, FamilySymbol tagType)
        {
            var headPointUv = new UV(placementPosition.X, placementPosition.Y);
            var newTag = _document.Create.NewRoomTag(roomId, headPointUv, _activeView.Id);
            if (tagType != null && newTag.IsValidType(tagType.Id))
            {
                newTag.ChangeTypeId(tagType.Id);
            }
            else
            {
                _document.Delete(newTag.Id);
                _logger.LogAnnotationEvent(room, $"Invalid Tag; couldn't apply type '{tagType.Id}' to room tag");
                _logger.Warning("A tag family {FamilyName} does not belong to valid category", tagType?.FamilyName);
                return null;
            }
            return newTag;
        }

        private Element AddAreaTag(Area area, XYZ placementPosition, FamilySymbol tagType)
        {
            var headPointUv = new UV(placementPosition.X, placementPosition.Y);
            // Area tags are created only in plan views; in any other view this returns null before
            // anything is created or logged.
            if (!(_activeView is ViewPlan activeView)) return null;
            var newTag = _document.Create.NewAreaTag(activeView, area, headPointUv);
            // After creation at the UV point, the head is moved to the full placement point,
            // including its Z.
            newTag.TagHeadPosition = placementPosition;
            if (tagType != null && newTag.IsValidType(tagType.Id))
            {
                newTag.ChangeTypeId(tagType.Id);
            }
            else
            {
                _document.Delete(newTag.Id);
                _logger.LogAnnotationEvent(area, $"Invalid Tag; couldn't apply type '{tagType.Id}' to area tag");
                _logger.Warning("A tag family {FamilyName} does not belong to valid category", tagType?.FamilyName);
                return null;
            }
            return newTag;
        }

        /// <summary>
        /// Follows the same create, validate-type, delete-on-failure pattern as room and area tags,
        /// placing the head at the X and Y of the placement point.
        /// </summary>
        private Element AddSpaceTag(Space space, XYZ placementPosition, FamilySymbol tagType)
        {
            var headPointUv = new UV(placementPosition.X, placementPosition.Y);
            var newTag = _document.Create.NewSpaceTag(space, headPointUv, _activeView); // add new space tag
            if (tagType != null && newTag.IsValidType(tagType.Id))
            {
                newTag.ChangeTypeId(tagType.Id);
            }
            else
            {
                _document.Delete(newTag.Id);
                // delete the created tag if not valid type in the same category
                _logger.LogAnnotationEvent(space, $"Invalid Tag; couldn't apply type '{tagType.Id}' to space tag");
                _logger.Warning("A tag family {FamilyName} does not belong to valid category", tagType?.FamilyName);
                return null;
            }
            return newTag;
        }

        /// <summary>
        /// Returns the element owning the first insulation id reported for the host element. A
        /// Revit ArgumentException from the lookup yields null instead of propagating.
        /// </summary>
        private Element GetElementInsulation(Element element)
        {
            try
            {
                ElementId InsulationId = InsulationLiningBase.GetInsulationIds(element.Document, element.Id).FirstOrDefault();
                Element insulationElement = element.Document.GetElement(InsulationId);
                return insulationElement;
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// Same lookup as GetElementInsulation but for lining ids; a Revit ArgumentException also
        /// yields null.
        /// </summary>
        private Element GetElementLining(Element element)
        {
            try
            {
                ElementId liningId = InsulationLiningBase.GetLiningIds(element.Document, element.Id).FirstOrDefault();
                Element liningElement = element.Document.GetElement(liningId);
                return liningElement;
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// A null element, for example a host with no lining, returns null silently. Otherwise the
        /// whole element becomes the reference for the overload below.
        /// </summary>
        private IndependentTag AddElementTag(Element element, ElementId linkInstanceId, TagOrientation tagOrient, XYZ placementPosition, FamilySymbol tagType)
        {
            if (element == null) return null;
            var reference = new Reference(element);
            return AddElementTag(reference, element, linkInstanceId, tagOrient, placementPosition, tagType);
        }

        /// <summary>
        /// Add new tag to active view
        /// </summary>
        private IndependentTag AddElementTag(Reference reference, Element element, ElementId linkInstanceId, TagOrientation tagOrient, XYZ placementPosition, FamilySymbol tagType)
        {
            // A null reference is logged against the element and produces no tag.
            if (reference == null)
            {
                _logger.LogAnnotationEvent(element, tagType.Name + " was not added to some elements due to missing reference");
                return null;
            }
            // For linked elements, the reference is converted with the link instance so the tag in
            // the host view resolves to the linked element.
            if (linkInstanceId != ElementId.InvalidElementId)
            {
                var link = _document.GetElement(linkInstanceId) as RevitLinkInstance;
                reference = reference.CreateLinkReference(link);
            }
            // Multi-category tag types get multicategory mode, material tag types get material
            // mode, and all others are added by category.
            var tagMode = TagMode.TM_ADDBY_CATEGORY;
            if (tagType.Category.ToBuiltInCategory() == BuiltInCategory.OST_MultiCategoryTags) tagMode = TagMode.TM_ADDBY_MULTICATEGORY;
            else if (tagType.Category.ToBuiltInCategory() == BuiltInCategory.OST_MaterialTags) tagMode = TagMode.TM_ADDBY_MATERIAL;
            // The fourth argument adds a leader, and it is true only in material mode. The tag
            // starts with the default type for its mode and is switched below.
            var newTag = IndependentTag.Create(_document, _activeView.Id, reference, tagMode == TagMode.TM_ADDBY_MATERIAL, tagMode, tagOrient, placementPosition);
            if (newTag.IsValidType(tagType.Id))
            {
                newTag.ChangeTypeId(tagType.Id);
            }
            else
            {
                // A tag whose requested type is not valid is removed, so a failed call leaves no
                // stray tag behind.
                _document.Delete(newTag.Id);
                _logger.LogAnnotationEvent(element, $"Invalid Tag; couldn't apply type '{tagType.Id}' to 'element' tag category");
                _logger.Warning("A tag family {FamilyName} does not belong to valid category", tagType?.FamilyName);
                return null;
            }
            return newTag;
        }

        /// <summary>
        /// Resolves the model element through GetLinkElement, then finds a reference and a point in
        /// one of two ways. For family instances it uses a surface face; for other elements it uses
        /// the element's geometry or its location. It then places the spot with fixed offsets,
        /// switches its type and sets its display parameters. Any exception inside the try is
        /// logged with the element, and the method returns null.
        /// </summary>
        public Element CreateNewSpotElevationTag(SpotTagModel tagModel, ElementType tagType)
        {
            var element = _document.GetLinkElement(tagModel.ElementId);
            var geomExporter = new GeometryExporter(_activeView);

            try
            {
                XYZ upDir = _activeView.UpDirection;
                XYZ rightDir = _activeView.RightDirection;
                XYZ refPoint = null;
                Reference refer = null;

                if (element is FamilyInstance fi)
                {
                    // For family instances the face comes from GeometryExporter; without a face
                    // the method logs and returns null.
                    var elementFace = geomExporter.FindSurfaceReferenceInElement(element);
                    if (elementFace == null)
                    {
                        _logger.LogAnnotationEvent(element, $"SpotBatch: could't find face to generate Spot for, change to center");
                        return null;
                    }
                    // The model point is projected onto the face. When the projection gives no
                    // point, the center of the face's first edge loop is used instead.
                    refPoint = elementFace.Project(tagModel.RefPoint)?.XYZPoint ?? GetFaceCenter(elementFace);

                    var faceref = elementFace.Reference;
                    // The face reference is rebuilt by prefixing the instance's UniqueId and the
                    // separator to the face's stable representation, then parsing the result back
                    // into a Reference in _document.
                    string revitElementId = $"{element.UniqueId}{ExporterExtentions.StableRepresentationSeparatorString}{faceref.ConvertToStableRepresentation(_document)}";
                    refer = Reference.ParseFromStableRepresentation(_document, revitElementId);
                }
                else
                {
                    // For other elements, the branch depends on whether the whole-element
                    // reference resolves to a geometry object.
                    var elementRef = new Reference(element);
                    var face = element.GetGeometryObjectFromReference(elementRef);
                    refPoint = tagModel.RefPoint;

                    if (face == null)
                    {
                        // With no geometry object, the model point is kept when present. Otherwise
                        // the location point is used, or the start of the location curve; Evaluate
                        // with IsBound true reads parameter 0 as the normalized start. If no point
                        // is found, the method logs and returns null.
                        if ((refPoint ??= element.Location switch
                        {
                            LocationPoint locPoint => locPoint.Point,
                            LocationCurve locCurve => locCurve.Curve.Evaluate(0.0, locCurve.Curve.IsBound),
                            _ => null
                        }) == null)
                        {
                            _logger.LogAnnotationEvent(element, $"SpotBatch: could't find face to generate Spot for, change to center");
                            return null;
                        }
                        refer = elementRef;
                    }
                    else
                    {
                        (Reference reference, XYZ point) = FindValidReferenceForSpot(element, _activeView, refPoint);

                        // The geometry search may return only a point, as it does for faces of a
                        // solid. In that case the whole element is used as the reference below.
                        refer = reference;
                        refPoint = point;

                        if (refer == null && refPoint != null)
                        {
                            refer = new Reference(element);
                        }
                    }
                }

                // This catches the case where the geometry search found neither a reference nor a
                // point.
                if (refPoint == null)
                {
                    _logger.LogAnnotationEvent(element, $"SpotBatch: could't find face to generate Spot for, change to center");
                    return null;
                }

                // The offsets are in view directions and Revit internal units. With refPoint
                // (0,0,0), up (0,1,0) and right (1,0,0), the head lands at (1,3,0) and the
                // dimension line at (3,3,0).
                XYZ headPosition = refPoint + (upDir * 3 + rightDir);
                XYZ dimLinePosition = refPoint + (upDir * 3 + rightDir * 3);

                // The bend point is refPoint itself, and a leader is drawn.
                var autoSpot = _document.Create.NewSpotElevation(_activeView, refer, refPoint, headPosition, dimLinePosition, refPoint, true);
                
                // As with tags, a spot that rejects the requested type is deleted and null is
                // returned.
                if (autoSpot.IsValidType(tagType.Id))
                {
                    autoSpot.ChangeTypeId(tagType.Id);
                }
                else
                {
                    _document.Delete(autoSpot.Id);
                    _logger.LogAnnotationEvent(element, $"Invalid Tag; couldn't apply type '{tagType.Id}' to column tag");
                    _logger.Warning("A tag family {FamilyName} does not belong to 'Spot Elevation' tag category", tagType?.FamilyName);
                    return null;
                }
                // The display option is written as its enum's integer value, and only when the
                // parameter is writable.
                var displayParm = autoSpot.get_Parameter(BuiltInParameter.SPOT_ELEV_DISPLAY_OPTS_ELEVATION_DISPLAY);
                if (!displayParm.IsReadOnly)
                {
                    displayParm.Set((int)tagModel.SpotDisplayElevation);
                }
                // The relative level is applied only when the model names a real level; null and
                // InvalidElementId both leave the spot's default.
                if (tagModel.SpotRelativeLevel != null &&
                    tagModel.SpotRelativeLevel != ElementId.InvalidElementId)
                {
                    var levelParam = autoSpot.get_Parameter(BuiltInParameter.SPOT_ELEV_DISPLAY_OPTS_RELATIVE_TO);
                    if (!levelParam.IsReadOnly)
                    {
                        levelParam.Set(tagModel.SpotRelativeLevel);
                    }
                }
                return autoSpot;
            }
            catch (Exception ex)
            {
                _logger.Warning(ex, "Could not add spot tag");
                _logger.LogAnnotationEvent(element, $"Error; Couldn't add spot tag");
                return null;
            }
        }

        /// <summary>
        /// Uses the first edge loop of the face; a null face returns null.
        /// </summary>
        private XYZ GetFaceCenter(Face face)
        {
            if (face == null) return null;
            return face.GetEdgesAsCurveLoops().FirstOrDefault().GetCurveLoopCenter();
        }

        /// <summary>
        /// Reads view-specific geometry, computing references and including non-visible objects so
        /// that hidden solids and points are searched too. It then walks the geometry with the
        /// overload below. A reference found on another element's geometry is rebuilt under this
        /// element's UniqueId, so the spot attaches to this element.
        /// </summary>
        private (Reference reference, XYZ point) FindValidReferenceForSpot(Element element, View view, XYZ targetPoint)
        {
            if (element == null || view == null) return (null, null);

            var geometryOptions = new Options
            {
                ComputeReferences = true,
                IncludeNonVisibleObjects = true,
                View = view
            };

            GeometryElement geomElement = element.get_Geometry(geometryOptions);
            if (geomElement == null) return (null, null);

            var result = FindValidReferenceForSpot(element.Id, geomElement, view, targetPoint);
            var reference = result.reference;
            var point = result.point;

            if (reference != null && reference.ElementId != element.Id)
            {
                string embeddedReference = $"{element.UniqueId}{ExporterExtentions.StableRepresentationSeparatorString}{reference.ConvertToStableRepresentation(_document)}";
                reference = Reference.ParseFromStableRepresentation(_document, embeddedReference);
            }

            return (reference, point);
        }
        /// <summary>
        /// Walks the geometry objects in order and returns the first hit. Instances are searched
        /// recursively through their instance geometry. A solid returns only the projected point on
        /// its nearest face, with no reference. A point object with a reference returns both that
        /// reference and its coordinates.
        /// </summary>
        private (Reference reference, XYZ point) FindValidReferenceForSpot(
       ElementId sourceElementId,
       GeometryElement geomElement,
       View view,
       XYZ targetPoint)
        {
            if (geomElement == null) return (null, null);

            foreach (GeometryObject geomObj in geomElement)
            {
                if (geomObj is GeometryInstance geomInstance)
                {
                    var result = FindValidReferenceForSpot(sourceElementId, geomInstance.GetInstanceGeometry(), view, targetPoint);
                    // A nested result counts only if it has a point; otherwise the scan continues
                    // with the next object.
                    if (result.point != null) return result;
                }
                else if (geomObj is Solid solid)
                {
                    // Solids with no faces and no edges are skipped, because they have nothing to
                    // project onto.
                    if (solid.Faces.Size == 0 && solid.Edges.Size == 0)
                    {
                        continue;
                    }

                    Face closestFace = null;
                    XYZ projectionPoint = null;
                    double minDistance = double.MaxValue;

                    foreach (Face face in solid.Faces)
                    {
                        // Faces without a reference are skipped, because a spot elevation needs
                        // something to attach to.
                        if (face.Reference == null) continue;

                        // Projects the target point onto the face along the view direction; faces
                        // it does not hit return null and are skipped.
                        XYZ projection = face.ProjectPointOntoFaceByDirection(targetPoint, _activeView.ViewDirection, 1000);

                        if (projection == null)
                        {
                            continue;
                        }

                        // The nearest projection wins. With hits at 2.0 and 0.5 from the target,
                        // the 0.5 hit is kept; on a tie, the strict comparison keeps the earlier
                        // face.
                        double distance = projection.DistanceTo(targetPoint);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            closestFace = face;
                            projectionPoint = projection;
                        }
                    }

                    // The first solid with any projection ends the search, even if a later object
                    // lies nearer.
                    if (projectionPoint != null)
                        return (null, projectionPoint);
                }
                else if (geomObj is Point point && point.Reference != null)
                {
                    var point1 = point.Coord;
                    return (point.Reference, point1);
                }
            }
            // Nothing usable was found, so the caller falls back to its null handling.
            return (null, null);
        }
    }
}
