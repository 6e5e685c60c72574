using System;
using System.ComponentModel;
using System.Reflection;
using App.Resources2;
using RalviNix.Authentication.Constants;
using RalviNix.Authentication.Infrastructure;
using RalviNix.Authentication.Model;
using RalviNix.Authentication.Services;
using RalviNix.Authentication.Views;
using RalviNix.Authentication.Views.ViewModel;
using Newtonsoft.Json;
using Serilog;
using Url = RalviNix.Authentication.Constants.Url;

namespace Authentication.Client
{
    /// <summary>
    /// Provides an interface for user's authentication 
    /// </summary>
    internal class AuthenticationService : IAuthenticationService, IDisposable
    {
        /// <summary>
        /// Used as the plugin name in every request built from credentials or the sign-up model.
        /// </summary>
        private readonly string _name;
        private readonly string _version;
        private readonly string _vendorId;
        /// <summary>
        /// Not readonly so that Create can swap in its own handler after the constructor has built
        /// the default one.
        /// </summary>
        private IHttpHandler _httpClient;
        /// <summary>
        /// Sent in place of a missing username or password, so the request never carries a null for
        /// those fields.
        /// </summary>
        private const string NotAvailable = "???";
        private AuthenticationResponse _response;

        /// <summary>
        /// Website's userid which is the owner of the plugin
        /// </summary>
        public string LoginUserId => _vendorId;

        /// <summary>
        /// Response of the last request
        /// </summary>
        public AuthenticationResponse Response
        {
            // Each request overwrites this, and a failed request sets a failure message here
            // before the exception is rethrown, so callers can read the reason inside their catch
            // block.
            get => _response;
            private set => _response = value;
        }

        /// <summary>
        /// Initial an instance of <see cref="AuthenticationService"/>
        /// </summary>
        /// 
        /// <param name="name">Ribbon tab's name</param>
        /// <param name="version">Plugin's version</param>
        /// <param name="vendorId">Website's userid which is the owner of the plugin</param>
        public AuthenticationService(string name, string version, string vendorId)
        {
            _name = name;
            _version = version;
            _vendorId = vendorId;
            // Create replaces this handler straight after construction; the default one is then
            // never disposed by this class.
            _httpClient = new HttpClientService();
        }

        /// <summary>
        /// Postpone instance initializing 
        /// </summary>
        /// 
        /// <param name="name">Ribbon tab's name</param>
        /// <param name="version">Plugin's version</param>
        /// <param name="vendorId">Website's userid which is the owner of the plugin</param>
        /// <param name="httpHandler">Special http handler</param>
        /// 
        /// <returns>An instance of <see cref="AuthenticationService"/></returns>
        public static AuthenticationService Create(string name, string version, string vendorId, IHttpHandler httpHandler) =>
            new AuthenticationService(name, version, vendorId) { _httpClient = httpHandler };

        /// <summary>
        /// Validate user with given username and password
        /// </summary>
        /// 
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        /// 
        /// <returns>True if user is validate also raise exceptions if there are any error in process, otherwise False.</returns>
        /// <exception cref="HttpFailureException">Returns server's error</exception>
        /// <exception cref="Exception">Returns exception error</exception>
        public bool Login(string username, string password) =>
            Authenticate(username, password, AuthenticationAction.SignIn);


        /// <summary>
        /// Checks a stored token with the server, echoing back its plugin name, expiry and
        /// signature. Returns false when the server's message is anything other than "SUCCESSFUL",
        /// compared without regard to case. A null token throws before any request is sent.
        /// </summary>
        public bool Verify(AuthenticationResponse token)
        {
            // The plugin version goes in the Username field here, as it does in every request this
            // class builds.
            AuthenticationRequest request = new AuthenticationRequest
            {
                PluginName = token.PluginName,
                CreateTime = DateTime.Now,
                LoginUserId = _vendorId,
                Username = _version,
                ShopifyUsername = token.ShopifyUsername ?? NotAvailable,
                ValidateUntil = token.ValidUntil.ToString("dd-MM-yyyy h:mm:ss tt"),
                Signature = token.Signature,
                Action = Action(AuthenticationAction.Verify)
            };

            // Both catch blocks leave a failure message in Response and then rethrow, so callers
            // get the exception and the message together.
            try
            {
                string jsonResult = Post(request);
                Response = JsonConvert.DeserializeObject<AuthenticationResponse>(jsonResult);
                // If the server sends a body with no message, this throws a
                // NullReferenceException; the general catch then reports it as mal-formatted data.
                return Response.Message.ToUpper() == "SUCCESSFUL";
            }
            catch (HttpFailureException ex)
            {
                Log.Error(ex, "An error occurred while connecting to server.");
                Response = new AuthenticationResponse() { Message = ex.ReasonPhrase };
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "An error occurred while process the request.");
                Response = new AuthenticationResponse() { Message = "Received data is mal-formatted" };
                throw;
            }
        }

        /// <summary>
        /// Signup a new user
        /// </summary>
        /// 
        /// <param name="model">Signup information model</param>
        /// 
        /// <returns>True if user is validate also raise exceptions if there are any error in process, otherwise False.</returns>
        /// <exception cref="HttpFailureException">Returns server's error</exception>
        /// <exception cref="Exception">Returns exception error</exception>
        public bool SignUp(SignUpViewModel model)
        {
            // Sign-up follows the same rules as Authenticate. The only difference is that the
            // request also carries the model's profile fields.
            try
            {
                AuthenticationRequest request = CreateAuthenticationRequest(model);
                string jsonResult = Post(request);
                Response = JsonConvert.DeserializeObject<AuthenticationResponse>(jsonResult);
                return Response.Message.ToUpper() == "SUCCESSFUL";
            }
            catch (HttpFailureException ex)
            {
                Log.Error(ex, "An error occurred while process the request.");
                Response = new AuthenticationResponse() { Message = ex.ReasonPhrase };
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "An error occurred while process the request.");
                Response = new AuthenticationResponse() { Message = "Received data is mal-formatted" }; 
                throw;
            }
        }

        /// <summary>
        /// Log off a user 
        /// </summary>
        /// 
        /// <param name="username">Username's email</param>
        /// 
        /// <returns>True if user successful log off from application, otherwise False.</returns>
        /// <exception cref="HttpFailureException">Returns server's error</exception>
        /// <exception cref="Exception">Returns exception error</exception>
        public bool Logout(string username) =>
            Authenticate(username ?? NotAvailable, NotAvailable, AuthenticationAction.SignOut);

        /// <summary>
        /// The password travels in ShopifyPassword. Sign-out passes "???" here because the server
        /// only needs the username.
        /// </summary>
        private AuthenticationRequest CreateAuthenticationRequest(string username, string password, AuthenticationAction authenticationAction) =>    
            new AuthenticationRequest
            {
                PluginName = _name,
                CreateTime = DateTime.Now,
                ShopifyPassword = password,
                ShopifyUsername = username,
                Username = _version,
                LoginUserId = _vendorId,
                Action = Action(authenticationAction)
            };

        private AuthenticationRequest CreateAuthenticationRequest(SignUpViewModel model) =>
            new AuthenticationRequest
            {
                PluginName = _name,
                CreateTime = DateTime.Now,
                ShopifyPassword = model.Password,
                ShopifyUsername = model.Email,
                FirstName = model.FirstName,
                LastName = model.LastName,
                Phone = model.Phone,
                Company = model.Company,
                Username = _version,
                LoginUserId = _vendorId,
                Action = Action(AuthenticationAction.SingUp)
            };

        /// <summary>
        /// Get the description of an action
        /// </summary>
        /// 
        /// <param name="action">Authentication's action</param>
        /// 
        /// <returns>Description of the action</returns>
        private string Action(Enum action)
        {
            // The server gets the action's Description text, not the enum name. Every
            // AuthenticationAction value used here needs a DescriptionAttribute, or the call
            // throws.
            var attribute = Attribute.GetCustomAttribute(action.GetType().GetField(action.ToString()), typeof(DescriptionAttribute)) as DescriptionAttribute;
            if (attribute != null)
            {
                return attribute.Description;
            }

            // Reached only when the enum value has no DescriptionAttribute.
            throw new ArgumentException(StringResources.GetString149(), StringResources.GetString151());
        }

        /// <summary>
        /// Request to server
        /// </summary>
        /// 
        /// <param name="username">Username's email</param>
        /// <param name="password">Password</param>
        /// <param name="authenticationAction">Authentication's action</param>
        /// 
        /// <returns>True if user is validate also raise exceptions if there are any error in process, otherwise False.</returns>
        /// <exception cref="HttpFailureException">Returns server's error</exception>
        /// <exception cref="Exception">Returns exception error</exception>
        internal bool Authenticate(string username, string password, AuthenticationAction authenticationAction)
        {
            // Shared by sign-in, sign-out, inquiry and trial. A reply other than success returns
            // false, while transport or parse failures throw.
            try
            {
                AuthenticationRequest request = CreateAuthenticationRequest(username, password, authenticationAction);
                string jsonResult = Post(request);
                Response = JsonConvert.DeserializeObject<AuthenticationResponse>(jsonResult);
                return Response.Message.ToUpper() == "SUCCESSFUL";
            }
            catch (HttpFailureException ex)
            {
                Log.Error(ex, "An error occurred while process the request.");
                Response = new AuthenticationResponse() { Message = ex.ReasonPhrase };
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "An error occurred while process the request.");
                Response = new AuthenticationResponse() { Message = "Received data is mal-formatted" }; 
                throw;
            }
        }

        /// <summary>
        /// Send inquiry request to receive authentication data
        /// </summary>
        /// 
        /// <returns>True if user's data is validate also raise exceptions if there are any error in process, otherwise False.</returns>
        /// <exception cref="HttpFailureException">Returns server's error</exception>
        /// <exception cref="Exception">Returns exception error</exception>
        public bool Inquiry()
        {
            // Unlike the other calls, inquiry swallows every exception and reports false; Response
            // still holds the failure message that Authenticate set.
            try
            {
                return Authenticate(string.Empty, string.Empty, AuthenticationAction.Inquiry);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "An error occurred while process the inquiry.");
                return false;
            }
        }

        /// <summary>
        /// Activate the trial license
        /// </summary>
        /// 
        /// <returns>True if trial license is activate successful, otherwise False.</returns>
        public bool ActivateTrial()
        {
            // A trial is a sign-in with empty credentials, so the server decides on the plugin and
            // vendor ids alone. Exceptions from Authenticate pass through to the caller.
            var signIn = Authenticate(string.Empty, string.Empty, AuthenticationAction.SignIn);
            // The server's generic rejection text is rewritten, because for an empty-credential
            // sign-in it means the trial has run out. The comparison is exact and case-sensitive.
            if (!signIn && Response.Message == "Given information is not valid.")
            {
                // change the message
                Response.Message = "Your trial license is expired.";
            }
            return signIn;
        }

        /// <summary>
        ///Log in to plugin 
        /// </summary>
        /// 
        /// <returns>True if user successful log in to application, otherwise False.</returns>
        /// <exception cref="HttpFailureException">Returns server's error</exception>
        /// <exception cref="Exception">Returns exception error</exception>
        public bool Login()
        {
            // Blocks until the modal WPF window closes, so this must run on the UI thread. A null
            // result, where the window closed without a dialog result, counts as failure.
            var loginWindow = new Login(this);
            return loginWindow.ShowDialog() == true;
        }

        /// <summary>
        /// Send post message to server
        /// </summary>
        /// 
        /// <param name="request">Authentication data</param>
        /// 
        /// <returns>Server's result</returns>
        private string Post(AuthenticationRequest request)
        {
            var json = JsonConvert.SerializeObject(request);
            // Called before every post, so the header is added to a handler that may be reused;
            // how repeated calls behave depends on IHttpHandler.
            _httpClient.AddRequestHeader("X-API-KEY", AppInfo.A);
            var postBody = new System.Net.Http.StringContent(json, System.Text.Encoding.UTF8, "application/json");
            using (var result = _httpClient.Post(Url.Endpoints.Usage, postBody))
            {
                if (!result.IsSuccessStatusCode)
                {
                    // Calling .Result blocks the calling thread until the body has been read.
                    Log.Information("An error occurred while connecting to server. - {m}", result.Content.ReadAsStringAsync().Result);
                    // Only the reason phrase goes to the caller; the body is only logged.
                    throw new HttpFailureException(result.ReasonPhrase);
                }

                return result.Content.ReadAsStringAsync().Result;
            }
        }

        /// <summary>
        /// Release resources 
        /// </summary>
        public void Dispose()
        {
            this._httpClient?.Dispose();
        }
    }
}
