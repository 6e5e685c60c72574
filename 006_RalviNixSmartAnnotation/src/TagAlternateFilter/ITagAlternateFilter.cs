/*
 * A named filter that takes a tag, its graph node and the tag settings and returns an
 * AlternateFilterResult.
 */
using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.Graph;

using QuikGraph;

namespace RalviNix.SmartAnnotation.TagAlternateFilter
{
    internal interface ITagAlternateFilter
    {
        string Name { get; }
        AlternateFilterResult AllowElement(ITagProxy tag, IGraphNode node, TagSettingModel tagSettings);
    }
}
