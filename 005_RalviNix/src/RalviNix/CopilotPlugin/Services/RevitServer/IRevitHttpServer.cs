namespace RalviNix.CopilotPlugin.Services.RevitServer;

internal interface IRevitHttpServer
{
    /// <summary>
    /// The exact prefix the listener is bound to (e.g. "http://localhost:7791/"), or null if no
    /// listener could be started. Only meaningful after Serve() has returned.
    /// </summary>
    string BoundPrefix { get; }

    /// <summary>
    /// Per-launch bearer token required on every HTTP request other than the health check.
    /// </summary>
    string ServerToken { get; }

    /// <summary>
    /// Read BoundPrefix only after this returns, and handle null when no listener could be bound.
    /// </summary>
    void Serve(IRevitApiRoutes revitApiRoutes);

    void Stop();
}
