/*
 * Classifies annotation job actions: both tag-all variants create tags, but only TagAll also uses
 * the inference model.
 */
using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.Extensions;

public static class AnnotationJobActionExtensions
{
    public static bool CreatesTags(this AnnotationJobAction action) =>
        action is AnnotationJobAction.TagAll or AnnotationJobAction.TagAllIgnoreExistingTags;

    public static bool UsesInferenceModel(this AnnotationJobAction action) =>
        action is AnnotationJobAction.TagAll;
}
