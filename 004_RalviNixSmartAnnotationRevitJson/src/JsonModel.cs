/*
 * Gathers everything about one view in a single object: the crop rectangles, the view axes and
 * scale, the element, dimension and text-note lists, and the tag and arrangement settings. The
 * constructor creates four of the lists empty, and the other references start null.
 */
using RalviNix.SmartAnnotation.RevitJsonModels;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.RevitJsonModels
{
    public class JsonModel
    {
        public string LoginUserId { get; set; }
        public AnnotationCropModel AnnotationCrop { get; set; }
        public AnnotationCropModel ViewCrop { get; set; }
        public ViewDirectionModel ViewDirections { get; set; }
        public int ViewScale { get; set; }
        public List<ElementJsonModel> Elements { get; set; }
        public List<TagSettingModel> TagSettings { get; set; }
        public List<DimensionJsonModel> Dimensions { get; set; }
        public List<TextNoteJsonModel> TextNotes { get; set; }
        public CropRegionSettingModel ArrangeTemplate { get; set; }
        public List<ElementTypeModel> ElementTypesToIgnore { get; set; }
        public List<string> MaskFamilyTypes { get; set; }


        /// <summary>
        /// Only Elements, TagSettings, Dimensions and TextNotes are created here;
        /// ElementTypesToIgnore, MaskFamilyTypes, both crops, ViewDirections and ArrangeTemplate
        /// stay null, so readers must check them.
        /// </summary>
        public JsonModel()
        {
            Elements = new List<ElementJsonModel>();
            TagSettings = new List<TagSettingModel>();
            Dimensions = new List<DimensionJsonModel>();
            TextNotes = new List<TextNoteJsonModel>();
        }
    }
}
