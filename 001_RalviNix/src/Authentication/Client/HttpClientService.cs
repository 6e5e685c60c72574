/*
 * Wraps a single HttpClient and makes GET and POST block until they finish. Headers set through
 * AddRequestHeader go with every later request from this instance.
 */
using System;
using System.Linq;
using System.Net.Http;
using RalviNix.Authentication.Infrastructure;

namespace Authentication.Client
{
    class HttpClientService: IHttpHandler, IDisposable
    {
        private readonly HttpClient _handler;

        public HttpClientService()
        {
            _handler = new HttpClient();        
        }

        public HttpResponseMessage Get(string url)
        {
           // Blocking on Result wraps any request failure in an AggregateException, not the
           // original exception.
           return _handler.GetAsync(url).Result;

        }

        public HttpResponseMessage Post(string url, HttpContent content)
        {
            return _handler.PostAsync(url, content).Result;
        }
       
        public void AddRequestHeader(string key, string value)
        {
            // If the key is already present, its value is kept, so a later call cannot replace it.
            if (!_handler.DefaultRequestHeaders.Any(f => f.Key == key))
            {
                _handler.DefaultRequestHeaders.Add(key, value);
            }
          
        }

        public void Dispose()
        {
            _handler?.Dispose();
        }
    }
}
