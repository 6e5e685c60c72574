using System.Threading.Tasks;

namespace RalviNix.ElectronLib.Api;

/// <summary>
/// Represents a callback to a singular JavaScript method callback.
/// </summary>
internal interface IApiCallback : IApiTrackingIdentity
{
    /// <summary>
    /// Because of params, a call with no arguments passes an empty array, not null.
    /// </summary>
    void Execute(params object[] args);

    Task ExecuteAsync(params object[] args);
}
