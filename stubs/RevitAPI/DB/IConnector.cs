// Stand-in for Revit's Autodesk.Revit.DB.IConnector: what every connector answers.
namespace Autodesk.Revit.DB
{
    public interface IConnector
    {
        XYZ Origin { get; }
        Domain Domain { get; }
        ConnectorType ConnectorType { get; }
        ConnectorProfileType Shape { get; }
        double Radius { get; }
        double Width { get; }
        double Height { get; }
        ConnectorSet AllRefs { get; }
        bool IsConnected { get; }
    }
}
