/*
 * Exposes a read-only list of ApiRoute entries; IRevitHttpServer.Serve takes this interface.
 */
using System.Collections.Generic;

namespace RalviNix.CopilotPlugin.Services.RevitServer;

internal interface IRevitApiRoutes
{
    IReadOnlyList<ApiRoute> Routes { get; }
}
