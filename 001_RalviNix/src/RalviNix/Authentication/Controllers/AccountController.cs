using System;
using Authentication.Client;
using RalviNix.Authentication.Infrastructure;
using RalviNix.Authentication.Model;
using Serilog;

namespace RalviNix.Authentication.Controllers
{
    /// <summary>
    /// Licence state of a product for the add-ins: the stored token is verified with the server, else
    /// the user signs in; a token the server accepts is stored.
    /// </summary>
    public class AccountController
    {
        private readonly string _product;
        private readonly string _loginUserId;
        private readonly string _userName;
        private readonly ITokenRepository _tokenRepository;

        /// <summary>
        /// Raised with the product and the result after each check.
        /// </summary>
        public static event Action<string, bool> OnAuthenticated;

        public AccountController(string product, string loginUserId, string userName)
        {
            _product = product;
            _loginUserId = loginUserId;
            _userName = userName;
            _tokenRepository = new TokenRepository(product);
        }

        /// <summary>
        /// False on any failure; nothing is thrown to the caller.
        /// </summary>
        public bool IsAuthenticated()
        {
            var isAuthenticated = false;
            try
            {
                // The user name fills the request's username field (the service's version argument).
                using (var authenticationService = new AuthenticationService(_product, _userName, _loginUserId))
                {
                    var token = _tokenRepository.GetToken();
                    isAuthenticated = (token != null && authenticationService.Verify(token)) || authenticationService.Login();
                    if (isAuthenticated)
                    {
                        _tokenRepository.SetToken(authenticationService.Response);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "An error occurred while checking the licence.");
            }

            OnAuthenticated?.Invoke(_product, isAuthenticated);
            return isAuthenticated;
        }

        public AuthenticationResponse GetToken() => _tokenRepository.GetToken();
    }
}
