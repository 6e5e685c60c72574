namespace App.Spreadsheets
{
    using Autodesk.Revit.DB;
    using RalviNix.SchematicTools.Models.Schematic.Graph;
    using RalviNix.SchematicTools.Models.Schematic.Repository;
    using System;

    /// <summary>
    /// Helper class for calculating effective diameter of ISchematicNode's input. Especially helpful with Rect or Oval shaped connectors
    /// </summary>
    internal class NodeDiameterCalculator
    {
        /// <summary>
        /// Repository used for accessing Revit Elements using ElementId
        /// </summary>
        private readonly IElementRepository elementRepository;

        /// <param name="elementRepository">
        /// Repository used for accessing Revit Elements.
        /// </param>
        public NodeDiameterCalculator(IElementRepository elementRepository)
        {
            this.elementRepository = elementRepository;
        }

        /// <summary>
        /// Calculate the equivalent hydraulic diameter for schematic node's input connector.
        /// A value stored in the element's parameter takes precedence over the connector's dimensions.
        /// </summary>
        /// <param name="node"></param>
        /// <returns>
        /// Returns the dimension of ISchematicNode's input, or null when it has no InputConnector
        /// </returns>
        public double? GetNodeSize(ISchematicNode node)
        {
            // A value stored in the element's parameter wins outright; thickness and connector
            // shape are not consulted when it is present.
            double? parameterValue = this.GetParameterValue(node);
            if (parameterValue.HasValue)
            {
                return parameterValue;
            }

            // A node without an input connector (the picked root) has no diameter, as it has no area.
            if (node.InputConnector == null)
            {
                return null;
            }

            Element element = elementRepository.GetElement(node.Id);
            double thickness = this.GetThickness(element);
            IConnector connector = node.InputConnector;
            // Each shape subtracts the wall thickness before computing, so the result describes
            // the inner bore.
            switch (connector.Shape)
            {
                case ConnectorProfileType.Round:
                    return this.GetRoundDiameter(connector.Radius, thickness);
                case ConnectorProfileType.Rectangular:
                    return this.GetRectangularDiameter(connector.Width, connector.Height, thickness);
                case ConnectorProfileType.Oval:
                    return this.GetOvalDiameter(connector.Width, connector.Height, thickness);
                // Shapes other than round, rectangular and oval yield null rather than throwing.
                default:
                    return null;
            }

        }

        /// <summary>
        /// Null when the element lacks the parameter, which lets GetNodeSize fall through to the
        /// connector dimensions.
        /// </summary>
        private double? GetParameterValue(ISchematicNode node)
        {
            return elementRepository.GetElement(node.Id).get_Parameter((BuiltInParameter)(-1114129))?.AsDouble();
        }

        /// <summary>
        /// Thickness read from the schematic element, removed from both sides of the connector.
        /// Zero when the element has no such parameter.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private double GetThickness(Element element)
        {
            return element.get_Parameter((BuiltInParameter)(-1150433))?.AsDouble() ?? 0.0d;
        }

        /// <summary>
        /// Calculate the effective diameter of an oval duct.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="thickness"></param>
        /// <returns></returns>
        private double GetOvalDiameter(double width, double height, double thickness)
        {
            // Thickness is removed from both sides, so each dimension shrinks by twice the
            // thickness.
            width -= thickness * 2.0d;
            height -= thickness * 2.0d;
            double major = Math.Max(width, height);
            double minor = Math.Min(width, height);
            // Area of a flat oval: two half circles of diameter minor plus the straight middle.
            // Example: major 10, minor 4 gives 12.566 + 24 = 36.566.
            double area = Math.PI *Math.Pow(minor, 2.0d) / 4.0d + minor * (major - minor);
            // Perimeter for the same shape; with major 10, minor 4 it is 12.566 + 12 = 24.566, so
            // the result is 4 * 36.566 / 24.566, about 5.95.
            double perimeter = Math.PI * minor +2.0d * (major - minor);
            return 4.0d* area / perimeter;

        }

        /// <summary>
        /// Calculate the effective diameter of a rectangular duct.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="thickness"></param>
        /// <returns></returns>
        private double GetRectangularDiameter(double width, double height, double thickness)
        {
            double innerWidth = width - thickness * 2.0d;
            double innerHeight = height - thickness * 2.0d;
            // Hydraulic diameter 4A/P. Example: inner 4 by 6 gives 4 * 24 / 20 = 4.8. Equal inner
            // sums of zero divide by zero.
            return 4.0d* innerWidth * innerHeight / (2.0d* (innerWidth + innerHeight));
        }

        /// <summary>
        /// Calculate the effective diameter of a round pipe.
        /// </summary>
        /// <param name="radius"></param>
        /// <param name="thickness"></param>
        /// <returns></returns>
        private double GetRoundDiameter(double radius, double thickness)
        {
            // Radius minus one thickness, then doubled; radius 5 and thickness 0.5 gives 9.
            return (radius - thickness) * 2.0d;
        }
    }
}
