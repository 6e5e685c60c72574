namespace RalviNix.SmartAnnotation.ViewModels
{
    /// <summary>
    /// Locates the licence agreement text embedded in the add-in's assembly.
    /// </summary>
    public class LicenseAgreementViewModel
    {
        /// <summary>
        /// The manifest name of the agreement after the assembly name.
        /// </summary>
        public string NamespaceName() => ".Resources.LicenseAgreement.rtf";
    }
}
