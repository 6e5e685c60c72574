namespace RalviNix.CopilotPlugin.Services.RevitServer;

/// <summary>
/// One route IRevitHttpServer.Serve answers, from IRevitApiRoutes.Routes.
/// </summary>
internal class ApiRoute
{
}
