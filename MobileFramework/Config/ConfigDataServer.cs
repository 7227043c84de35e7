/*
 * Holds server endpoint settings deserialized from configuration, plus analytics and push
 * sections. BuildUrl resolves a relative URL path from the WebApi map by key, falls back to a
 * caller default, and alerts the user when neither gives a usable value.
 */
using MobileFramework.Engine;
using MobileFramework.OnPlatform;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MobileFramework.Config
{
	[Preserve(AllMembers = true)]
	public class ConfigDataServer
	{
		/// <summary>
		/// A separate set of the same four endpoint fields that this class carries at the top
		/// level.
		/// </summary>
		public ConfigDataServerDebug LOCALHOST { get; set; }

		public ConfigDataServerDebug DEBUG { get; set; }

		public string Address { get; set; }

		public string RequestRoot { get; set; }

		public string RequestAuth { get; set; }

		public string RequestService { get; set; }

		public System.Collections.Generic.Dictionary<string, string> WebApi { get; set; }

		/// <summary>
		/// Returns only the mapped postfix; it does not join it to Address. Whitespace values count
		/// as absent. Example: WebApi {"login":"auth/login"} gives "auth/login" for "login". The
		/// key "x" with _default "y" gives "y". With no default, an alert naming the key appears
		/// and null is returned.
		/// </summary>
		public string BuildUrl(string key, string _default = null)
		{
			Logger.Instance.Debug($"BuildUrl => \"{key}\"");

			string urlPostfix;
			WebApi.TryGetValue(key, out urlPostfix);
			if (string.IsNullOrWhiteSpace(urlPostfix)) urlPostfix = _default;
			if (string.IsNullOrWhiteSpace(urlPostfix))
			{
				Acr.UserDialogs.UserDialogs.Instance.Alert(new Acr.UserDialogs.AlertConfig().SetTitle("ServerConfig").SetMessage($"Not found navigation url with key '{key}', check Config.json"));
				return null;
			}
			return urlPostfix;
		}
	}

	[Preserve(AllMembers = true)]
	public class ConfigDataServerDebug
	{
		public string Address { get; set; }

		public string RequestRoot { get; set; }

		public string RequestAuth { get; set; }

		public string RequestService { get; set; }
	}

	[Preserve(AllMembers = true)]
	public class ConfigDataAnalytics
	{
		public int Buffer { get; set; }

		public int Delay { get; set; }

		public bool FlushOnStart { get; set; }
	}

	[Preserve(AllMembers = true)]
	public class ConfigDataPush
	{
		public string AzureHubEndpoint { get; set; }

		public string AzureHubAccessKey { get; set; }

		public string AzureHubName { get; set; }

		// for android
		public string AndroidSenderId { get; set; }
	}
}
