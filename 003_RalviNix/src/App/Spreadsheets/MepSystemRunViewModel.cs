/*
 * Run totals for the pressure-loss table. The section list is held by reference, and Refresh
 * recomputes each total as a plain sum over it.
 */
using System.Collections.Generic;
using System.Linq;
using RalviNix.RevitBox.Mvvm;
using RalviNix.SchematicTools.Models.Schematic.Graph;

namespace App.Spreadsheets
{
    /// <summary>
    /// A run of the pressure-loss table: its sections and their summed losses.
    /// </summary>
    internal class MepSystemRunViewModel : BaseViewModel
    {
        public MepSystemRunViewModel(List<MepSystemSectionViewModel> sections, MepSystemRun run, int index)
        {
            Sections = sections;
            Run = run;
            Index = index;
        }

        public List<MepSystemSectionViewModel> Sections { get; }
        public MepSystemRun Run { get; }
        public int Index { get; }
        /// <summary>
        /// These totals stay zero until the first Refresh; changing a section does not update them.
        /// </summary>
        public double Length { get; private set; }
        public double StraightPressureDrop { get; private set; }
        public double FittingPressureDrop { get; private set; }
        public double EquipmentPressureDrop { get; private set; }
        public double TotalPressureDrop { get; private set; }

        /// <summary>
        /// Sums the sections after a calculation.
        /// </summary>
        public void Refresh()
        {
            Length = Sections.Sum(s => s.Length);
            StraightPressureDrop = Sections.Sum(s => s.StraightPressureDrop);
            FittingPressureDrop = Sections.Sum(s => s.FittingPressureDrop);
            EquipmentPressureDrop = Sections.Sum(s => s.EquipmentPressureDrop);
            // For example, sections with total drops of 12.5 and 7.5 give 20, and an empty
            // Sections list gives 0 for every total.
            TotalPressureDrop = Sections.Sum(s => s.TotalPressureDrop);
            // An empty property name tells WPF bindings that every property changed, so this
            // single notice refreshes all five totals.
            OnPropertyChanged(string.Empty);
        }
    }
}
