// Stand-in for Autodesk's Autodesk.Windows.InfoCenterPaletteManager: shows InfoCenter balloons: here their text goes to the console.
namespace Autodesk.Windows
{
    public class InfoCenterPaletteManager
    {
        public void ShowBalloon(Autodesk.Internal.InfoCenter.ResultItem item) => Console.WriteLine($"[balloon] {item.Category}: {item.Title}");
    }
}
