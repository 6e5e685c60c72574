using System.Collections.Generic;
using Autodesk.Revit.DB;
using RalviNix.RevitBox.Mvvm;
using Numerics;

namespace RalviNix.SchematicTools.Models
{
    /// <summary>
    /// An editable row of the symbol settings: a family of the model, the symbol chosen for it and
    /// its figures. Any change marks it modified.
    /// </summary>
    internal class FamilyItem : BaseViewModel, ISchematicSymbolState
    {
        private SymbolModel _symbol;
        private double? _symbolScale;
        private double? _kValue;
        private double? _equipmentLoses;
        private double _rotationDegree;
        private bool _lockOnRaiser;
        private bool _isModified;

        public FamilyItem(ElementType typeElement, List<SymbolModel> symbols)
        {
            // Rows take the family name, so two types of one family give rows with the same title.
            Title = typeElement.FamilyName;
            Symbols = symbols;
        }

        public string Title { get; }
        public List<SymbolModel> Symbols { get; }
        public bool HasSymbol => Symbol != null;

        public SymbolModel Symbol { get => _symbol; set => Set(ref _symbol, value, nameof(Symbol)); }
        public double? SymbolScale { get => _symbolScale; set => Set(ref _symbolScale, value, nameof(SymbolScale)); }
        public double? KValue { get => _kValue; set => Set(ref _kValue, value, nameof(KValue)); }
        public double? EquipmentLoses { get => _equipmentLoses; set => Set(ref _equipmentLoses, value, nameof(EquipmentLoses)); }
        public double RotationDegree { get => _rotationDegree; set => Set(ref _rotationDegree, value, nameof(RotationDegree)); }
        public bool LockOnRaiser { get => _lockOnRaiser; set => Set(ref _lockOnRaiser, value, nameof(LockOnRaiser)); }

        /// <summary>
        /// Setting this always raises a change. Set only ever makes it true; clearing it is left to
        /// the caller.
        /// </summary>
        public bool IsModified
        {
            get => _isModified;
            set
            {
                _isModified = value;
                OnPropertyChanged(nameof(IsModified));
            }
        }

        /// <summary>
        /// An equal value changes nothing and leaves the row's modified state alone. A new value
        /// marks the row modified before its own change is raised.
        /// </summary>
        private void Set<T>(ref T field, T value, string name)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;
            field = value;
            IsModified = true;
            OnPropertyChanged(name);
        }
    }
}
