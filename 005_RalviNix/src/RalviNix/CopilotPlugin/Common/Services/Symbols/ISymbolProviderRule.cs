/*
 * Pairs a target Type with a predicate that tests whether an object matches.
 */
using System;

namespace RalviNix.CopilotPlugin.Common.Services.Symbols;

public interface ISymbolProviderRule
{
    Type TargetType { get; }

    bool IsMatch(object item);
}
