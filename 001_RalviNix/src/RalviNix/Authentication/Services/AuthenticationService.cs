/*
 * Defines the authentication actions and the service contract for logging in, signing up,
 * verifying, inquiring, activating a trial and logging out, with each call reporting success as a
 * bool.
 */
using System;
using System.Net.Http;
using RalviNix.Authentication.Model;
using Newtonsoft.Json;
using Serilog;
using RalviNix.Authentication.Infrastructure;
using System.ComponentModel;
using RalviNix.Authentication.Views.ViewModel;

namespace RalviNix.Authentication.Services
{
    /// <summary>
    /// Each member's Description attribute holds a lowercase name that reflection can read in place
    /// of the member name.
    /// </summary>
    public enum AuthenticationAction
    {
        [Description("signin")]
        SignIn,

        [Description("signout")]
        SignOut,

        [Description("signup")]
        SingUp,

        [Description("inquiry")]
        Inquiry,

        [Description("verify")]
        Verify
    }

    public interface IAuthenticationService : IDisposable
    {
        string LoginUserId { get; }

        bool Login(string shopifyUsername, string shopifyPassword);

        /// <summary>
        /// Takes the same AuthenticationResponse type that ITokenRepository stores.
        /// </summary>
        bool Verify(AuthenticationResponse token);

        bool SignUp(SignUpViewModel model);

        bool Logout(string shopifyUsername);

        bool ActivateTrial();

        bool Inquiry();

        AuthenticationResponse Response { get; }

        /// <summary>
        /// This overload takes no credentials, unlike Login(username, password).
        /// </summary>
        bool Login();
    }
}
