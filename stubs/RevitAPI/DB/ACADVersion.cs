// Stand-in for Revit's Autodesk.Revit.DB.ACADVersion: the members the add-ins name.
namespace Autodesk.Revit.DB
{
    public enum ACADVersion
    {
        Default = 0,
        R2010 = 1,
        R2013 = 2,
        R2018 = 3
    }
}
