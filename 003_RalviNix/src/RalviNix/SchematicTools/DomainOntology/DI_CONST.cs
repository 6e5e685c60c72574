namespace RalviNix.SchematicTools.DomainOntology
{
    /// <summary>
    /// Binding paths of the run table's columns: properties of a run section.
    /// </summary>
    public static class DI_CONST
    {
        /// <summary>
        /// Several constants share one path and so bind the same property. Each value must name a
        /// property of a run section, or its column stays empty.
        /// </summary>
        public const string IR_HVAC_VOLEMTRYFLOW = "Airflow";
        public const string IR_HVAC_AFDA = "Airflow";
        public const string IR_HVAC_AIRFLOW = "Airflow";
        public const string IR_HVAC_MAXVEL = "Velocity";
        public const string IR_HVAC_PLANNEDLENGTH = "Length";
        public const string IR_HVAC_DUCTLENGTH = "Length";
        public const string IR_HVAC_DUCTAREA = "Area";
        public const string IR_HVAC_PRESSLOSS = "TotalPressureDrop";
        public const string IR_HVAC_TEMPERATURE = "VelocityPressure";
        public const string IR_HVAC_UPDATED = "FittingPressureDrop";
        public const string IR_HVAC_NOTES = "Title";
    }
}
