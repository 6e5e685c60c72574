/*
 * Converts Revit points and padding to the service's JSON models and back, field by field, without
 * changing units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.RevitJsonModels;

namespace RalviNix.SmartAnnotation.Helpers
{
    /// <summary>
    /// Converts host geometry to the JSON models of the annotation service and back.
    /// </summary>
    public static class ModelConverters
    {
        public static XYZModel ToModel(this XYZ point)
        {
            return new XYZModel(point.X, point.Y, point.Z);
        }

        public static List<XYZModel> ToModel(this IEnumerable<XYZ> points)
        {
            return points.Select(ToModel).ToList();
        }

        public static BoundingBoxPaddingModel ToModel(this Padding padding)
        {
            return new BoundingBoxPaddingModel(padding.Top, padding.Right, padding.Bottom, padding.Left);
        }

        /// <summary>
        /// Despite its name, this method converts JSON points back to Revit XYZ, and it is not an
        /// extension method.
        /// </summary>
        public static List<XYZ> ToModel(List<XYZModel> points)
        {
            return points.Select(ToXYZ).ToList();
        }

        public static XYZ ToXYZ(this XYZModel point)
        {
            return new XYZ(point.X, point.Y, point.Z);
        }

        public static XYZ Round(this XYZ point, int digits)
        {
            // Math.Round rounds midpoints to even: with 2 digits, (1.23456, 0.125, 2) becomes
            // (1.23, 0.12, 2).
            return new XYZ(Math.Round(point.X, digits), Math.Round(point.Y, digits), Math.Round(point.Z, digits));
        }
    }
}
