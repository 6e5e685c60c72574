/*
 * Picks a tag point on a flex duct near one of its ends. Its connected connectors are ranked by
 * DistanceToAirTerminal, a bounded depth-first walk through connected elements, and the
 * nearest-to-terminal one is kept. The pointId then selects either that connector or the other
 * connected one. Whichever of two points, offset inward from the curve's ends, lies closer to that
 * connector is returned. Null comes back when the element is not a flex duct, has no curve,
 * reaches no terminal within the walk, or has no matching connector.
 */
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using Autodesk.Revit.DB;

namespace RalviNix.SmartAnnotation.Managers.PreferredLocationCalculators;

internal class FlexDuctPreferredLocationCalculator
{
    private readonly Document _document;

    /// <summary>
    /// This fraction of the curve length is used from each end when the requested offset does not
    /// fit within the curve.
    /// </summary>
    internal const double DefaultOffsetRatio = 0.1;

    public FlexDuctPreferredLocationCalculator(Autodesk.Revit.DB.Document document)
    {
        _document = document;
    }

    public XYZ CalculatePreferredLocation(Element flex, double offset, TagHelperPointId pointId)
    {
        if (flex == null || flex.Category.ToBuiltInCategory() != BuiltInCategory.OST_FlexDuctCurves)
            return null;

        var curve = (flex.Location as LocationCurve)?.Curve;
        if (curve == null)
            return null;

        // Only connected connectors count, and a distance of -1 (no terminal found) is filtered
        // out before the smallest distance is taken.
        var connectors = flex.GetPhysicalConnectors().Where(c => c.IsConnected).ToList();
        var airTerminalConnector = connectors.Select(c => new
        {
            Connector = c,
            Distance = DistanceToAirTerminal(c)
        })
        .Where(d => d.Distance >= 0)
        .OrderBy(d => d.Distance)
        .FirstOrDefault()?.Connector;

        if (airTerminalConnector == null)
            return null;

        Connector targetConnector = null;
        // Any other pointId leaves the target null, so the method returns null.
        if (pointId == TagHelperPointId.CUSTOM_FLEX_TERMINAL)
            targetConnector = airTerminalConnector;
        else if (pointId == TagHelperPointId.CUSTOM_FLEX_SPIGOT)
            targetConnector = connectors.FirstOrDefault(c => c != airTerminalConnector);

        if (targetConnector == null)
            return null;

        // An offset at or beyond the curve length falls back to a tenth of the length from each
        // end. For example, length 10 with offset 12 gives points at 1 and 9. Evaluate is called
        // normalized, so offsets in curve length units are passed as a fraction of the length.
        var adjustedOffsetStart = offset < curve.Length ? offset : curve.Length * DefaultOffsetRatio;
        var adjustedOffsetEnd = offset < curve.Length ? curve.Length - offset : curve.Length * (1 - DefaultOffsetRatio);

        var points = new List<XYZ>
        {
            curve.Evaluate(adjustedOffsetStart / curve.Length, true),
            curve.Evaluate(adjustedOffsetEnd / curve.Length, true)
        };

        // With length 10, offset 2 and the target connector at the curve's far end, the points at
        // 2 and 8 are compared and 8 is returned.
        return points
            .OrderBy(p => p.DistanceTo(targetConnector.Origin))
            .First();
    }

    /// <summary>
    /// Returns the loop index at which a duct terminal is popped, or -1. The index counts every
    /// pop, including already-visited ones, so it orders results rather than giving an exact hop
    /// count.
    /// </summary>
    private int DistanceToAirTerminal(Connector connector)
    {
        var connectorStack = new Stack<Element>();
        var visited = new HashSet<ElementId>();

        foreach (Connector reference in connector.AllRefs)
        {
            if (!Elements.IsValidConnectorType(reference.ConnectorType)) continue;
            if (!reference.IsConnected) continue;
            // References back to the flex duct itself are skipped so the walk starts at
            // neighbouring elements.
            if (reference.Owner.Id.Equals(connector.Owner.Id)) continue;
            connectorStack.Push(reference.Owner);
        }

        visited.Add(connector.Owner.Id);
        // No more than five pops are made, so terminals further away return -1.
        var maxIterations = 5;

        for (int i = 0; i < maxIterations && connectorStack.Count > 0; i++)
        {
            var element = connectorStack.Pop();
            if (visited.Contains(element.Id)) continue;

            visited.Add(element.Id);

            if (element.Category.ToBuiltInCategory() == BuiltInCategory.OST_DuctTerminal)
                return i;

            var connectors = element.GetPhysicalConnectors().Where(c => c.IsConnected).ToList();
            foreach (var otherConnector in connectors)
            {
                foreach (Connector reference in otherConnector.AllRefs)
                {
                    if (!Elements.IsValidConnectorType(reference.ConnectorType)) continue;
                    if (!reference.IsConnected) continue;
                    if (visited.Contains(reference.Owner.Id)) continue;
                    connectorStack.Push(reference.Owner);
                }
            }
        }
        return -1;
    }
}
