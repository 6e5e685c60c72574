/*
 * Supplies air density and air viscosity through IAirProperties by reading them from the Revit
 * document's duct settings, which are fetched once in the constructor.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Numerics;

namespace BranchRouting
{
    internal class DuctSettingsProvider : IAirProperties
    {
        private readonly Document _doc;

        private readonly DuctSettings _ductSettings;
        public DuctSettingsProvider(Document d) 
        { 
            _doc = d;
            _ductSettings = DuctSettings.GetDuctSettings(_doc); 
        }

        public double AirDensity => _ductSettings.AirDensity;

        public double AirViscosity => _ductSettings.AirViscosity;
    }
}
