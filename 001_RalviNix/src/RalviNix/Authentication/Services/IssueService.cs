using System;
using Authentication.Client;
using RalviNix.Authentication.Constants;
using RalviNix.Authentication.Infrastructure;
using RalviNix.Authentication.Model;
using Newtonsoft.Json;
using Serilog;
using Url = RalviNix.Authentication.Constants.Url;

namespace RalviNix.Authentication.Services
{
    /// <summary>
    /// Sends problem reports. Unlike AuthenticationService, failures come back as false rather than
    /// as exceptions, although transport errors from the handler still propagate.
    /// </summary>
    public class IssueService : IIssueService, IDisposable
    {
        private readonly IHttpHandler _httpClient;


        /// <summary>
        /// Initial an instance of <see cref="IssueService"/>
        /// </summary>
        public IssueService()
        {
            _httpClient = new HttpClientService();
        }

        private IssueRequest Issue(string pluginName, string loginUserId, string message, byte[] attachment)
        {
            return new IssueRequest
            {
                Plugin = pluginName,
                Message = message,
                LoginUserId = loginUserId,
                Attachment = attachment != null ? Convert.ToBase64String(attachment) : string.Empty,
            };
        }

        /// <summary>
        /// Send issue report to server
        /// </summary>
        /// 
        /// <param name="pluginName">Plugin's name</param>
        /// <param name="loginUserId">vendor's id</param>
        /// <param name="message">User's description</param>
        /// <param name="attachment">User's attachment</param>
        /// 
        /// <returns>True if user report successful, otherwise False.</returns>
        public bool SendIssue(string pluginName, string loginUserId, string message, byte[] attachment)
        {
            var result = Issue(pluginName, loginUserId, message, attachment);
            var json = JsonConvert.SerializeObject(result);
            _httpClient.AddRequestHeader("X-API-KEY", AppInfo.A);
            var postBody = new System.Net.Http.StringContent(json, System.Text.Encoding.UTF8, "application/json");
            using (var response = _httpClient.Post(Url.Endpoints.Issue, postBody))
            {
                if (!response.IsSuccessStatusCode)
                {
                    // The response body is logged for diagnosis; the caller only gets false.
                    Log.Information("An error occurred while connecting to server. - {m}", response.Content.ReadAsStringAsync().Result);
                }

                return response.IsSuccessStatusCode;
            }
        }

        /// <summary>
        /// Send issue report to server
        /// </summary>
        /// 
        /// <param name="pluginName">Plugin's name</param>
        /// <param name="loginUserId">vendor's id</param>
        /// <param name="message">User's description</param>
        /// <param name="exception">User's attachment</param>
        /// 
        /// <returns>True if user report, otherwise False.</returns>
        public bool SendIssue(string pluginName, string loginUserId, string message, Exception exception)
        {
            // The exception is serialized to JSON and then sent UTF-8 encoded as the attachment,
            // so the server receives base64 of that JSON.
            var serializedException = JsonConvert.SerializeObject(exception);

            var encoding = new System.Text.UTF8Encoding();
            var serializedBytes = encoding.GetBytes(serializedException);

            return SendIssue(pluginName, loginUserId, message, serializedBytes);
        }

        /// <summary>
        /// Release resources 
        /// </summary>
        public void Dispose() =>
            this._httpClient?.Dispose();
    }
}
