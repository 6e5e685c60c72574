// Stand-in for Revit's Autodesk.Revit.DB.IndependentTag: a tag of one or more elements in a view.
namespace Autodesk.Revit.DB
{
    public class IndependentTag : Element
    {
        public XYZ TagHeadPosition { get; set; } = XYZ.Zero;
        public bool HasLeader { get; set; }
        private LeaderEndCondition _leaderEndCondition = LeaderEndCondition.Free;
        /// <summary>As in Revit, refused on a tag without a leader.</summary>
        public LeaderEndCondition LeaderEndCondition { get => _leaderEndCondition; set => _leaderEndCondition = HasLeader ? value : throw new Autodesk.Revit.Exceptions.InvalidOperationException("The tag has no leader."); }
        public TagOrientation TagOrientation { get; set; } = TagOrientation.Horizontal;
        public double RotationAngle { get; set; }
        public bool IsOrphaned => TaggedReferences.Count == 0;
        public string TagText { get; set; } = string.Empty;
        public List<Reference> TaggedReferences { get; } = new List<Reference>();
        public Dictionary<string, XYZ> LeaderEnds { get; } = new Dictionary<string, XYZ>();
        public Dictionary<string, XYZ> LeaderElbows { get; } = new Dictionary<string, XYZ>();
        public ICollection<LinkElementId> GetTaggedElementIds() => TaggedReferences.Select(r => r.LinkedElementId != ElementId.InvalidElementId
            ? new LinkElementId(r.ElementId, r.LinkedElementId)
            : new LinkElementId(r.ElementId)).ToList();
        public ICollection<ElementId> GetTaggedLocalElementIds() => GetTaggedElementIds().Select(id => id.HostElementId).ToList();
        public IList<Reference> GetTaggedReferences() => TaggedReferences;
        public XYZ GetLeaderEnd(Reference reference) => LeaderEnds.TryGetValue(reference.ConvertToStableRepresentation(Document), out var end) ? end : TagHeadPosition;
        public void SetLeaderEnd(Reference reference, XYZ point) => LeaderEnds[reference.ConvertToStableRepresentation(Document)] = point;
        public XYZ GetLeaderElbow(Reference reference) => LeaderElbows.TryGetValue(reference.ConvertToStableRepresentation(Document), out var elbow) ? elbow : TagHeadPosition;
        public void SetLeaderElbow(Reference reference, XYZ point) => LeaderElbows[reference.ConvertToStableRepresentation(Document)] = point;
        public bool HasLeaderElbow(Reference reference) => LeaderElbows.ContainsKey(reference.ConvertToStableRepresentation(Document));
        
        /// <summary>Tags the referenced element in the view: the tag is added to the document.</summary>
        public static IndependentTag Create(Document document, ElementId symbolId, ElementId ownerViewId, Reference referenceToTag, bool addLeader, TagOrientation tagOrientation, XYZ pnt)
        {
            var tag = document.Add(new IndependentTag { TypeId = symbolId, OwnerViewId = ownerViewId, HasLeader = addLeader, TagOrientation = tagOrientation, TagHeadPosition = pnt });
            var tagged = document.GetElement(referenceToTag.ElementId);
            // The tag's category is the tag category of the tagged element's (OST_PipeCurves: OST_PipeTags), else the element's.
            tag.Category = tagged?.Category != null && Enum.TryParse(tagged.Category.BuiltInCategory.ToString().Replace("Curves", string.Empty) + "Tags", out BuiltInCategory tagCategory) ? new Category(tagCategory) : tagged?.Category;
            tag.TaggedReferences.Add(referenceToTag);
            return tag;
        }
        /// <summary>
        /// The tag mode is ignored here; Revit uses it to choose a category, multi-category or
        /// material tag.
        /// </summary>
        public static IndependentTag Create(Document document, ElementId ownerViewId, Reference referenceToTag, bool addLeader, TagMode tagMode, TagOrientation tagOrientation, XYZ pnt) =>
            Create(document, ElementId.InvalidElementId, ownerViewId, referenceToTag, addLeader, tagOrientation, pnt);

        public ElementId TaggedLocalElementId => GetTaggedLocalElementIds().FirstOrDefault() ?? ElementId.InvalidElementId;
        public LinkElementId TaggedElementId => GetTaggedElementIds().FirstOrDefault();
        public XYZ LeaderEnd { get => TaggedReferences.Count > 0 ? GetLeaderEnd(TaggedReferences[0]) : TagHeadPosition; set { if (TaggedReferences.Count > 0) SetLeaderEnd(TaggedReferences[0], value); } }
        public XYZ LeaderElbow { get => GetLeaderElbow(); set { if (TaggedReferences.Count > 0) SetLeaderElbow(TaggedReferences[0], value); } }
        public XYZ GetLeaderElbow() => TaggedReferences.Count > 0 ? GetLeaderElbow(TaggedReferences[0]) : TagHeadPosition;

        /// <summary>A tag stands at its head: moving its location moves the head.</summary>
        public override Location Location { get => new HeadLocation(this); set { } }
        private class HeadLocation : Location
        {
            private readonly IndependentTag _tag;
            public HeadLocation(IndependentTag tag) => _tag = tag;
            public override bool Move(XYZ translation)
            {
                _tag.TagHeadPosition = _tag.TagHeadPosition.Add(translation);
                return true;
            }
        }
    }
}
