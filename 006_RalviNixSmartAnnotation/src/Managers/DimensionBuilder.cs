using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.RevitJsonModels;
using RalviNix.SmartAnnotation.Services;
using Newtonsoft.Json;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalviNix.SmartAnnotation.Managers
{
    internal class DimensionBuilder
    {
        private readonly Document _document;
        private readonly ElementReferencesService _referencesService;
        private readonly View _view;
        private readonly ILogger _logger; // Store the provided logger

        public DimensionBuilder(Document document, View view, ILogger logger)
        {
            _document = document;
            _view = view;
            _referencesService = new ElementReferencesService(_document, _view);
            _logger = logger; // Store logger
        }

        /// <summary>
        /// Creates a Revit dimension between two references using a specified style.
        /// </summary>
        /// <param name="firstReference">The starting reference.</param>
        /// <param name="secondReference">The ending reference.</param>
        /// <param name="dimensionStyleId">The ElementId (as long) of the DimensionType to use for styling.</param>
        /// <param name="direction">The direction of the dimension line.</param>
        /// <returns>The newly created Dimension element, or null if creation fails.</returns>
        internal Dimension CreateDimension(Models.ElementReference.IReference firstReference, Models.ElementReference.IReference secondReference, long dimensionStyleId, XYZ direction)
        {
            try
            {
                // Create unbound line based on reference points, defining plane and orientation
                Line dimensionLine = Line.CreateUnbound(firstReference.Origin, direction);
                // Line.CreateUnbound either returns a line or throws, and the catch below handles
                // the throw. Here, too, only the first reference's origin is used as the line's
                // origin.
                if (dimensionLine == null) return null; // Should not happen with valid points and direction

                // Get the actual DimensionType object if an ID is provided
                DimensionType dimensionType = GetDimensionType(dimensionStyleId);

                // Create the dimension array
                ReferenceArray referencePlanes = new ReferenceArray();
                referencePlanes.Append(firstReference.Reference);
                referencePlanes.Append(secondReference.Reference);

                // When there is no usable style id, the overload without a type is used, and Revit
                // applies its default dimension type.
                Dimension dimension = dimensionType != null
                    ? _document.Create.NewDimension(_view, dimensionLine, referencePlanes, dimensionType)
                    : _document.Create.NewDimension(_view, dimensionLine, referencePlanes); // Fallback to default if type is null (shouldn't happen ideally)

                if (dimension == null) return null; // Creation failed

                // Regeneration is done before re-fetching so the caller receives a dimension whose
                // geometry has been calculated.
                _document.Regenerate(); // Ensure dimension geometry is calculated
                return _document.GetElement(dimension.Id) as Dimension;
            }
            catch (Exception ex)
            {
                // Use the stored logger instance
                _logger.Warning(ex, $"Failed to create required dimension between '{firstReference.Element.Id}' and '{secondReference.Element.Id}'");
                return null;
            }
        }

        /// <summary>
        /// Retrieves the Revit DimensionType element based on its ID.
        /// </summary>
        /// <param name="dimensionDimensionStyleId">The long value of the ElementId.</param>
        /// <returns>The DimensionType element, or null if the ID is invalid or the element is not found or not a DimensionType.</returns>
        private DimensionType GetDimensionType(long dimensionDimensionStyleId)
        {
            // Check if the input ID is valid (positive)
            if (dimensionDimensionStyleId <= 0) return null;

            // Ids of zero or below were rejected above, so only positive values reach this
            // conversion.
            ElementId typeId = dimensionDimensionStyleId.CreateElementId();

            // Get the element and cast it to DimensionType
            return _document.GetElement(typeId) as DimensionType;
        }

        /// <summary>
        /// Creates a dimension from an existing request model, moves it onto the calculated dimension line
        /// and places its text at the locations provided in the request.
        /// </summary>
        /// <param name="dimension">The model containing dimension references, styles, and desired text locations.</param>
        /// <returns>The created Dimension element, or null if creation fails.</returns>
        public Dimension CreateDimension(DimensionCreationRequest dimension)
        {
            // 1. Determine the base line and references
            Line dimensionLine = CalculateDimensionLine(dimension);
            if (dimensionLine == null) return null; // Error calculating line direction/position

            ReferenceArray referencesPlanes = FindDimensionReferences(dimension);
            if (referencesPlanes == null || referencesPlanes.Size < 2) return null; // Need at least 2 references

            // 2. Get Dimension Style (if specified)
            DimensionType dimensionType = GetDimensionType(dimension.DimensionStyleId);

            // 3. Create the Revit Dimension
            Dimension createdDimension = dimensionType != null
                ? _document.Create.NewDimension(_view, dimensionLine, referencesPlanes, dimensionType)
                : _document.Create.NewDimension(_view, dimensionLine, referencesPlanes); // Fallback

            if (createdDimension == null) return null;

            // Regeneration must happen before Curve or Segments is read, so the created dimension
            // reports its final geometry.
            _document.Regenerate();

            // The element is fetched again by id after regeneration so the code reads the
            // refreshed element's geometry.
            createdDimension = _document.GetElement(createdDimension.Id) as Dimension;

            // After regeneration, Revit may place the dimension line somewhere other than the
            // requested line's origin. The offset between the two origins is applied as a move so
            // the dimension sits on the calculated line.
            var currentLine = createdDimension.Curve as Line;
            var origin =  currentLine.Origin;
            var moveBy = dimensionLine.Origin - origin;
            // A zero offset skips the move and avoids a transform that changes nothing.
            if (!moveBy.IsZeroLength())
            {
                ElementTransformUtils.MoveElement(_document, createdDimension.Id, moveBy);
            }

            // 5. Set Text Locations/Offsets Based on Dimension Shape
            if (createdDimension.NumberOfSegments <= 1) // Linear dimension (no explicit segments)
            {
                XYZModel textLocationModel = dimension.TextLocations.FirstOrDefault();
                if (textLocationModel != null)
                    createdDimension.TextPosition = textLocationModel.ToXYZ();
                createdDimension.SetLeader(dimension.Leader);
                createdDimension.Pinned = dimension.Pinned;
            }
            else // Multi-segment dimension
            {
                var linearCreatedDimension = createdDimension.Curve as Line;
                XYZ createdDimensionDirection = linearCreatedDimension.Direction;

                // Text locations are ordered by their projection onto the created dimension's
                // direction so they match segments sorted the same way; a null location sorts
                // first because it projects to double.MinValue.
                var sortedTextLocations = dimension.TextLocations.OrderBy(x =>  x?.ToXYZ()?.DotProduct(createdDimensionDirection) ?? double.MinValue).ToList();

                var segments = createdDimension.Segments.Cast<DimensionSegment>().ToList();
                var sortedSegments = segments.OrderBy(segment =>  segment.Origin.DotProduct(createdDimensionDirection)).ToList();

                // Pairing is by index, so the request must hold at least as many text locations as
                // the dimension has segments. A null entry leaves that segment's text where Revit
                // placed it.
                for (int i=0; i< sortedSegments.Count; i++) {
                    XYZModel textLocation = sortedTextLocations[i];
                    if (textLocation != null)
                    {
                        sortedSegments[i].TextPosition = textLocation.ToXYZ();
                    }
                }
                createdDimension.SetLeader(dimension.Leader);
                createdDimension.Pinned = dimension.Pinned;
            }

            return createdDimension;
        }

        /// <summary>
        /// Calculates the unbound Revit Line based on the positions of the first two references,
        /// defining the dimension's alignment axis.
        /// </summary>
        /// <param name="dimension">The dimension model containing references.</param>
        /// <returns>An unbound Line defining the dimension axis, or null if references are invalid or coincide.</returns>
        private Line CalculateDimensionLine(DimensionCreationRequest dimension)
        {
            // The count is checked before the line is built, so a request with fewer than two
            // references throws instead of returning null. CreateNewDimension records that as a
            // warning.
            if (dimension.References.Count < 2)
                throw new Exception("At least two references are required to calculate dimension line direction.");

            // Only the first two references set the axis. With origins (0,0,0) and (3,4,0) the
            // direction is (3,4,0), which normalizes to (0.6,0.8,0) and starts at (0,0,0).
            XYZ point1 = dimension.References[0].Origin.ToXYZ();
            XYZ point2 = dimension.References[1].Origin.ToXYZ();
            XYZ direction = point2 - point1; // This is the intended alignment axis

            // Two references at the same point give no direction, so no line can be built.
            if (direction.IsZeroLength()) return null; // Cannot create line with zero length direction

            // Create an unbound line using the first point as origin and normalized direction.
            // Revit uses this line mainly to define the alignment direction and plane.
            return Line.CreateUnbound(point1, direction.Normalize());
        }

        /// <summary>
        /// Finds the actual Revit References corresponding to the references defined in the model.
        /// </summary>
        /// <param name="dimension">The dimension model containing reference identifiers.</param>
        /// <returns>A ReferenceArray containing the found Revit Reference objects, or null if any reference cannot be resolved.</returns>
        private ReferenceArray FindDimensionReferences(DimensionCreationRequest dimension)
        {
            ReferenceArray referencesPlanes = new ReferenceArray();

            // The loop stops at the first reference that cannot be resolved, so one bad reference
            // drops the whole dimension instead of creating it with fewer references.
            foreach (ReferencesJsonModel referenceModel in dimension.References)
            {
                // Parse the string ID back into a LinkElementId used for lookup
                LinkElementId elementId = ParseElementIdString(referenceModel.ElementId);
                if (elementId == null) return null; // Invalid ID format

                // Use service to lookup the actual Reference object in the current document
                Models.ElementReference.IReference elementReference = _referencesService.LookupReferenceGUID(elementId, referenceModel.Reference);
                if (elementReference == null) return null; // Reference not found (e.g., element deleted, GUID changed)

                referencesPlanes.Append(elementReference.Reference);
            }

            return referencesPlanes;
        }

        /// <summary>
        /// Creates a dimension element based on a request model. Logs and adds a warning to the list if creation fails.
        /// </summary>
        /// <param name="dimensionModel">Model describing the dimension to create.</param>
        /// <param name="logger">The logger instance passed from the calling context.</param>
        /// <param name="warnings">List to add warnings to if creation fails.</param>
        internal void CreateNewDimension(DimensionCreationRequest dimensionModel, ILogger logger, IList<AnnotationWarning> warnings)
        {
            try
            {
                // Both a null result and an exception end in the catch, so every failure is logged
                // and turned into a warning and the caller's loop over requests can continue.
                Dimension createdDimension = CreateDimension(dimensionModel);
                if (createdDimension == null)
                    throw new Exception($"Failed to create dimension, possibly due to element could not be found in document. {JsonConvert.SerializeObject(dimensionModel)}");
            }
            catch (Exception ex)
            {
                logger.Warning(ex, $"Failed to create dimension");
                // Warnings are added to a list the caller owns, and the list must not be null,
                // otherwise the failure escapes this method.
                warnings.Add(new AnnotationWarning(ex));
            }
        }

        /// <summary>
        /// Parses a string representation of a Revit LinkElementId back into a LinkElementId object.
        /// Handles formats like "123" (host element) or "124:456" (two element ids), as ElementExtensions.ToUniqueId writes them.
        /// </summary>
        /// <param name="input">The input string.</param>
        /// <returns>A LinkElementId object, or null if the format is invalid.</returns>
        private static LinkElementId ParseElementIdString(string input)
        {
            if (string.IsNullOrWhiteSpace(input)) return null;

            // "124:456" splits into two ids for a LinkElementId, and "123" gives a single host id.
            // Any other shape, including extra colons, returns null.
            string[] parts = input.Split(':');

            // Check if both parts are valid integers
            if (parts.Length == 2 && int.TryParse(parts[0], out int firstId) && int.TryParse(parts[1], out int secondId))
            {
                // Create and return the LinkElementId
                return new LinkElementId(new ElementId((long)firstId), new ElementId((long)secondId));
            }
            else if (parts.Length == 1 && int.TryParse(parts[0], out int hostElementId))
            {
                return new LinkElementId(new ElementId((long)hostElementId));
            }
            else
            {
                return null; // Invalid format
            }
        }
    }
}
