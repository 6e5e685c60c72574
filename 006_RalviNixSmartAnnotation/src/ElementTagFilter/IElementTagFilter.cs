/*
 * AllowElement judges one element against a TagSettingModel, and Name labels the filter.
 */
using Autodesk.Revit.DB;

using RalviNix.SmartAnnotation.Models;

namespace RalviNix.SmartAnnotation.ElementTagFilter
{
    internal interface IElementTagFilter
    {
        string Name { get; }
        bool AllowElement(Element element, TagSettingModel tagSetting);
    }
}
