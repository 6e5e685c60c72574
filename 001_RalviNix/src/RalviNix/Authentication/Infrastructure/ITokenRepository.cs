/*
 * Keeps an authentication response that SetToken stores and GetToken reads back.
 */
using RalviNix.Authentication.Model;

namespace RalviNix.Authentication.Infrastructure
{
    public interface ITokenRepository
    {
        AuthenticationResponse GetToken();

        void SetToken(AuthenticationResponse token);
    }
}
