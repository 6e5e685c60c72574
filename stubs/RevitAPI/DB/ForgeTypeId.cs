// Stand-in for Revit's Autodesk.Revit.DB.ForgeTypeId: an identifier of a unit, spec or group, compared by its text.
namespace Autodesk.Revit.DB
{
    public class ForgeTypeId : IEquatable<ForgeTypeId>
    {
        public ForgeTypeId() : this(string.Empty) { }

        public ForgeTypeId(string typeId)
        {
            TypeId = typeId;
        }

        public string TypeId { get; }

        public bool Empty() => string.IsNullOrEmpty(TypeId);

        public bool Equals(ForgeTypeId other) => other is not null && other.TypeId == TypeId;
        public override bool Equals(object obj) => Equals(obj as ForgeTypeId);
        public override int GetHashCode() => TypeId?.GetHashCode() ?? 0;
        public override string ToString() => TypeId;

        public static bool operator ==(ForgeTypeId a, ForgeTypeId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ForgeTypeId a, ForgeTypeId b) => !(a == b);
    }
}
