/*
 * Pairs a rotation angle with an alignment kind; AlmostEquals compares only the alignments and
 * ignores Angle.
 */
namespace RalviNix.SmartAnnotation.Models;

public class ElementRotation
{
    public enum Alignments
    {
        Vertical = 1,
        AbsoluteVertical = 3,
        Horizontal = 2,
        AbsoluteHorizontal = 4
    }

    /// <summary>
    /// Each access creates a new zero-angle horizontal instance.
    /// </summary>
    public static ElementRotation Horizontal => new ElementRotation(0, Alignments.Horizontal);

    public double Angle { get; }

    public Alignments Alignment { get; }

    public ElementRotation(double angle, Alignments alignment)
    {
        Angle = angle;
        Alignment = alignment;
    }
    
    /// <summary>
    /// Same alignments match, and each plain alignment matches its absolute counterpart in either
    /// order: Horizontal with AbsoluteHorizontal, Vertical with AbsoluteVertical. Horizontal never
    /// matches a vertical kind. For example, Horizontal against AbsoluteVertical fails the equality
    /// test, then fails the AbsoluteHorizontal check, and returns false. A null argument also
    /// returns false.
    /// </summary>
    public bool AlmostEquals(ElementRotation other)
    {
        if (other == null) return false;

        if (Alignment == other.Alignment)
        {
            return true;
        }
        
        if (Alignment == Alignments.AbsoluteHorizontal)
        {
            return other.Alignment == Alignments.Horizontal;
        }
        
        if (Alignment == Alignments.Horizontal)
        {
            return other.Alignment == Alignments.AbsoluteHorizontal;
        }
        
        if (Alignment == Alignments.Vertical)
        {
            return other.Alignment == Alignments.AbsoluteVertical;
        }
        
        if (Alignment == Alignments.AbsoluteVertical)
        {
            return other.Alignment == Alignments.Vertical;
        }

        return false;
    }
}
