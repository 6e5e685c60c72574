using Newtonsoft.Json;

namespace RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels;

public class TagArrangementResult : ArrangementResult
{
    public TagArrangementResult()
    {
        this.Type = ArrangementResultTypes.Tag.ToString();
    }
    public long ElementId { get; set; }

    /// <summary>
    /// It will be true if this time algorithm has calculated the difference since it found an overlap by itself.
    /// If this property is false, dx and dy -until being assigned here in plug-in- will be 0.
    /// </summary>
    public bool IsDifference { get; set; }

    public double Dx { get; set; }
    public double Dy { get; set; }
    public double Dz { get; set; }

    public double CenterX { get; set; }
    public double CenterY { get; set; }

    public bool DeleteTag { get; set; }

    /// <summary>
    /// The wire names are Obb_a0 and Obb_a1, so renaming Width or Height changes nothing in the
    /// JSON.
    /// </summary>
    [JsonProperty("Obb_a0")]
    public double Width { get; set; }

    [JsonProperty("Obb_a1")]
    public double Height { get; set; }

    public string LeaderType { get; set; }

    /// <summary>
    /// If this property is true then all leader related properties listed below are valid.
    /// </summary>
    public bool Leader { get; set; }
    /// <summary>
    /// When this is true then plug-in will calculate leaders on its own.
    /// When this is false then following properties will be in place.
    /// </summary>
    public bool AutomaticLeader { get; set; }

    public double LeaderEndPointX { get; set; }
    public double LeaderEndPointY { get; set; }
    public double LeaderEndPointZ { get; set; }

    public double ElbowPointX { get; set; }
    public double ElbowPointY { get; set; }
    public double ElbowPointZ { get; set; }

    /// <summary>
    /// An int rather than a bool, so compare its value explicitly.
    /// </summary>
    public int IsFeasible { get; set; }

    public bool Pinned { get; set; }
}
