/*
 * Web proxy that sends every destination through one fixed proxy URI and bypasses no host,
 * carrying optional credentials for the proxy.
 */
using System;
using System.Net;

using MobileFramework.Engine;

namespace MobileFramework.Http
{
	/// <summary>
	/// HTTP Web proxy
	/// </summary>
	public class CustomProxy : IWebProxy
	{
		private readonly Uri _proxyUri;

		public ICredentials Credentials { get; set; }

		public CustomProxy(Uri proxyUri)
		{
			_proxyUri = proxyUri;
		}

		public Uri GetProxy(Uri destination)
		{

			return _proxyUri;
		}

		public bool IsBypassed(Uri host)
		{
			return false;
		}
	}

}
