// Stand-in for Revit's Autodesk.Revit.DB.FamilyInstanceReferenceType: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum FamilyInstanceReferenceType
    {
        Left = 0,
        CenterLeftRight = 1,
        Right = 2,
        Front = 3,
        CenterFrontBack = 4,
        Back = 5,
        Bottom = 6,
        CenterElevation = 7,
        Top = 8,
        NotAReference = 9,
        StrongReference = 10,
        WeakReference = 11
    }
}
