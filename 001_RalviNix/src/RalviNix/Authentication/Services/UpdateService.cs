/*
 * Asks an update endpoint whether a newer plugin build exists and turns the reply into a
 * VersionInfo. GetNewVersion calls GetUpdateInfo, which posts the plugin name, user id and current
 * version as JSON and deserializes the answer. A null reply, a failure flag, a fixed NextVersion
 * value or a version that is not newer all end the flow with null. Otherwise
 * ConvertIntoNewVersionModel copies the installer fields and fills the change log through
 * ReadChangeLogFile, which downloads the log into a folder under a user temp directory and returns
 * its text.
 */
using App.Resources2;
using RalviNix.Authentication.Constants;
using RalviNix.Authentication.Model;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace RalviNix.Authentication.Services
{
	public class UpdateService : IUpdateService
	{
		/// <summary>
		/// One client per service instance, reused by every GetUpdateInfo call, so its default
		/// headers carry over between calls.
		/// </summary>
		private readonly HttpClient _httpClient;

		public UpdateService()
		{
			_httpClient = new HttpClient();
		}

		public async Task<UpdateResponse> GetUpdateInfo(string pluginName, string loginUserId, string version)
		{
			try
			{
				var requestUrl = Url.Endpoints.Update;
				var dataModel = new UpdateRequest()
				{
					UserId = loginUserId,
					CurrentVersion = version,
					PluginName = pluginName,
				};
				var payload = JsonConvert.SerializeObject(dataModel);
				// The header is replaced on every call to the shared client, so repeated calls keep
				// a single value for it.
				_httpClient.DefaultRequestHeaders.Remove(StringResources.GetString152());
				_httpClient.DefaultRequestHeaders.Add(StringResources.GetString152(), global::Authentication.Client.AppInfo.A);
				var content = new StringContent(payload, Encoding.UTF8, StringResources.GetString153());
				using (var result = await _httpClient.PostAsync(requestUrl, content))
				{
					// A non-success status is logged with its body and reported as Success = false
					// instead of being deserialized.
					if (!result.IsSuccessStatusCode)
					{
						var receivedContent = await result.Content.ReadAsStringAsync();
						Serilog.Log.Information(StringResources.GetString163(), receivedContent);

						return new UpdateResponse()
						{
							Success = false
						};
					}

					var receivedContent2 = await result.Content.ReadAsStringAsync();
					return JsonConvert.DeserializeObject<UpdateResponse>(receivedContent2);
				}
			}
			catch (System.Exception ex)
			{
				Serilog.Log.Error(ex, StringResources.GetString164());
				// Any exception, such as a network or JSON error, yields null, which GetNewVersion
				// treats the same as a failed response.
				return null;
			}
		}

		public async Task<VersionInfo> GetNewVersion(string pluginName, string loginUserId, string version)
		{
			var updatedInfo = await GetUpdateInfo(pluginName, loginUserId, version);
			if (updatedInfo == null || updatedInfo.Success == false || updatedInfo.UpdateInfo?.NextVersion == StringResources.GetString161())
			{
				return null;
			}
			// When NextVersion does not parse, no comparison is made and the info is still
			// converted. Example: next 2.1.0 against current 2.0.5 goes on; 2.0.5 against 2.0.5
			// returns null.
			bool isNewerVersion = Version.TryParse(updatedInfo.UpdateInfo?.NextVersion ?? StringResources.GetString162(), out Version nextver);
			if (isNewerVersion)
			{
				var current = Version.Parse(version);
				if (!(nextver > current))
				{
					return null;
				}
			}
			var newInfo = await ConvertIntoNewVersionModel(updatedInfo);
			return newInfo;
		}

		private async Task<VersionInfo> ConvertIntoNewVersionModel(UpdateResponse response)
		{
			if (response.UpdateInfo != null)
			{
				var versionInfo = new VersionInfo();
				versionInfo.InstallerUrl = response.UpdateInfo.InstallerUrl;
				versionInfo.Version = response.UpdateInfo.NextVersion;
				versionInfo.ChangeLog = await ReadChangeLogFile(response.UpdateInfo);
				versionInfo.IsMandatory = response.UpdateInfo.IsMandatory;
				return versionInfo;
			}
			return null;
		}

		private string TempFolderPath
		{
			get
			{
				// The first user-level variable is read first, and the second is used when it is
				// null or empty; the subfolder is created on each access if it is absent.
				string tempFolderPath = Environment.GetEnvironmentVariable(StringResources.GetString156(), EnvironmentVariableTarget.User);
				if (string.IsNullOrEmpty(tempFolderPath))
				{
					tempFolderPath = Environment.GetEnvironmentVariable(StringResources.GetString157(), EnvironmentVariableTarget.User);
				}
				var folderPath = Path.Combine(tempFolderPath, StringResources.GetString158());
				if (!Directory.Exists(folderPath))
				{
					Directory.CreateDirectory(folderPath);
				}
				return folderPath;
			}
		}
		private async Task<string> ReadChangeLogFile(UpdateInfo updateInfo)
		{
			using (WebClient webClient = new WebClient())
			{
				string folderPath = Path.GetFullPath(TempFolderPath);
				string path = Path.GetFullPath(Path.Combine(folderPath, StringResources.GetString159() + updateInfo.NextVersion + StringResources.GetString160()));
				// The trailing separator makes the prefix match only paths inside the folder, so a
				// NextVersion whose segments resolve outside it throws before any download.
				string folderPrefix = folderPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
				if (!path.StartsWith(folderPrefix, StringComparison.OrdinalIgnoreCase))
				{
					throw new InvalidOperationException("The change log file name is not valid.");
				}
				await webClient.DownloadFileTaskAsync(new Uri(updateInfo.ChangeLogUrl), path);
				return File.ReadAllText(path);
			}
		}
	}
}
