namespace RalviNix.SmartAnnotation.RevitJsonModels;

/// <summary>
/// ArrangeTemplateId is null when no template is recorded, which is distinct from every id.
/// </summary>
public class ProjectSettings
{
    public string DefaultSettingTemplate { get; set; }

    /// <summary>
    /// Dim template that was used while running current request.
    /// </summary>
    public int? ArrangeTemplateId { get; set; }
}
