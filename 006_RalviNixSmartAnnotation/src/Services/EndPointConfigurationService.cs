/*
 * Keeps a list of API endpoints persisted as JSON in a fixed file under the temp folder. It copies
 * the chosen endpoint's URL, async flag and backend version into the configuration service. The
 * list is loaded once in the constructor and held in memory; only AddNewEndpoint writes it back to
 * disk. AddNewEndpoint makes the added entry the single default. ConfigureDefaultEndpoint pushes
 * the flagged default into configuration. GetDefaultEndPoint builds an unsaved entry from
 * configuration when no entry is flagged.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using RalviNix.SmartAnnotation.Constant;

namespace RalviNix.SmartAnnotation.Services
{
    internal class EndPointConfigurationService
    {
        private readonly ISanoConfigurationService _configurationService;
        private readonly string _endPointsListFilePath;
        private List<ApiEndPoint> _endPoints;

        public EndPointConfigurationService(ISanoConfigurationService configurationService)
        {
            _configurationService = configurationService;
            _endPointsListFilePath = System.IO.Path.Combine(RalviNix.SmartAnnotation.Constant.Path.TempFolderPath, "EndpointsList.json");
            _endPoints = LoadEndpoints();
        }

        private List<ApiEndPoint> LoadEndpoints()
        {
            // A missing file is read as an empty string, and a null deserialization result becomes
            // an empty list, so the field is non-null after construction; malformed JSON throws
            // out of the constructor.
            string endpointsConfigFileJson = File.Exists(_endPointsListFilePath) ? File.ReadAllText(_endPointsListFilePath) : string.Empty;
            var endpoints = JsonConvert.DeserializeObject<List<ApiEndPoint>>(endpointsConfigFileJson);
            return endpoints ?? new List<ApiEndPoint>();
        }

        public void AddNewEndpoint(string url, string version, bool async)
        {
            var endPoint = new ApiEndPoint
            {
                Default = true,
                Async = async,
                Url = url,
                BackendVersion = string.IsNullOrWhiteSpace(version) ? null : version,
            };

            // Configuration is updated before the list and file, so it changes even if writing the
            // file fails.
            _configurationService.SetConfig(ConfigKey.ApiUrl, endPoint.Url);
            _configurationService.SetConfig(ConfigKey.AsyncApiCall, endPoint.Async.ToString());
            _configurationService.SetConfig(ConfigKey.BackendVersion, endPoint.BackendVersion);

            // Entries are matched by exact, case-sensitive URL. For example, with [A(default), B],
            // adding B again removes the old B, clears A's flag and appends the new B, giving [A,
            // B(default)].
            var endpoint = _endPoints.FirstOrDefault(t => t.Url == endPoint.Url);
            if (endpoint != null)
                _endPoints.Remove(endpoint);
            _endPoints.ForEach(e => e.Default = false);
            _endPoints.Add(endPoint);
            var configJson = JsonConvert.SerializeObject(_endPoints);
            // The whole list is rewritten to the file each time, replacing earlier contents.
            File.WriteAllText(_endPointsListFilePath, configJson);
        }

        public void ConfigureDefaultEndpoint()
        {
            // If the file flagged several entries as default, the first one in list order wins.
            var endPoint = _endPoints.FirstOrDefault(e => e.Default);
            if (endPoint == null)
                return;

            _configurationService.SetConfig(ConfigKey.ApiUrl, endPoint.Url);
            _configurationService.SetConfig(ConfigKey.AsyncApiCall, endPoint.Async.ToString());
            _configurationService.SetConfig(ConfigKey.BackendVersion, endPoint.BackendVersion);
        }

        public List<ApiEndPoint> GetEndpoints()
        {
            // The live list is returned, so a caller's changes alter in-memory state but reach the
            // file only on the next AddNewEndpoint.
            return _endPoints;
        }

        public ApiEndPoint GetDefaultEndPoint()
        {
            var endPoint = _endPoints.FirstOrDefault(e => e.Default);
            if (endPoint != null)
                return endPoint;
          
            // The fallback entry is built from current configuration and is not added to the list,
            // so Default and ActivateLiteMode stay false.
            endPoint = new ApiEndPoint();
            endPoint.Url = _configurationService.GetConfig(ConfigKey.ApiUrl);
            endPoint.Async = _configurationService.GetConfig<bool>(ConfigKey.AsyncApiCall);
            endPoint.BackendVersion = _configurationService.GetConfig(ConfigKey.BackendVersion);
            return endPoint;
        }
    }
}
