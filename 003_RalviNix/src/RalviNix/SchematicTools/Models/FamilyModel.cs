namespace RalviNix.SchematicTools.Models
{
    /// <summary>
    /// A family's symbol and pressure-loss figures as the calculations read them.
    /// </summary>
    public class FamilyModel
    {
        public string Title { get; set; }
        public SymbolModel Symbol { get; set; }
        public double SymbolScale { get; set; }
        public double KValue { get; set; }
        public double PressureLossValue { get; set; }
        public double RotationDegree { get; set; }
        public bool LockOnRaiser { get; set; }
    }
}
