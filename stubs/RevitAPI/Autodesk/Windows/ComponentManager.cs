// Stand-in for Autodesk's Autodesk.Windows.ComponentManager: the host window's components; only the InfoCenter palette.
namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        public static InfoCenterPaletteManager InfoCenterPaletteManager { get; } = new InfoCenterPaletteManager();
    }
}
