/*
 * Box of an element with corners, size, center, extents, a box type and padding; StartCorner and
 * EndCorner use the JSON names A0 and A1.
 */
using Newtonsoft.Json;

namespace RalviNix.SmartAnnotation.RevitJsonModels;

public class BoundingBoxModel
{
    [JsonProperty("A0")]
    public XYZModel StartCorner { get; set; }
    [JsonProperty("A1")]
    public XYZModel EndCorner { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
    public XYZModel Center { get; set; }
    public XYZModel Min { get; set; }
    public XYZModel Max { get; set; }
    public BoundingBoxType Type { get; set; }
    public BoundingBoxPaddingModel Padding { get; set; }

    public BoundingBoxModel()
    {
        // Unless the JSON supplies a Type, each new box is marked Original.
        Type = BoundingBoxType.Original;
    }
}
