/*
 * Bundles a comment, a hyperlink, two optional metadata indexes and two flags into one struct. Its
 * default value has null references and indexes and false flags. Because it is a struct, a copy
 * changes independently of the value it was copied from.
 */
namespace ClosedXML.Excel
{
    internal struct XLMiscSliceContent
    {
        internal IXLComment Comment { get; set; }
        internal XLHyperlink Hyperlink { get; set; }
        internal uint? CellMetaIndex { get; set; }
        internal uint? ValueMetaIndex { get; set; }
        internal bool SettingHyperlink { get; set; }

        internal bool HasPhonetic { get; set; }
    }
}
