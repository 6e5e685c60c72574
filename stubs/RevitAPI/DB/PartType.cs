// Stand-in for Revit's Autodesk.Revit.DB.PartType: the part kind of a fitting family.
namespace Autodesk.Revit.DB
{
    public enum PartType
    {
        Undefined = 0,
        Normal = 1,
        DuctMounted = 2,
        JunctionBox = 3,
        AttachesTo = 4,
        BreaksInto = 5,
        Elbow = 6,
        Tee = 7,
        Transition = 8,
        Cross = 9,
        Cap = 10,
        TapPerpendicular = 11,
        TapAdjustable = 12,
        Offset = 13,
        Union = 14,
        SpudPerpendicular = 15,
        SpudAdjustable = 16,
        Damper = 17,
        InlineSensor = 18,
        PipeFlange = 19,
        Wye = 20,
        LateralTee = 21,
        LateralCross = 22,
        ValveNormal = 26,
        ValveBreaksInto = 27,
    }
}
