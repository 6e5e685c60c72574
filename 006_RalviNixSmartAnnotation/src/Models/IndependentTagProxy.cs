/*
 * Adapts a Revit IndependentTag to ITagProxy, passing reads and writes of position, orientation,
 * leader and rotation straight to the tag, so changes reach the model at once. TaggedElementId
 * redirects insulation and lining tags to the host element and keeps the link instance when that
 * host lies in a linked document. Proxies compare and hash by element id.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Helpers;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using RalviNix.SmartAnnotation.Repositories;

namespace RalviNix.SmartAnnotation.Models;

internal class IndependentTagProxy : ElementProxy, ITagProxy
{
    private readonly IndependentTag _tag;

    public IndependentTagProxy(IndependentTag tag) : base(tag)
    {
        _tag = tag;
        // The leader-line parameter is looked up once here and stored in the field declared
        // further down; HasLeader writes through it and may get null if the tag lacks the
        // parameter.
        _leaderParameter = _tag.get_Parameter(BuiltInParameter.LEADER_LINE);
    }

    public XYZ TagHeadPosition
    {
        get => _tag.TagHeadPosition;
        set => _tag.TagHeadPosition = value;
    }

    /// <summary>
    /// Suggests where the tag position originated, mostly the initial/original tag head position
    /// </summary>
    public XYZ? Origin
    {
        // Reads the live TagHeadPosition on every access, so it moves whenever the tag head is
        // moved.
        get => this.TagHeadPosition;
    }

    public bool IsOrphaned => _tag.IsOrphaned;

    public TagOrientation TagOrientation
    {
        get => _tag.TagOrientation;
        set => _tag.TagOrientation = value;
    }

    public LinkElementId TaggedElementId
    {
        get
        {
            // For a tag whose category is in the insulation or lining tag sets, the tagged element
            // is resolved through the document's GetLinkElement and replaced by its HostElementId,
            // e.g. a pipe insulation tag reports the pipe. If the resolved element is not an
            // InsulationLiningBase, the cast gives null and reading HostElementId throws.
            var linkedElement = _tag.TaggedElementId();
            var category = this.Category.ToBuiltInCategory();
            if (ElementTypeRepository.InsulationTagCategories.Contains(category) ||
                ElementTypeRepository.LiningTagsCategories.Contains(category))
            {
                var targetElement = _tag.Document.GetLinkElement(linkedElement);
                var hostElementId = (targetElement as InsulationLiningBase)!.HostElementId;
                // An invalid link instance id means the host element is local, so a local
                // LinkElementId is built; otherwise the link instance id is kept with the host id.
                var newLinkedElmentId =
                    linkedElement.LinkInstanceId == ElementId.InvalidElementId
                        ? new LinkElementId(hostElementId)
                        : new LinkElementId(linkedElement.LinkInstanceId, hostElementId);
                return newLinkedElmentId;
            }

            return linkedElement;
        }
    }

    /// <summary>
    /// A null local id becomes InvalidElementId, so callers get a value to compare instead of null.
    /// </summary>
    public ElementId TaggedLocalElementId => _tag.TaggedLocalElementId() ?? ElementId.InvalidElementId;

    public string TagText => Tag.GetTagText(_tag);

    public bool HasLeader
    {
        get => _tag.HasLeader;
        set
        {
            // The write happens only when the parameter exists and is writable; otherwise it is
            // skipped silently and the getter, which reads the tag directly, still reports the old
            // state.
            if (this._leaderParameter?.IsReadOnly == false)
                this._leaderParameter.Set(value ? 1 : 0);
        }
    }

    /// <summary>
    /// Keep this range [0 - 2], otherwise it evaluates for any value we pass in if the actual end condition is not attached
    /// </summary>
    public LeaderEndCondition LeaderEndCondition
    {
        get => _tag.LeaderEndCondition;
        set => _tag.LeaderEndCondition = value;
    }

    public XYZ LeaderEnd
    {
        get => _tag.LeaderEnd();
        set => _tag.SetLeaderEnd(value);
    }

    public XYZ LeaderElbow
    {
        get => GeneralAnnotationMethods.GetLeaderElbow(_tag);
        set => _tag.SetLeaderElbow(value);
    }

    public Element TaggedElement
    {
        // Reading TaggedElement always throws; the tagged element is reached only through its ids.
        get => throw new NotSupportedException();
    }

    private readonly Parameter _leaderParameter;

    public double RotationAngle
    {
        get => _tag.RotationAngle;
        set => _tag.RotationAngle = value;
    }

    /// <summary>
    /// Equals and GetHashCode both depend on Id alone, so two proxies over the same tag are treated
    /// as the same.
    /// </summary>
    public bool Equals(ITagProxy other)
    {
        return Id == other.Id;
    }

    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }

    public void Move(XYZ translation)
    {
        // Moves the whole tag through its Location by the given translation vector.
        this._tag.Location.Move(translation);
    }

    public void SetLeaderElbow(XYZ point)
    {
        _tag.SetLeaderElbow(point);
    }

    public void SetLeaderEnd(XYZ endPoint)
    {
        _tag.SetLeaderEnd(endPoint);
    }

    public IEnumerable<string> GetSampleTextLabels()
    {
        return Tag.GetTagSampleText(_tag, _tag.Document);
    }
}
