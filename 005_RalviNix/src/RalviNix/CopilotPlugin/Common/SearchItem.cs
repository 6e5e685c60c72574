namespace RalviNix.CopilotPlugin.Common;

/// <summary>
/// One hit of an ISearchResult.
/// </summary>
public class SearchItem<T>
{
}
