// Stand-in for Revit's Autodesk.Revit.DB.FabricationService: a fabrication service: palettes of buttons.
namespace Autodesk.Revit.DB
{
    public class FabricationService
    {
        public FabricationService(int serviceId, string name)
        {
            ServiceId = serviceId;
            Name = name;
        }
        public int ServiceId { get; }
        public string Name { get; }
        public List<(string Name, string Group, List<FabricationServiceButton> Buttons)> Palettes { get; } = new List<(string, string, List<FabricationServiceButton>)>();
        public int PaletteCount => Palettes.Count;
        public string GetPaletteName(int palette) => Palettes[palette].Name;
        public int GetButtonCount(int palette) => Palettes[palette].Buttons.Count;
        public FabricationServiceButton GetButton(int palette, int index) => Palettes[palette].Buttons[index];
    }
}
