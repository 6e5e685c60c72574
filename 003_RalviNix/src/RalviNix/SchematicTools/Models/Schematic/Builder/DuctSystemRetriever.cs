/*
 * Duct counterpart of the pipe retriever: passes a duct element's adjacent connectors to the BFS
 * builder and picks one starting duct system, favouring supply air.
 */
using RalviNix.SchematicTools.Extensions;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB;

namespace RalviNix.SchematicTools.Models.Schematic.Builder
{
    public class DuctSystemRetriever : IAdjacencyRetriever<SchematicElementNode>
    {
        public IEnumerable<Connector> GetAdjacencyList(SchematicElementNode vertex, params object[] args)
        {
            // args must hold at least one element; a missing or non-string system name ends in an
            // ArgumentException or an index error.
            var systemName = args[0] as String;

            if (vertex is null || systemName is null)
            {
                throw new ArgumentException(Resources.DataNotProvidedError);
            }

            return vertex.Element.GetAdjacentList();
        }

        public IEnumerable<string> GetSystemNames(Element element)
        {
            var distinctSystems = element.GetDuctSystems().OrderByDescending(d => d == DuctSystemType.SupplyAir).Take(1).Select(d => d.ToString()).ToList();
            // With no duct systems the undefined type is used, so the result is never empty, as
            // Execute requires.
            if (!distinctSystems.Any())
            {
                distinctSystems.Add(DuctSystemType.UndefinedSystemType.ToString());
            }

            return new List<string>(distinctSystems.Distinct());
        }
    }
}
