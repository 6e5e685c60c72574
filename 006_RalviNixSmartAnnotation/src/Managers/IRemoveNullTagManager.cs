/*
 * Three tag-removal operations over sequences of tag ids; only RemoveNullTags also takes a
 * SettingTemplateModel, and the others act on the ids alone.
 */
using Autodesk.Revit.DB;

using RalviNix.SmartAnnotation.Models;

using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Managers
{
    public interface IRemoveNullTagManager
    {
        void RemoveNullTags(IEnumerable<ElementId> tagIds, SettingTemplateModel settingTemplate);
        void RemoveNullTagsFromDocument(IEnumerable<ElementId> tagIds);
        void RemoveTags(IEnumerable<ElementId> tagIds);
    }
}
