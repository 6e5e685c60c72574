/*
 * Pairs a tagging result with a dimensioning result; each single-result constructor fills the
 * other half with that type's Empty value.
 */
using RalviNix.SmartAnnotation.Managers;

namespace RalviNix.SmartAnnotation.Models;


class AnnotationResult
{
    public AnnotationResult(TaggingResult taggingResult, DimensioningResult dimensioningResult)
    {
        TaggingResult = taggingResult;
        DimensioningResult = dimensioningResult;
    }

    public AnnotationResult(TaggingResult taggingResult)
    {
        TaggingResult = taggingResult;
        DimensioningResult = DimensioningResult.Empty;
    }

    public AnnotationResult(DimensioningResult dimensioningResult)
    {
        TaggingResult = TaggingResult.Empty;
        DimensioningResult = dimensioningResult;
    }

    public TaggingResult TaggingResult { get; }
    public DimensioningResult DimensioningResult { get; }

    /// <summary>
    /// Builds a new empty result on each read rather than sharing one instance.
    /// </summary>
    public static AnnotationResult Empty
    {
        get => new AnnotationResult(TaggingResult.Empty, DimensioningResult.Empty);
    }
}
