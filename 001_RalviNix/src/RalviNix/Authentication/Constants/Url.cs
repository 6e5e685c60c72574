using System;
using System.Configuration;

namespace RalviNix.Authentication.Constants
{
    /// <summary>
    /// Addresses of RalviNix's web server. The base address comes from the appSettings key
    /// "RalviNix.ServerUrl" of the host's config; unset, it is this machine (stubs/Server).
    /// </summary>
    public static class Url
    {
        private static readonly string Server = (ConfigurationManager.AppSettings["RalviNix.ServerUrl"] ?? "http://127.0.0.1:5080/").TrimEnd('/') + "/";

        public static class Endpoints
        {
            public static readonly string Usage = Server + "api/usage";
            public static readonly string Issue = Server + "api/issue";
            public static readonly string Update = Server + "api/update";
        }

        public static class Website
        {
            public static readonly Uri RecoverPassword = new Uri(Server + "account/recover-password");
            public static readonly Uri Register = new Uri(Server + "account/register");
            public static readonly Uri Terms = new Uri(Server + "terms");
            public static readonly Uri Privacy = new Uri(Server + "privacy");
            public static readonly Uri Purchase = new Uri(Server + "purchase");
            public static readonly Uri ContactUs = new Uri(Server + "contact-us");
        }
    }
}
