namespace RalviNix.SchematicTools.Models
{
    /// <summary>
    /// Stored settings of one family: its symbol, scale, K value and equipment loss.
    /// </summary>
    public class FamilyJsonModel
    {
        public string Title { get; set; }
        public string SymbolTitle { get; set; }
        public double SymbolScale { get; set; }
        public double KValue { get; set; }
        public double PressureLossValue { get; set; }
        public double RotationDegree { get; set; }
        public bool LockOnRaiser { get; set; }
    }
}
