/*
 * Extension helpers that read MEP connector data from Revit elements and resolve insulation to its
 * host. GetConnectorSet picks the connector collection by element kind and falls back to an empty
 * set, so the system, adjacency and connector queries yield nothing for elements without
 * connectors. Adjacency takes each connected connector that passes
 * ElementsHelper.IsValidConnectorType and yields the connectors referencing it. Insulation helpers
 * map a PipeInsulation to its host id; other elements map to their own id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalviNix.SchematicTools.Helpers;
using RalviNix.SchematicTools.Models;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace RalviNix.SchematicTools.Extensions;

public static class ElementExtensions
{
	public static ConnectorSize GetConnectorSize(this IConnector connector)
	{
		// Only the dimensions matching the profile are filled; the rest keep their default values,
		// so a round connector leaves Width and Height unset.
		ConnectorSize result = default(ConnectorSize);
		result.Type = connector.Shape;
		if (connector.Shape == ConnectorProfileType.Oval || connector.Shape == ConnectorProfileType.Rectangular)
		{
			result.Width = connector.Width;
			result.Height = connector.Height;
		}
		else if (connector.Shape == ConnectorProfileType.Round)
		{
			result.Radius = connector.Radius;
		}
		return result;
	}

	public static IEnumerable<PipeSystemType> GetPipingSystems(this Element element)
	{
		foreach (Connector connector in element.GetConnectorSet())
		{
			if (connector.Domain == Domain.DomainPiping && connector.IsConnected)
			{
				// One value is yielded per connected piping connector, so the same system type can
				// appear more than once.
				yield return connector.PipeSystemType;
			}
		}
	}

	public static IEnumerable<DuctSystemType> GetDuctSystems(this Element element)
	{
		foreach (Connector connector in element.GetConnectorSet())
		{
			if (connector.Domain == Domain.DomainHvac && connector.IsConnected)
			{
				yield return connector.DuctSystemType;
			}
		}
	}

	public static IEnumerable<Connector> GetAdjacentList(this Element element)
	{
		foreach (Connector connector in element.GetConnectorSet())
		{
			if (!ElementsHelper.IsValidConnectorType(connector.ConnectorType) || !connector.IsConnected)
			{
				continue;
			}
			foreach (Connector item in GetElementAtConnector(connector))
			{
				yield return item;
			}
		}
	}

	public static string FamilyName(this Element element)
	{
		if (element is FabricationPart fabricationPart)
		{
			return fabricationPart.get_Parameter(BuiltInParameter.SYMBOL_NAME_PARAM)?.AsValueString()?.Trim() ?? string.Empty;
		}
		// Elements that are neither fabrication parts nor family instances with a symbol give
		// null, unlike the empty string above.
		return (element as FamilyInstance)?.Symbol?.FamilyName;
	}

	public static IEnumerable<Connector> GetConnectors(this Element element)
	{
		foreach (Connector connector in element.GetConnectorSet())
		{
			if (ElementsHelper.IsValidConnectorType(connector.ConnectorType))
			{
				yield return connector;
			}
		}
	}

	public static ConnectorSet GetConnectorSet(this Element element)
	{
		switch (element)
		{
		case FamilyInstance { MEPModel: not null } familyInstance:
			// Family instances without an MEP model fall through to the default case; a missing
			// connector manager also gives an empty set.
			return familyInstance.MEPModel.ConnectorManager?.Connectors ?? new ConnectorSet();
		case MEPCurve mEPCurve:
			return mEPCurve.ConnectorManager.Connectors;
		case FabricationPart fabricationPart:
			return fabricationPart.ConnectorManager.Connectors;
		default:
			return new ConnectorSet();
		}
	}

	public static IEnumerable<Connector> GetElementAtConnector(Connector connector)
	{
		if (!connector.IsConnected)
		{
			yield break;
		}
		// Only End, Physical and Curve connectors among AllRefs are yielded.
		foreach (Connector item in from con in connector.AllRefs.OfType<Connector>()
			where con.ConnectorType == ConnectorType.End || con.ConnectorType == ConnectorType.Physical || con.ConnectorType == ConnectorType.Curve
			select con)
		{
			yield return item;
		}
	}

	public static XYZ GetLocationPoint(this Element element)
	{
		if (element.Location is LocationPoint locationPoint)
		{
			return locationPoint.Point;
		}
		if (element.Location is LocationCurve locationCurve)
		{
			// Curve-based elements report the point at normalized parameter 0.5, the middle of the
			// curve.
			return locationCurve.Curve.Evaluate(0.5, normalized: true);
		}
		if (element is FabricationPart fabricationPart)
		{
			return fabricationPart.Origin;
		}
		// Elements with no usable location give the origin rather than null.
		return XYZ.Zero;
	}

	public static bool IsInsulationElement(this Element element)
	{
		return element is PipeInsulation;
	}

	public static ElementId GetInsulatedElementId(this Element element)
	{
		if (!element.IsInsulationElement())
		{
			return element.Id;
		}
		return (element as PipeInsulation)?.HostElementId;
	}

	public static Element GetInsulatedElement(this Element element, Document document)
	{
		return document.GetElement(element.GetInsulatedElementId());
	}

	public static ICollection<ElementId> SelectElementInsulation(this IList<ISchematicNode> selectedElements)
	{
		// Nodes are split by whether they carry insulation: insulated nodes contribute their
		// insulation ids instead of their own id. For example, node A with insulation 7 and 8 plus
		// uninsulated node B give 7, 8 and B's id.
		ILookup<bool, ISchematicNode> lookup = selectedElements.ToLookup((ISchematicNode d) => d.InsulationElements != null && d.InsulationElements.Any());
		return lookup[true].SelectMany((ISchematicNode d) => d.InsulationElements).Concat(lookup[false].Select((ISchematicNode d) => d.Id))
			.Select((int id) => new ElementId(id))
			.ToList();
	}
}
