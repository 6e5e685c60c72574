// Stand-in for Autodesk's Autodesk.Internal.InfoCenter.ResultClickEventArgs: a click on an InfoCenter balloon.
namespace Autodesk.Internal.InfoCenter
{
    public class ResultClickEventArgs : EventArgs
    {
    }
}
