/*
 * Computes the open cross-section area of a schematic node's input connector. The connector's
 * dimensions are reduced by a wall thickness read from the node's Revit element. GetNodeArea
 * fetches the element through the repository, reads the thickness, then dispatches on the profile
 * shape to one area formula. A node with no input connector, or with an invalid profile, yields
 * null.
 */
namespace App.Spreadsheets
{
    using Autodesk.Revit.DB;
    using RalviNix.SchematicTools.Models.Schematic.Graph;
    using RalviNix.SchematicTools.Models.Schematic.Repository;
    using System;

    /// <summary>
    /// Calculates the cross-section area of a schematic node's input connector.
    /// </summary>
    internal class NodeAreaCalculator
    {
        private readonly IElementRepository elementRepository;

        /// <param name="repository"></param>
        public NodeAreaCalculator(IElementRepository repository)
        {
            elementRepository = repository;
        }

        /// <param name="schematicNode"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public double? GetNodeArea(ISchematicNode schematicNode)
        {
            // This check runs before the repository lookup, so nodes with no input connector never
            // reach GetElement.
            if (schematicNode.InputConnector == null)
            {
                return null;
            }

            Element element = elementRepository.GetElement(schematicNode.Id);
            double thickness = this.GetThickness(element);
            IConnector connector = schematicNode.InputConnector;

            switch (connector.Shape)
            {
                case ConnectorProfileType.Invalid:
                    {
                        return null;
                    }
                case ConnectorProfileType.Round:
                    {
                        // For example, radius 0.5 with thickness 0.05 gives π·0.45² ≈ 0.636.
                        return this.GetRoundArea(connector.Radius, thickness);
                    }
                case ConnectorProfileType.Rectangular:
                    {
                        return this.GetRectangularArea(connector.Width, connector.Height, thickness);
                    }
                case ConnectorProfileType.Oval:
                    {
                        return this.GetOvalArea(connector.Width, connector.Height, thickness);
                    }
                default:
                    // Any profile value other than the four listed cases throws.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <param name="element"></param>
        /// <returns></returns>
        private double GetThickness(Element element)
        {
            // When the element lacks this parameter the thickness is 0, so the full connector size
            // is used.
            return element.get_Parameter((BuiltInParameter)(-1150433))?.AsDouble() ?? 0.0d;
        }

        /// <param name="h"></param>
        /// <param name="w"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        private double GetOvalArea(double h, double w, double t)
        {
            // Ellipse area π·a·b/4 on the inner axes: 1.0 by 0.5 with thickness 0.05 gives
            // π·0.9·0.4/4 ≈ 0.283. Width arrives as h and Height as w, and the product is the same
            // either way.
            return Math.PI * (h - t * 2.0d) * (w - t * 2.0d) / 4.0d;
        }

        /// <param name="h"></param>
        /// <param name="w"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        private double GetRectangularArea(double h, double w, double t)
        {
            // Thickness is removed from both sides of each dimension: 0.4 by 0.3 with 0.01 gives
            // 0.38·0.28 = 0.1064.
            return (h - t * 2.0d) * (w - t * 2.0d);
        }

        /// <param name="radius"></param>
        /// <param name="t"></param>
        /// <returns></returns>
        private double GetRoundArea(double radius, double t)
        {
            // Subtracting the thickness once from the radius equals removing it from both sides of
            // the diameter.
            radius -= t;
            return Math.PI * Math.Pow(radius, 2);
        }
    }
}
