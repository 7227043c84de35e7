using System.Net.Http;

namespace MobileFramework.Http.Authenticator
{
    /// <summary>
    /// Applies authentication settings to a given HttpClient.
    /// </summary>
    public interface IAuthenticator
    {
        void Apply(HttpClient client);
    }
}
