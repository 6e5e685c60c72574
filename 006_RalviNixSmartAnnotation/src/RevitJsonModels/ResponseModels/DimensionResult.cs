/*
 * Dimension placement returned by the service. The constructor sets Type to the Dimension enum
 * name, though JSON carrying a Type field overwrites it. ArrangementResultConverter picks this
 * class when the type field parses as Dimension.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels;

public class DimensionResult : ArrangementResult
{
    public DimensionResult()
    {
        this.Type = ArrangementResultTypes.Dimension.ToString();
    }
    public string ElementId { get; set; }
    public int ChainId { get; set; }
    public XYZModel TextLocation { get; set; }
    public IList<ReferencesJsonModel> References { get; set; }
    public int DimensionStyleId { get; set; }
    public bool Leader { get; set; }
    public bool Pinned { get; set; }
}
