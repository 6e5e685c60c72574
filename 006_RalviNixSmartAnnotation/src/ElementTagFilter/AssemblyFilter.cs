/*
 * Tag filter that lets an element through when the tag setting allows tagging inside assemblies,
 * or when the element belongs to no assembly.
 */
using Autodesk.Revit.DB;
using RalviNix.SmartAnnotation.Models;
using Resources = RalviNix.SmartAnnotation.Properties.Resources;

namespace RalviNix.SmartAnnotation.ElementTagFilter;

internal class AssemblyFilter : IElementTagFilter
{
  public string Name { get; } = Resources.AssemblyFilterLabel;

  public bool AllowElement(Element element, TagSettingModel tagSetting)
  {
    // An invalid AssemblyInstanceId means the element is not part of any assembly, so it passes
    // whatever the setting says.
    return tagSetting.TagElementInAssembly || element.AssemblyInstanceId == ElementId.InvalidElementId;
  }
}
