/*
 * Four display choices, ActualElevation=0 through TopAndBottomElevation=3.
 */
namespace RalviNix.SmartAnnotation.Models
{
    public enum SpotDisplayElevationOption { ActualElevation, TopElevation, BottomElevation, TopAndBottomElevation };
}
