/*
 * Builds a fixed catalog of five arrange templates that all show the same picture. The first
 * switches on no keyword, and each of the other four switches on exactly one crop-region option.
 */
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Models
{
    /// <summary>
    /// The catalog of arrange templates; a project stores the index of its template.
    /// </summary>
    public static class ArrangeTemplateConstants
    {
        /// <summary>
        /// Entries are found by position, so inserting or reordering them changes what a stored
        /// index selects. Keywords = { ... } sets flags on the instance the model already creates,
        /// so CropAnnotationActiveFrames keeps its default.
        /// </summary>
        public static readonly IList<ArrangeTemplateModel> ArrangeTemplates = new List<ArrangeTemplateModel>
        {
            new ArrangeTemplateModel { Image = Properties.Resources.ArrangeTemplate },
            new ArrangeTemplateModel { Image = Properties.Resources.ArrangeTemplate, Keywords = { CropAnnotationOnly = true } },
            new ArrangeTemplateModel { Image = Properties.Resources.ArrangeTemplate, Keywords = { RiserAnnotationInCropRegion = true } },
            new ArrangeTemplateModel { Image = Properties.Resources.ArrangeTemplate, Keywords = { CropAnnotate90DegreeLeaderAngle = true } },
            new ArrangeTemplateModel { Image = Properties.Resources.ArrangeTemplate, Keywords = { LargeAnnotationInCropRegion = true } }
        };
    }
}
