/*
 * Stores the per-tag options of a template and wraps spatial element tags behind the tag proxy
 * interface. TagSettingModel equals another setting when TagId and ElementCategory both match,
 * while TagSettingCompare matches on TagId alone and treats the same tag in different categories
 * as duplicates. SpatialTagProxy reads and writes a room, space or area tag directly, resolves the
 * tagged spatial element, and skips leader changes on orphaned tags. Its two Map overloads
 * translate between the spatial and general tag orientation enums.
 */
using RalviNix.SmartAnnotation.Extensions;
using RalviNix.SmartAnnotation.Models.SettingTemplate;
using RalviNix.SmartAnnotation.OtherImportantFunctionalities;
using Utility = RalviNix.SmartAnnotation.OtherImportantFunctionalities.Utility;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace RalviNix.SmartAnnotation.Models
{
    internal class TagSettingCompare : IEqualityComparer<TagSettingModel>
    {
        public bool Equals(TagSettingModel x, TagSettingModel y)
        {
            // Two nulls compare equal, while a null against a setting compares unequal, because
            // the lifted comparison of a null TagId with a value is false.
            return x?.TagId == y?.TagId;
        }

        public int GetHashCode(TagSettingModel obj)
        {
            // A null setting hashes to 0, which matches Equals treating two nulls as equal.
            return obj?.TagId.GetHashCode() ?? 0;
        }
    }

    public class TagSettingModel : IEquatable<TagSettingModel>
    {
        /// <summary>
        /// Neither flag is saved to JSON or used in template comparison; IsValidSetting starts as
        /// true.
        /// </summary>
        [JsonIgnore]
        [CompareIgnore]
        public bool MissingElmentType { get; set; }
        [JsonIgnore]
        [CompareIgnore]
        public bool IsValidSetting { get; set; } = true;

        public long TagId { get; set; }
        public string TagTitle { get; set; }
        /// <summary>
        /// The position is saved but left out of template comparison, so moving a tag on its own
        /// does not make two templates differ.
        /// </summary>
        [CompareIgnore]
        public Point AbsolutePosition { get; set; }
        public string HelperPointId { get; set; }
        public RemoveNullTagOption RemoveTagOptions { get; set; }
        public SpotDisplayElevationOption? SpotDisplayElevation { get; set; }
        public long SpotRelativeLevel { get; set; } = -1;
        public List<ElementTypeSelectModel> FamilyTypes { get; set; }
        public int AlternateDistance { get; set; }
        public List<int> AlternateParameters { get; set; }
        public List<string> CustomParameters { get; set; }
        public bool AlternateTagText { get; set; }
        public bool AlternateElementDirection { get; set; }
        public bool AlternateStartEndRoute { get; set; }
        public bool AllowTagOverlapHost { get; set; }
        public bool TagElementInAssembly { get; set; }
        /// <inheritdoc cref="AnnotationOptions.TagElementsInNestedFamilies"/>
        public bool TagElementsInNestedFamilies { get; set; }
        public bool TagElementsInAssociatedLevelOnly { get; set; }
        public double MinLengthToIgnore { get; set; }
        public TagRotationSetting TagRotation { get; set; }
        public TagLeaderMode TagLeaderMode { get; set; }

        public long ElementCategoryId { get; set; }
        public string ElementCategory { get; set; }
        public ElementDirection DirectionFilter { get; set; }
        public double MinSizeToIgnore { get; set; }
        public WireShape WireShapeFilter { get; set; }
        public List<SystemTypeSelectModel> SystemTypes { get; set; }
        public List<SystemTypeSelectModel> FabricationSystemTypes { get; set; }
        public SettingTemplate.ElementFilterModel ElementFilter { get; set; }
        /// <summary>
        /// For example, ElementCategory "OST_Walls" with TagId 42 gives "OST_Walls::42", built from
        /// the same two fields that Equals compares.
        /// </summary>
        public string LookupKey => $"{ElementCategory}::{TagId}";
        public bool TagClustering { get; set; }
        public ElementParameterModel TagClusterCounterParameter { get; set; }
        public bool SingleTagPerRack { get; set; }

        public TagSettingModel()
        {

        }


        public bool Equals(TagSettingModel other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;  
            return TagId == other.TagId && ElementCategory == other.ElementCategory;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;

            return Equals((TagSettingModel) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The 397 multiplier spreads TagId before the XOR with the category hash; for
                // TagId 5 and a null category the result is 5 * 397 = 1985, and unchecked lets
                // large ids wrap instead of throwing.
                return (TagId.GetHashCode() * 397) ^ (ElementCategory != null ? ElementCategory.GetHashCode() : 0);
            }
        }

        internal static TagSettingModel Default(ElementInfoModel elementInfo)
        {
            // Curve elements that are not fabrication get Normal and RiserDropper only; every
            // other element also gets Offset. The category is stored both as its enum name here
            // and as its numeric value after the initializer.
            var setting = new TagSettingModel()
            {
                RemoveTagOptions = RemoveNullTagOption.RemoveNullTags,
                DirectionFilter = (elementInfo.IsCurveElement && !elementInfo.Fabrication) ? ElementDirection.Normal | ElementDirection.RiserDropper : ElementDirection.Normal | ElementDirection.RiserDropper | ElementDirection.Offset,
                TagRotation = elementInfo.DefaultTagRotation,
                TagLeaderMode = TagLeaderMode.Auto,
                TagElementInAssembly = false,
                TagElementsInNestedFamilies = false,
                TagElementsInAssociatedLevelOnly = false,
                WireShapeFilter = WireShape.Continues | WireShape.HomeRun,
                ElementCategory = elementInfo.ElementCategory.ToString(),
                HelperPointId = TagHelperPointId.MIDDLE.ToString(),
            };

            setting.ElementCategoryId = (int)elementInfo.ElementCategory;

            return setting;
        }
    }

    internal class SpatialTagProxy : ElementProxy, ITagProxy
    {
        private readonly Autodesk.Revit.DB.SpatialElementTag _tag;

        public SpatialTagProxy(Autodesk.Revit.DB.SpatialElementTag tag)
            : base(tag)
        {
            _tag = tag;
        }

        /// <summary>
        /// Compares the Id exposed by the ElementProxy base; GetHashCode below uses the same Id, so
        /// the two stay consistent.
        /// </summary>
        public bool Equals(ITagProxy other)
        {
            return Id == other.Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public Autodesk.Revit.DB.XYZ TagHeadPosition { get => _tag.TagHeadPosition; set { _tag.TagHeadPosition = value; } }

        public Autodesk.Revit.DB.XYZ Origin => TagHeadPosition;
        public Autodesk.Revit.DB.XYZ LocationPoint => ((Autodesk.Revit.DB.Element)_tag).Location is Autodesk.Revit.DB.LocationPoint location ? location.Point : null;

        /// <summary>
        /// Reads and writes go through the Map overloads, so any orientation outside the three
        /// mapped values throws NotImplementedException.
        /// </summary>
        public Autodesk.Revit.DB.TagOrientation TagOrientation { get => Map(_tag.TagOrientation); set => _tag.TagOrientation = Map(value); }
        public Autodesk.Revit.DB.LinkElementId TaggedElementId
        {
            get
            {
                // Space and area tags wrap their host's id in a LinkElementId, or give null when
                // the host is missing; room tags return their own tagged room id; any other tag
                // type gives null.
                switch (_tag)
                {
                    case Autodesk.Revit.DB.Mechanical.SpaceTag spaceTag:
                        return spaceTag.Space != null ? new Autodesk.Revit.DB.LinkElementId(spaceTag.Space.Id) : null;
                    case Autodesk.Revit.DB.AreaTag areaTag:
                        return areaTag.Area != null ? new Autodesk.Revit.DB.LinkElementId(areaTag.Area.Id) : null;
                    case Autodesk.Revit.DB.Architecture.RoomTag roomTag:
                        return roomTag.TaggedRoomId;
                    default:
                        return null;
                }
            }
        }
        /// <summary>
        /// Falls back to InvalidElementId when Host is null, so this never returns null.
        /// </summary>
        public Autodesk.Revit.DB.ElementId TaggedLocalElementId => Host?.Id ?? Autodesk.Revit.DB.ElementId.InvalidElementId;
        public Autodesk.Revit.DB.SpatialElement Host
        {
            get
            {
                var taggedElementId = TaggedElementId;
                if (taggedElementId == null) return null;

                // Looks the id up through the tag's document and returns null when the element
                // found is not a SpatialElement.
                var element = Element.Document.GetLinkElement(taggedElementId);
                return element as Autodesk.Revit.DB.SpatialElement;
            }
        }
        public string TagText => Utility.Tag.GetTagText(_tag);

        public bool IsOrphaned => _tag.IsOrphaned;
        public bool HasLeader
        {
            get => _tag.HasLeader;
            set
            {
                // Orphaned tags ignore the change; LeaderEnd and LeaderElbow use the same guard.
                if (IsOrphaned) return;
                _tag.HasLeader = value;
            }
        }
        /// <summary>
        /// Always reports Free, and assigning a value has no effect.
        /// </summary>
        public Autodesk.Revit.DB.LeaderEndCondition LeaderEndCondition { get => Autodesk.Revit.DB.LeaderEndCondition.Free; set { } }
        public bool HasLeaderElbow => _tag.HasElbow;

        public Autodesk.Revit.DB.XYZ LeaderEnd
        {
            get => _tag.LeaderEnd;
            set
            {
                // Area hosts and orphaned tags are left untouched, as is any host without a center
                // point.
                if (Host is Autodesk.Revit.DB.Area || IsOrphaned) return;
                var center = Host?.CenterPoint();
                if (center == null) return;

                // The new end keeps X and Y but takes the Z of the host's center. For a value of
                // (10, 5, 0) and a center at Z 3, the test point is (10, 5, 3). It is written only
                // if the host contains that point in the tag's view; otherwise the old end stays.
                var p = new Autodesk.Revit.DB.XYZ(value.X, value.Y, center.Z);
                var isPointInside = Host.IsPointInside(p, _tag.View);
                if (isPointInside == false) return;

                _tag.LeaderEnd = p;
            }
        }

        public Autodesk.Revit.DB.XYZ LeaderElbow
        {
            get => _tag.LeaderElbow;
            set
            {
                if (IsOrphaned) return;
                _tag.LeaderElbow = value;
            }
        }
        public double RotationAngle { get => _tag.RotationAngle; set => _tag.RotationAngle = value; }

        public void Move(Autodesk.Revit.DB.XYZ translation)
        {
            ((Autodesk.Revit.DB.Element)_tag).Location.Move(translation);
        }


        private Autodesk.Revit.DB.TagOrientation Map(Autodesk.Revit.DB.SpatialElementTagOrientation orientation)
        {
            switch (orientation)
            {
                case Autodesk.Revit.DB.SpatialElementTagOrientation.Horizontal: return Autodesk.Revit.DB.TagOrientation.Horizontal;
                case Autodesk.Revit.DB.SpatialElementTagOrientation.Vertical: return Autodesk.Revit.DB.TagOrientation.Vertical;
                case Autodesk.Revit.DB.SpatialElementTagOrientation.Model: return Autodesk.Revit.DB.TagOrientation.AnyModelDirection;
                default: throw new NotImplementedException($"mapping {orientation} is not complete");
            }
        }
        private Autodesk.Revit.DB.SpatialElementTagOrientation Map(Autodesk.Revit.DB.TagOrientation orientation)
        {
            switch (orientation)
            {
                case Autodesk.Revit.DB.TagOrientation.Horizontal: return Autodesk.Revit.DB.SpatialElementTagOrientation.Horizontal;
                case Autodesk.Revit.DB.TagOrientation.Vertical: return Autodesk.Revit.DB.SpatialElementTagOrientation.Vertical;
                case Autodesk.Revit.DB.TagOrientation.AnyModelDirection: return Autodesk.Revit.DB.SpatialElementTagOrientation.Model;
                default: throw new NotImplementedException($"mapping {orientation} is not complete");
            }
        }

        /// <summary>
        /// Switches the leader off and then back on through HasLeader, so on an orphaned tag both
        /// assignments are skipped.
        /// </summary>
        internal void ResetLeader()
        {
            HasLeader = false;
            HasLeader = true;
        }

        public void TurnOffLeader()
        {
            if (HasLeader)
            {
                // The head position is captured before the leader is switched off and is used
                // afterwards as the place to move the tag to.
                var p1 = TagHeadPosition;

                HasLeader = false;

                // Moving by head minus location puts the tag's location point where the head was;
                // for a head at (5, 5, 0) and a location at (2, 2, 0), the tag moves by (3, 3, 0).
                Move(p1 - LocationPoint);
            }
        }
    }
}
