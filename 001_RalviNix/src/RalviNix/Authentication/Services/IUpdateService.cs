/*
 * Fetches update information and new version details asynchronously for a plugin, keyed by plugin
 * name, login user id and the current version string.
 */
using RalviNix.Authentication.Model;
using Newtonsoft.Json;
using Serilog;
using System.Threading.Tasks;
using RalviNix.Authentication.Infrastructure;

namespace RalviNix.Authentication.Services
{
    public interface IUpdateService
    {
        Task<UpdateResponse> GetUpdateInfo(
            string pluginName, string loginUserId, string version);

        Task<VersionInfo> GetNewVersion(
            string pluginName, string loginUserId, string version);
    }
}
