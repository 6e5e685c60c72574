namespace RalviNix.SchematicTools.Exporters
{
    /// <summary>
    /// Property containing values to be exported for each schematic node
    /// </summary>
    public interface IExportProperty
    {
        /// <summary>
        /// Exported property heading
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Return exported property value
        /// </summary>
        /// <param name="instance">Exported object instance</param>
        string GetValue(object instance);
    }
}
