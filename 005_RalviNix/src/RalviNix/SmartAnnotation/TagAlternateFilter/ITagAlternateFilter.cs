using RalviNix.SmartAnnotation.Models;
using RalviNix.SmartAnnotation.Models.Graph;

namespace RalviNix.SmartAnnotation.TagAlternateFilter
{
    /// <summary>
    /// Interface for alternate filters that control whether a tag should re-render when RalviNix_TagAlternate is true.
    /// Implementations must be stateless with respect to UI — only operate on model data.
    /// </summary>
    interface ITagAlternateFilter
    {
        string Name { get; }

        AlternateFilterResult AllowElement(ITagProxy tag, IGraphNode node, TagSettingModel tagSettings);
    }

    /// <summary>
    /// Skip means the filter's option is off and it takes no part. Pass and Fail are its verdicts,
    /// and in the filters here only Fail carries a Reason.
    /// </summary>
    enum AlternateFilterState
    {
        Skip,
        Pass,
        Fail
    }

    struct AlternateFilterResult
    {
        public AlternateFilterState State { get; }
        public string Reason { get; }
        public AlternateFilterResult(AlternateFilterState state, string reason)
        {
            State = state;
            Reason = reason;
        }
    }
}
