/*
 * Contract for an indexed search entry, identified only by a string Id.
 */
namespace RalviNix.CopilotPlugin.Common.FullIndexSearch;

public interface ISearchDocument
{
    string Id { get; }
}
