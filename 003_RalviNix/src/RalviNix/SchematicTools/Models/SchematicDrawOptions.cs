/*
 * Settings for drawing a schematic: flow arrows and parameter labels start off, and flow direction
 * starts as Forward.
 */
namespace RalviNix.SchematicTools.Models
{
    public class SchematicDrawOptions
    {
        public bool ShowFlowArrows { get; set; }
        public FlowDirection FlowDirection { get; set; }
        public bool ShowParameterLabel { get; set; }

        public SchematicDrawOptions()
        {
            FlowDirection = FlowDirection.Forward;
        }
    }
}
