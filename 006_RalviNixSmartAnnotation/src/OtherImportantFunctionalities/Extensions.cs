/*
 * Extension methods for point geometry, element id lists, number comparison and attribute reads
 * from XML. The XML readers build on one another: LookUpNode finds the first direct child by name,
 * GetValueFromChildNode reads one attribute of that child, and the typed readers parse that
 * string, so a missing node, a missing attribute or an unparsable value each yields the type's
 * default.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace RalviNix.SmartAnnotation.OtherImportantFunctionalities
{
    public static class Extensions
    {
        /// <summary>
        /// With an axis choice, this returns the absolute difference along that axis alone; for
        /// (0,0,0) and (3,4,12), ALL gives 13 and X gives 3.
        /// </summary>
        public static double PointDistance(this XYZ p1, XYZ p2, XYZCHOICE xyzc = XYZCHOICE.ALL)
        {
            var x = System.Math.Pow(p1.X - p2.X, 2);
            var y = System.Math.Pow(p1.Y - p2.Y, 2);
            var z = System.Math.Pow(p1.Z - p2.Z, 2);

            switch (xyzc)
            {
                case XYZCHOICE.X:
                    return System.Math.Sqrt(x);
                case XYZCHOICE.Y:
                    return System.Math.Sqrt(y);
                case XYZCHOICE.Z:
                    return System.Math.Sqrt(z);
                case XYZCHOICE.ALL:
                    return System.Math.Sqrt(x + y + z);
                default:
                    return System.Math.Sqrt(x + y + z);
            }
        }

        /// <summary>
        /// Projects the point onto the Z=0 plane, keeping X and Y.
        /// </summary>
        public static XYZ Flatten(this XYZ targetXYZ)
        {
            return new XYZ(targetXYZ.X, targetXYZ.Y, 0.0);
        }
        /// <summary>
        /// Gives the unit direction of the vector's horizontal part; (3,4,7) becomes (0.6,0.8,0).
        /// </summary>
        public static XYZ FlattenVec(this XYZ targetXYZ)
        {
            return new XYZ(targetXYZ.X, targetXYZ.Y, 0.0).Normalize();
        }

        public enum XYZCHOICE
        {
            X,
            Y,
            Z,
            ALL
        }
        /// <summary>
        /// Null entries are skipped, so the result can be shorter than the input; order is kept.
        /// </summary>
        public static IList<ElementId> ConvertToElementIds(this IList<Element> targetElementList)
        {
            IList<ElementId> elementIdList = new List<ElementId>();
            foreach (var element in targetElementList)
            {
                if (element == null) continue;
                elementIdList.Add(element.Id);
            }
            return elementIdList;
        }
        public static IList<ElementId> ConvertToElementIds(this IList<Duct> targetElementList)
        {
            IList<ElementId> elementIdList = new List<ElementId>();
            foreach (var element in targetElementList)
            {
                if (element == null) continue;
                elementIdList.Add(element.Id);
            }
            return elementIdList;
        }
        /// <summary>
        /// The tolerance is inclusive: 2.0 and 2.0005 count as equal, while 2.0 and 2.002 do not.
        /// </summary>
        public static bool IsAlmostEqual(this double firstNumber, double secondNumber, double tolerance = 0.001)
        {
            var difference = System.Math.Abs(firstNumber - secondNumber);
            if (difference <= tolerance) return true;
            return false;
        }
        public static XmlNode LookUpNode(this XmlNode targetNode, string targetName)
        {
            // Only direct children are searched, not deeper descendants, and the first match in
            // document order wins.
            if (!targetNode.HasChildNodes) return null;
            foreach (var childNode in targetNode.ChildNodes)
            {
                if (((XmlNode)childNode).Name == targetName) return (XmlNode)childNode;
            }
            return null;
        }
        /// <summary>
        /// Returns an empty string when the child node or the attribute is absent, so callers
        /// cannot tell a missing attribute from an empty one.
        /// </summary>
        public static string GetValueFromChildNode(this XmlNode targetNode, string targetChildNodeName, string targetAttributeName)
        {
            var childNode = targetNode.LookUpNode(targetChildNodeName);
            if (childNode == null) return string.Empty;
            var attributes = childNode.Attributes; 
            var attribute = attributes.GetNamedItem(targetAttributeName);
            if (attribute == null) return string.Empty;
            return attribute.Value;
        }
        public static int GetValueFromChildNodeAsInt(this XmlNode targetNode, string targetChildNodeName, string targetAttributeName)
        {
            var value = 0;
            var strValue = targetNode.GetValueFromChildNode(targetChildNodeName, targetAttributeName);
            // When parsing fails, the value is 0, so "12" gives 12 while "1.5", "" and a missing
            // attribute all give 0.
            var success = Int32.TryParse(strValue, out value);
            return value;
        }
        public static double GetValueFromChildNodeAsDouble(this XmlNode targetNode, string targetChildNodeName, string targetAttributeName)
        {
            var value = 0.0;
            var strValue = targetNode.GetValueFromChildNode(targetChildNodeName, targetAttributeName);
            // Parses with the invariant culture's number format. When parsing fails, the result is
            // 0.0.
            var success = Double.TryParse(strValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
            // AllowThousands lets "1,234.5" parse to 1234.5.
            return value;
        }
        public static bool GetValueFromChildNodeAsBool(this XmlNode targetNode, string targetChildNodeName, string targetAttributeName)
        {
            var strValue = targetNode.GetValueFromChildNode(targetChildNodeName, targetAttributeName);
            // The match ignores case, so "TRUE" and "True" give true, while "1", "yes" and a
            // missing attribute give false.
            if (strValue == "true" || strValue.ToLower() == "true") return true;
            return false;
        }
        public static IList<XmlNode> GetNodeListByName(this XmlNode targetNode, string targetName)
        {
            IList<XmlNode> nodes = new List<XmlNode>();
            // Returns every direct child with the name, in document order, or an empty list rather
            // than null.
            if (!targetNode.HasChildNodes) return nodes;
            foreach(var childNode in targetNode.ChildNodes)
            {
                if ((((XmlNode)childNode).Name) == targetName) nodes.Add(((XmlNode)childNode));
            }
            return nodes;
        }
    }
}
