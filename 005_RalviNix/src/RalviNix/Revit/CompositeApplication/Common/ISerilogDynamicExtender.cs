/*
 * Same three Serilog registration methods as ISerilogDefaultExtender, declared as a distinct type.
 */
using Serilog.Core;

namespace RalviNix.Revit.CompositeApplication.Common;

public interface ISerilogDynamicExtender
{
    void RegisterSink(ILogEventSink sink);

    void RegisterEnricher(ILogEventEnricher enricher);

    void RegisterFilter(ILogEventFilter filter);
}
