// Stand-in for Revit's Autodesk.Revit.DB.Mechanical.DuctSettings: the document's air properties.
namespace Autodesk.Revit.DB.Mechanical
{
    public class DuctSettings : Element
    {
        /// <summary>Air density in internal units (kg/ft³); 1.2 kg/m³ by default.</summary>
        public double AirDensity { get; set; } = 1.2 * 0.3048 * 0.3048 * 0.3048;
        /// <summary>Dynamic viscosity in internal units (kg/(ft·s)); 1.8e-5 Pa·s by default.</summary>
        public double AirViscosity { get; set; } = 1.8e-5 * 0.3048;

        public static DuctSettings GetDuctSettings(Document document) =>
            document.Elements.OfType<DuctSettings>().FirstOrDefault() ?? document.Add(new DuctSettings());
    }
}
