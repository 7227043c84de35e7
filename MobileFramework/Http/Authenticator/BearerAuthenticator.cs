/*
 * Sets a Bearer authorization header with the stored token on the client's default headers, so it
 * applies to all later requests from that client.
 */
using System.Net.Http;
using System.Net.Http.Headers;

namespace MobileFramework.Http.Authenticator
{
	class BearerAuthenticator : IAuthenticator
	{
		public readonly string Token;

		public BearerAuthenticator(string token)
		{
			this.Token = token;
		}
		public void Apply(HttpClient client)
		{
			client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Token);

		}
	}
}
