/*
 * Four face positions with implicit values, Above=0 through End=3.
 */
namespace RalviNix.SmartAnnotation.Models.ElementReference
{
    public enum FaceType
    {
        Above, 
        Below,
        Begin,
        End
    }
}
