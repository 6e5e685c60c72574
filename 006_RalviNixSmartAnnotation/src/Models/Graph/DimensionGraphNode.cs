using System;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models.ElementReference;

namespace RalviNix.SmartAnnotation.Models.Graph;

/// <summary>
/// Represents a node in the dimension graph used for element dimensioning and constraint generation.
/// </summary>
internal class DimensionGraphNode : IEquatable<DimensionGraphNode>
{
    #region Properties

    /// <summary>
    /// Gets an instance of <see cref="IReference"/> representing a design element that is a minimal reference.
    /// </summary>
    public IReference Reference { get; }
    
    /// <summary>
    /// Gets the unique identifier (hash code) of the <see cref="IReference"/> instance.
    /// </summary>
    public int Id { get; }
    
    /// <summary>
    /// Gets the link element identifier associated with the element.
    /// </summary>
    public LinkElementId LinkElementId { get; }
    
    /// <summary>
    /// Gets the type of the node, indicating its role in the dimension graph.
    /// </summary>
    public DimensionGraphNodeNodeType Type { get; }
    
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DimensionGraphNode"/> class.
    /// </summary>
    /// <param name="reference">The reference to the element represented by the node.</param>
    /// <param name="type">The type of the node in the dimension graph.</param>
    public DimensionGraphNode(IReference? reference, DimensionGraphNodeNodeType type)
    {
        // A null reference gives an invalid link id, so all such nodes share one hash and compare
        // equal.
        Reference = reference;
        LinkElementId = reference?.Reference.ToLinkElementId() ?? new LinkElementId(ElementId.InvalidElementId);
        Type = type;
        // Equality rests only on this hash, so two nodes for the same element with different Type
        // count as the same vertex.
        Id = new LinkElementIdComparer().GetHashCode(LinkElementId);
    }

    #endregion
    
    #region Methods

    /// <summary>
    /// Serves as the default hash function for this type.
    /// </summary>
    /// <returns>A hash code for the current object.</returns>
    public override int GetHashCode()
    {
        return Id;
    }
    
    /// <summary>
    /// Determines whether the specified object is equal to another object.
    /// </summary>
    /// <param name="other">The object to compare with the current object.</param>
    /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
    public bool Equals(DimensionGraphNode? other)
    {
        // Subclasses never equal base nodes, even with the same id.
        if (ReferenceEquals(this, other)) return true;
        if (other == null) return false;
        if (GetType() != other.GetType()) return false;
        // Two different elements with colliding hashes would be treated as one node.
        return Id == other.Id;
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
    public override bool Equals(object obj)
    {
        return Equals(obj as DimensionGraphNode);
    }
    
    #endregion
}
