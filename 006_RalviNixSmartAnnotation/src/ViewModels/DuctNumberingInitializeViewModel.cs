namespace RalviNix.SmartAnnotation.ViewModels
{
    /// <summary>
    /// Texts of the warning shown when no duct type is selected for numbering.
    /// </summary>
    public class DuctNumberingInitializeViewModel
    {
        public string Title() => Properties.Resources.DuctNumberingHeader;

        public string NoTypeMessage() => Properties.Resources.DuctNumberingNoTypeMessage;
    }
}
