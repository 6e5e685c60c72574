using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Managers;

/// <summary>
/// Line of graph
/// </summary>
/// <typeparam name="TNode">Graph node type</typeparam>
/// <param name="Index">Line index</param>
/// <param name="Nodes">List of nodes that this line contains</param>
/// <param name="Head">Current node of this line</param>
public record GraphRun<TNode>(int Index, IList<TNode> Nodes, TNode Head);
