/*
 * Formats numbers and edits unit suffixes using the document's display settings for one spec.
 * Format options are taken only for measurable specs. Without them, values are printed in the
 * current culture and the suffix methods find no symbol label.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using static RalviNix.SchematicTools.Application;
using RalviNix.SchematicTools.Properties;
using System;
using System.Globalization;

namespace Numerics
{
    internal class ValueFormatter
    {
        private readonly Document _document;
        private readonly Units _units;
        private readonly FormatOptions _formatOptions;

        public ValueFormatter(ForgeTypeId spec, Document doc)
        {
            _document = doc;
            _units = doc.GetUnits();
            if (UnitUtils.IsMeasurableSpec(spec))
            {
                _formatOptions = _units.GetFormatOptions(spec);
            }
        }

        /// <summary>
        /// Converts the internal value to display units, rounds it to the given number of decimals,
        /// and fills the resource pattern with the number and the symbol label; for example,
        /// 3.14159 with two decimals becomes 3.14. Revit argument errors are logged and replaced
        /// with an error text.
        /// </summary>
        public string FormatValue(double input, int decimals = 2)
        {
            try
            {
                if (_formatOptions is null)
                {
                    return input.ToString(CultureInfo.CurrentCulture);
                }
                input = UnitConverter.ToDisplayUnits(input, _formatOptions);
                string symbol = GetSymbolName();
                return string.Format(Resources.LabelNumber, Math.Round(input, decimals), symbol);
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException e)
            {
                Logger.Error("Error to get unit symbol:", e);
                return Resources.InvalidUnitType;
            }
        }

        /// <summary>
        /// Replaces every occurrence of the current symbol label with the resource text and trims
        /// the result. Null or empty input, or a missing label, is returned unchanged.
        /// </summary>
        public string StripUnitSuffix(string input)
        {
            if (string.IsNullOrEmpty(input)) return input;

            string symboltype = GetSymbolName();
            return !string.IsNullOrEmpty(symboltype)
                ? input.Replace(symboltype, Resources.SymbolUnitText).Trim()
                : input;
        }

        /// <summary>
        /// Strips any existing symbol label first, then appends the separator and the label. If
        /// there is no label, the stripped text is returned.
        /// </summary>
        public string AppendUnitSuffix(string input)
        {
            if (string.IsNullOrEmpty(input)) return input;
            input = StripUnitSuffix(input);

            string symboltype = GetSymbolName();
            return !string.IsNullOrEmpty(symboltype) ? input +
                            Resources.SymbolSeparatorText + symboltype : input;
        }

        /// <summary>
        /// Returns an empty string when there are no format options, no symbol, a custom symbol, or
        /// a symbol id with an empty TypeId.
        /// </summary>
        private string GetSymbolName()
        {
            string symboltype = string.Empty;
           ForgeTypeId symbolTypeId = _formatOptions?.GetSymbolTypeId();
            if (symbolTypeId != null && symbolTypeId != SymbolTypeId.Custom && !string.IsNullOrEmpty(symbolTypeId.TypeId))
            {
                symboltype = LabelUtils.GetLabelForSymbol(symbolTypeId);
            }
            return symboltype;
        }
    }
}
