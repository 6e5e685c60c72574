/*
 * Base contract giving an API object a string Id; IApiCallback extends it.
 */
namespace RalviNix.ElectronLib.Api;

internal interface IApiTrackingIdentity
{
    string Id { get; }
}
