/*
 * Pairs one scale value with an array of line weight strings.
 */
namespace RalviNix.SmartAnnotation.Models
{
    public class LineWeightModel
    {
        public int Scale { get; set; }
        public string[] LineWeights { get; set; }
    }
}
