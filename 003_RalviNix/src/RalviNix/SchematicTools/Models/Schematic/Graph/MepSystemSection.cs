/*
 * Holds per-section values for one schematic node, such as airflow, velocity, size, length and
 * losses; the node is fixed at construction, while every value stays settable.
 */
namespace RalviNix.SchematicTools.Models.Schematic.Graph
{
    public class MepSystemSection
    {
        private readonly ISchematicNode _schematicNode;
        public MepSystemSection(ISchematicNode schematicNode)
        {
            _schematicNode = schematicNode;
        }

        public ISchematicNode SchematicNode => _schematicNode;
        public double Velocity { get; set; }
        public double Area { get; set; }
        public string Size { get; set; }
        public double Airflow { get; set; }
        public double KValue { get; set; }
        public double EquipmentLoss { get; set; }
        public double Length { get; set; }
        public string Title { get; set; }
        public double HydraulicDiameter { get; set; }
        public string Category { get; set; }
    }
}
