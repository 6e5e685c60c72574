/*
 * Result kinds with implicit values: Tag=0, Dimension=1, Shape=2.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels.ResponseModels
{
    public enum ArrangementResultTypes
    {
        Tag,
        Dimension,
        Shape
    }
}
