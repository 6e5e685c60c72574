/*
 * Three request kinds with implicit values: Tagging=0, Dimension=1, Shapes=2.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public enum AnnotaionRequestType
    {
        Tagging,
        Dimension,
        Shapes
    }
}
