/*
 * Presents a Revit spot dimension through ITagProxy so it can be handled like a tag. Positions are
 * read straight from the spot: Origin reports the leader shoulder, the leader end or the spot
 * origin depending on leader state. HasLeader, LeaderElbow, Move and MoveToOrigin write back to
 * the spot. Orientation, leader end condition and LeaderEnd are fixed, and their setters do
 * nothing. Equality and hashing use the element Id.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Helpers;

namespace RalviNix.SmartAnnotation.Models;

internal class SpotTagProxy : ElementProxy, ITagProxy
{
    private readonly SpotDimension _spot;
    public SpotTagProxy(SpotDimension spot) : base(spot)
    {
        _spot = spot;
    }

    public bool Equals(ITagProxy other)
    {
        return Id == other.Id;
    }

    public override int GetHashCode()
    {
        return Id.GetHashCode();
    }

    public XYZ TextPosition => _spot.TextPosition;
    public TagOrientation TagOrientation
    {
        get => TagOrientation.Horizontal;
        set { }
    }

    /// <summary>
    /// A spot with no references counts as orphaned.
    /// </summary>
    public bool IsOrphaned => _spot.References.IsEmpty;

    /// <summary>
    /// Uses only the first reference. If it points at insulation or lining, the host element id is
    /// reported instead. A reference into a linked model keeps its linked element id alongside.
    /// </summary>
    public LinkElementId? TaggedElementId
    {
        get
        {
            if (_spot.References.IsEmpty)
                return null;
            var original = _spot.References[0];
            var originalElement = _spot.Document.GetElement(original);
            var id = originalElement is InsulationLiningBase insulation
                ? insulation.HostElementId
                : original.ElementId;
            // An invalid LinkedElementId marks a reference in this document, which gets the
            // single-id form.
            return original.LinkedElementId == ElementId.InvalidElementId
                ? new LinkElementId(id)
                : new LinkElementId(id, original.LinkedElementId);
        }
    }
    /// <summary>
    /// Raw element id of the first reference, without the insulation-to-host mapping that
    /// TaggedElementId applies.
    /// </summary>
    public ElementId TaggedLocalElementId => _spot.References[0].ElementId;
    public string TagText => GetText();

    /// <summary>
    /// Builds two lines, each of three parameter values joined with Constants.Tabs, then joins the
    /// lines with Constants.Enter. A missing parameter or value contributes an empty string, so the
    /// separators stay: values A, missing and C give A, Tabs, empty, Tabs, C.
    /// </summary>
    private string GetText()
    {
        string t1_1 = _spot.get_Parameter(BuiltInParameter.SPOT_ELEV_PLUSSIGN_PREFIX)?.AsValueString()
                          ?? string.Empty,
               t1_2 = _spot.get_Parameter(BuiltInParameter.SPOT_ELEV_BASE_TEXT)?.AsValueString() ??
                      string.Empty,
               t1_3 = _spot.get_Parameter(BuiltInParameter.SPOT_ELEV_SYMBOL)?.AsValueString() ??
                      string.Empty;
        string s1_1 = string.Join(Constants.Tabs, t1_1, t1_2, t1_3);
        string t2_1 = _spot.get_Parameter(BuiltInParameter.SPOT_ELEV_MINUSSIGN_PREFIX)
                          ?.AsValueString() ?? string.Empty,
               t2_2 = _spot.get_Parameter(BuiltInParameter.SPOT_ELEV_SYMBOL_BROKEN)?.AsValueString()
                      ?? string.Empty,
               t2_3 = _spot.get_Parameter(BuiltInParameter.SPOT_ELEV_SYMBOL2)?.AsValueString() ??
                      string.Empty;
        string s2_1 = string.Join(Constants.Tabs, t2_1, t2_2, t2_3);
        return string.Join(Constants.Enter, s1_1, s2_1);
    }
    public LeaderEndCondition LeaderEndCondition
    {
        get => LeaderEndCondition.Free;
        set { }
    }

    public XYZ LeaderEnd
    {
        get => _spot.Origin;
        set { }
    }
    public bool HasLeader
    {
        get => _spot.HasLeader;
        // Skips the write when the state is unchanged. Turning a leader on also forces a shoulder,
        // so Origin and LeaderElbow then resolve to the shoulder position.
        set
        {
            if (_spot.HasLeader == value) return;
            _spot.HasLeader = value;
            if (value)
            {
                _spot.LeaderHasShoulder = true;
            }
        }
    }
    public XYZ Origin
    {
        // Leader with shoulder gives the shoulder, leader without shoulder gives the leader end,
        // and no leader gives the spot origin.
        get
        {
            if (_spot.HasLeader)
                return _spot.LeaderHasShoulder
                           ? _spot.LeaderShoulderPosition
                           : _spot.LeaderEndPosition;
            return _spot.Origin;
        }
    }
    public XYZ TagHeadPosition
    {
        // With a leader, this is the leader end position; without one, the text position.
        get => _spot.HasLeader ? _spot.LeaderEndPosition : TextPosition;
    }
    public XYZ? LeaderElbow
    {
        get => _spot.LeaderHasShoulder ? _spot.LeaderShoulderPosition : null;
        // Ignored when the leader has no shoulder. The end is read before and written back after
        // the shoulder change, so moving the elbow leaves the end where it was.
        set
        {
            if (_spot.LeaderHasShoulder)
            {
                var end = _spot.LeaderEndPosition;
                _spot.LeaderShoulderPosition = value;
                _spot.LeaderEndPosition = end;
            }
        }
    }

    /// <summary>
    /// Switches a leader on first, which through HasLeader also adds a shoulder, then shifts only
    /// the leader end by the vector. Shoulder and origin stay put.
    /// </summary>
    public void Move(XYZ move)
    {
        HasLeader = true;
        var end = _spot.LeaderEndPosition + move;
        _spot.LeaderEndPosition = end;
    }

    /// <summary>
    /// Pulls the shoulder to 1/1000 of a unit from the origin and the end to 2/1000, each along its
    /// current direction from the origin. An end at origin + (3,4,0) normalizes to (0.6,0.8,0) and
    /// lands at origin + (0.0012,0.0016,0).
    /// </summary>
    public void MoveToOrigin()
    {
        if (_spot.LeaderHasShoulder)
        {
            var shoulder = (_spot.LeaderShoulderPosition - _spot.Origin).Normalize();
            shoulder /= 1000;
            _spot.LeaderShoulderPosition = _spot.Origin + shoulder;
        }

        var end = (_spot.LeaderEndPosition - _spot.Origin).Normalize();
        end /= 1000;
        _spot.LeaderEndPosition = _spot.Origin + end * 2;
    }
}
