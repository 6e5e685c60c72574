using System.Drawing;

namespace RalviNix.SmartAnnotation.Models
{
    /// <summary>
    /// An arrange template of the catalog: its picture and the keywords sent with an arrangement.
    /// </summary>
    public class ArrangeTemplateModel
    {
        public Image Image { get; set; }
        public ArrangeTemplateKeywords Keywords { get; set; } = new ArrangeTemplateKeywords();
    }

    /// <summary>
    /// The crop-region options an arrange template switches on.
    /// </summary>
    public class ArrangeTemplateKeywords
    {
        public bool CropAnnotationOnly { get; set; }
        public bool RiserAnnotationInCropRegion { get; set; }
        public bool CropAnnotate90DegreeLeaderAngle { get; set; }
        public bool LargeAnnotationInCropRegion { get; set; }
        public string CropAnnotationActiveFrames { get; set; } = Helpers.Constants.N_A;
    }
}
