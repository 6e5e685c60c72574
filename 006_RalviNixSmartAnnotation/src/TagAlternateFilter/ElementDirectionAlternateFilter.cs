namespace RalviNix.SmartAnnotation.TagAlternateFilter
{
    using RalviNix.SmartAnnotation.Models;
    using RalviNix.SmartAnnotation.Models.Graph;
    using RalviNix.SmartAnnotation.Properties;
    using System;
    using System.Collections.Generic;
    using Autodesk.Revit.DB;

    /// <summary>
    /// Repeats a tag where the run turns: an element passes when its direction differs from the
    /// direction of the last element that passed for the same tag settings.
    /// </summary>
    internal class ElementDirectionAlternateFilter : ITagAlternateFilter
    {
        private readonly Dictionary<TagSettingModel, UV> _lastDirections = new Dictionary<TagSettingModel, UV>();

        public string Name => Resources.ElementDirectionAlternateFilterTitle;

        public AlternateFilterResult AllowElement(ITagProxy tag, IGraphNode node, TagSettingModel tagSettings)
        {
            if (!tagSettings.AlternateElementDirection)
            {
                return new AlternateFilterResult(AlternateFilterState.Skip);
            }

            if (node.Direction == null)
            {
                return new AlternateFilterResult(AlternateFilterState.Fail, Strings.UnknownPipeOrientationError);
            }

            // Opposite directions count as the same direction.
            if (_lastDirections.TryGetValue(tagSettings, out var last)
                && Math.Abs(Math.Abs(last.Normalize().DotProduct(node.Direction.Normalize())) - 1) < 1e-3)
            {
                return new AlternateFilterResult(AlternateFilterState.Fail, Resources.ElementDirectionAlternateFilterTitle);
            }

            _lastDirections[tagSettings] = node.Direction;
            return new AlternateFilterResult(AlternateFilterState.Pass);
        }
    }
}
