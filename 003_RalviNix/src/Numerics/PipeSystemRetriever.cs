/*
 * Supplies the BFS graph builder with a pipe element's adjacent connectors and with the one pipe
 * system name its walk should start under, falling back to the undefined system when the element
 * reports none.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using RalviNix.SchematicTools.Extensions;
using RalviNix.SchematicTools.Models.Schematic.Builder;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using RalviNix.SchematicTools.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Numerics
{
    internal class PipeSystemRetriever : IAdjacencyRetriever<SchematicElementNode>
    {
        public IEnumerable<Connector> GetAdjacencyList(SchematicElementNode vertex, params object[] args)
        {
            // The first argument must be the system name; an empty args array fails on indexing,
            // and a non-string value becomes null here.
            var systemName = args[0] as string;

            if (vertex is null || systemName is null)
            {
                throw new ArgumentException(Resources.DataNotProvidedError);
            }

            if (!Enum.TryParse(systemName, true, out PipeSystemType systemType))
            {
                throw new ArgumentException(
                    $"{Resources.NonConvertableParameterError}{typeof(PipeSystemType)}");
            }

            return vertex.Element.GetAdjacentList();
        }

        public IEnumerable<string> GetSystemNames(Element element)
        {
            // Sorting descending on the equality test moves any system equal to the cast value 8
            // to the front, and Take(1) keeps a single name.
            var distinctSystems = element.GetPipingSystems().OrderByDescending(p => p == (PipeSystemType)8)
                .Take(1).Select(p => p.ToString()).ToList();
            if (!distinctSystems.Any())
            {
                distinctSystems.Add(PipeSystemType.UndefinedSystemType.ToString());
            }

            return distinctSystems.Select(s => s);
        }
    }
}
