/*
 * A face reference is a line reference that also reports its FaceType.
 */
namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    public interface IFaceReference : ILineReference, IReference
    {
        FaceType FaceType { get; }
    }
}
