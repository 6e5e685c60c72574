/*
 * Bundles three crop-region options, two booleans and one string, whose format is not checked
 * here.
 */
namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class CropRegionSettingModel
    {
        public bool CropAnnotate90DegreeLeaderAngle { get; set; }
        public string CropAnnotationActiveFrames { get; set; }
        public bool LargeAnnotationInCropRegion { get; set; }
    }
}
