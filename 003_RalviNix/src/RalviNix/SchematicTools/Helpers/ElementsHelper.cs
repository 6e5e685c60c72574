/*
 * Reads MEP data from Revit elements: the family behind an instance, its connectors and its part
 * type. GetPhysicalConnectors relies on GetConnectors, which chooses a ConnectorManager according
 * to the element's concrete kind. It then keeps only the connectors whose type passes
 * IsValidConnectorType.
 */
#region Namespaces
using Autodesk.Revit.DB;
using System.Collections.Generic;
#endregion

namespace RalviNix.SchematicTools.Helpers
{
    public static class ElementsHelper
    {
        public static Family GetElementFamily(Element e)
        {
            // Anything that is not a family instance, or has no symbol, gives null.
            return (e as FamilyInstance)?.Symbol?.Family;
        }

        public static List<Connector> GetPhysicalConnectors(Autodesk.Revit.DB.Element element)
        {
            ConnectorSet connectors2 = GetConnectors(element);

            // Elements with no connector source get an empty list rather than null, so callers can
            // iterate directly.
            if (connectors2 == null)
            {
                return new List<Connector>();
            }

            List<Connector> physicalConnectors = new List<Connector>();
            foreach (Connector connector in connectors2)
            {
                if (IsValidConnectorType(connector.ConnectorType))
                {
                    physicalConnectors.Add(connector);
                }
            }

            return physicalConnectors;
        }

        public static bool IsValidConnectorType(Autodesk.Revit.DB.ConnectorType type)
        {
            // Accepts End, Curve and one further type given only by its numeric value 19, and
            // drops all others.
            return type == (Autodesk.Revit.DB.ConnectorType)19 || type == Autodesk.Revit.DB.ConnectorType.End || type == Autodesk.Revit.DB.ConnectorType.Curve;
        }

        public static ConnectorSet GetConnectors(Element element)
        {
            if (element == null)
            {
                return null;
            }

            // Family instances are tried first, and only when they carry an MEP model. An instance
            // without one falls through the remaining kind checks to null.
            if (element is FamilyInstance instance && instance.MEPModel != null)
            {
                return instance.MEPModel.ConnectorManager?.Connectors;
            }

            if (element is MEPSystem mep)
            {
                return mep.ConnectorManager?.Connectors;
            }

            if (element is MEPCurve curve)
            {
                return curve.ConnectorManager?.Connectors;
            }

            if (element is FabricationPart part)
            {
                return part.ConnectorManager?.Connectors;
            }

            return null;
        }

        public static PartType GetPartType(Element element)
        {
            var e = GetElementFamily(element);
            // A null family leaves partType null, which maps to Undefined. Otherwise the stored
            // integer is cast to PartType without any range check.
            var partType = e?.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE).AsInteger();
            if (partType == null)
            {
                return PartType.Undefined;
            }
            return (PartType)partType.Value;
        }
    }
}
