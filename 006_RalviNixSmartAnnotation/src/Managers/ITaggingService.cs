/*
 * Run tags along graph runs of IGraphNode, using a setting template and a visibility filter, and
 * returns a TaggingResult.
 */
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.Graph;
using System.Collections.Generic;

namespace RalviNix.SmartAnnotation.Managers
{
    public interface ITaggingService
    {
        TaggingResult Run(IList<GraphRun<IGraphNode>> graphPaths, SettingTemplateModel settingTemplate, IVisibleElementsFilter visibleElementsFilter);
    }
}
