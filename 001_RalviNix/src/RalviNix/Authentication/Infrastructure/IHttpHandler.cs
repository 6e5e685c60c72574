/*
 * Abstracts synchronous HTTP work so callers can send GET and POST requests and attach request
 * headers.
 */
using System;
using System.Net.Http;

namespace RalviNix.Authentication.Infrastructure
{
    public interface IHttpHandler : IDisposable
    {
        HttpResponseMessage Get(string url);

        HttpResponseMessage Post(string url, HttpContent content);

        /// <summary>
        /// Adds a header by key and value.
        /// </summary>
        void AddRequestHeader(string key, string value);
    }
}
