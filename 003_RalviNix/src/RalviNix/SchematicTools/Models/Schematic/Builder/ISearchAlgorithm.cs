/*
 * Search contract: starting from one element and a set of root system names, it walks the model
 * and returns the schematic adjacency graph it built.
 */
using System;
using System.Collections.Generic;
using RalviNix.SchematicTools.Models.Schematic.Graph;
using QuikGraph;

namespace RalviNix.SchematicTools.Models.Schematic.Builder
{
    public interface ISearchAlgorithm<TVertex> where TVertex : IEquatable<TVertex>
    {
        AdjacencyGraph<ISchematicNode, ISchematicEdge> Execute(TVertex element, IEnumerable<string> rootSystems);
    }
}
