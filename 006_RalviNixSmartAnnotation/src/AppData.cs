namespace RalviNix.SmartAnnotation
{
    /// <summary>
    /// Identity of the add-in as its manifest (RalviNix.SmartAnnotation.addin) registers it.
    /// </summary>
    public class AppData
    {
        public static AppData Current { get; } = new AppData();

        /// <summary>
        /// The AddInId of the manifest; setting templates are saved with it as their version.
        /// </summary>
        public string AddInId => "0a50cd6e-3627-4bc5-b70c-013747be7df0";
    }
}
