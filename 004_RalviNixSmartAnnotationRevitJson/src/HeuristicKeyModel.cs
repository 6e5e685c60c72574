/*
 * Pairs a string id with top and left offsets.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class HeuristicKeyModel
    {
        public string Id { get; set; }
        public double Top { get; set; }
        public double Left { get; set; }
    }
}
