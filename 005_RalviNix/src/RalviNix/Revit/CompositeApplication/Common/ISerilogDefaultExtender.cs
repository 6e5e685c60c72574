/*
 * Collects Serilog sinks, enrichers and filters; its members match ISerilogDynamicExtender's one
 * for one.
 */
using Serilog.Core;

namespace RalviNix.Revit.CompositeApplication.Common;

public interface ISerilogDefaultExtender
{
    void RegisterSink(ILogEventSink sink);

    void RegisterEnricher(ILogEventEnricher enricher);

    void RegisterFilter(ILogEventFilter filter);
}
