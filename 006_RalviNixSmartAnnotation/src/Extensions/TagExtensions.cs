/*
 * Tag helpers for resolving the tagged element, whether local or in a link, for looking up
 * auto-rotate behaviour by category, and for reading and setting leader end and elbow points.
 * Every leader and tagged-id helper works on the first tagged reference or id only, so on a tag
 * with several references just that first one is read or changed.
 */
using System.Linq;
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Repositories;

namespace RalviNix.SmartAnnotation.Extensions;

public static class TagExtensions
{
  /// <summary>
  /// Prefers HostElementId, then LinkInstanceId, and otherwise returns InvalidElementId. A null or
  /// invalid id is skipped at each step.
  /// </summary>
  internal static ElementId GetLocalHostElementId(this ITagProxy tag)
  {
    var taggedLinkId = tag.TaggedElementId;

    if (taggedLinkId.HostElementId != null && taggedLinkId.HostElementId != ElementId.InvalidElementId)
      return taggedLinkId.HostElementId;

    if (taggedLinkId.LinkInstanceId is not null && taggedLinkId.LinkInstanceId != ElementId.InvalidElementId)
      return taggedLinkId.LinkInstanceId;

    return ElementId.InvalidElementId;
  }

  /// <summary>
  /// Resolves the element through GetLinkElement on the tag's own document. It returns default when
  /// nothing is found, and otherwise wraps the element together with the tagged id.
  /// </summary>
  internal static LinkElement GetTaggedElement(this ITagProxy tag)
  {
    var doc = tag.Element.Document;

    var element = doc.GetLinkElement(tag.TaggedElementId);

    if (element == null) return default;

    return new LinkElement(element, tag.TaggedElementId);
  }

  /// <summary>
  /// Converts the category to a BuiltInCategory and reads RespondToAutoRotate from the mechanical
  /// elements lookup. A null category, or one missing from the lookup, gives false.
  /// </summary>
  internal static bool RespondToAutoRotate(this Category hostCategory)
  {
    if (hostCategory is null) return false;

    if (ElementTypeRepository.MechanicalElementsLookup.TryGetValue(
      hostCategory.ToBuiltInCategory(), out var elementType))
    {
      return elementType.RespondToAutoRotate;
    }

    return false;
  }

  /// <summary>
  /// Calls get_BoundingBox up to maxTry times and returns the first non-null box. It returns null
  /// if every attempt fails or if maxTry is zero or less.
  /// </summary>
  public static BoundingBoxXYZ TryGetBoundingBox(this Element element, View view, int maxTry = 3)
  {
    for (int i = 0; i < maxTry; i++)
    {
      var boundingBox = element.get_BoundingBox(view);

      if (boundingBox is not null) return boundingBox;
    }

    return null;
  }

  public static bool HasElbow(this IndependentTag tag)
  {
    return tag.HasLeaderElbow(tag.GetTaggedReferences().FirstOrDefault());
  }

  public static XYZ LeaderEnd(this IndependentTag tag)
  {
    return tag.GetLeaderEnd(tag.GetTaggedReferences().FirstOrDefault());
  }

  /// <summary>
  /// Returns the first tagged LinkElementId, or null when the tag has none.
  /// </summary>
  public static LinkElementId TaggedElementId(this IndependentTag tag)
  {
    return tag.GetTaggedElementIds().FirstOrDefault();
  }

  public static void SetLeaderEnd(this IndependentTag tag, XYZ point)
  {
    var taggedRef = tag.GetTaggedReferences().FirstOrDefault();

    tag.SetLeaderEnd(taggedRef, point);
  }

  public static void SetLeaderElbow(this IndependentTag tag, XYZ point)
  {
    var taggedRef = tag.GetTaggedReferences().FirstOrDefault();

    tag.SetLeaderElbow(taggedRef, point);
  }

  public static ElementId TaggedLocalElementId(this IndependentTag tag)
  {
    return tag.GetTaggedLocalElementIds().FirstOrDefault();
  }

  public static XYZ LeaderElbow(this IndependentTag tag)
  {
    return tag.GetLeaderElbow(tag.GetTaggedReferences().FirstOrDefault());
  }
}
