/*
 * Editable symbol state for one schematic item: the chosen symbol out of a candidate list,
 * rotation, riser lock and a modified flag; scale, K value and equipment loss are nullable, so an
 * unset value stays distinct from zero.
 */
using System.Collections.Generic;
using RalviNix.SchematicTools.Models;

namespace Numerics
{
    internal interface ISchematicSymbolState
    {
        SymbolModel Symbol { get; set; }

        double? SymbolScale { get; set; }

        List<SymbolModel> Symbols { get; }

        string Title { get; }

        double? KValue { get; set; }

        double? EquipmentLoses { get; set; }

        bool HasSymbol { get; }

        bool IsModified { get; set; }

        double RotationDegree { get; set; }

        bool LockOnRaiser { get; set; }
    }
}
