/*
 * Sets HTTP Basic authorization on a client's default headers from a username and password, so it
 * applies to every later request that client sends.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace MobileFramework.Http.Authenticator
{
	class BasicAuthenticator : IAuthenticator
	{
		public readonly string Username;
		public readonly string Password;

		public BasicAuthenticator(string username, string password)
		{
			Username = username;
			Password = password;
		}
		public void Apply(HttpClient client)
		{
			// Username "a" and password "b" give the token "a:b", which is encoded as UTF-8 and
			// then Base64.
			var token = String.Format("{0}:{1}", Username, Password);
			var basic = Convert.ToBase64String(Encoding.UTF8.GetBytes(token));

			client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", basic);
		}
	}
}
