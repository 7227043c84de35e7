/*
 * Loads a module's settings from a JSON file embedded in a given assembly and answers typed
 * lookups against it. GetInstance runs the loading constructor, which parses the resource into
 * AppConfig and maps it onto ConfigData. The getters then look up a key in the current app's
 * section first and in the Default section second. The app section name comes from StaticDesigner,
 * so StaticDesigner.Initialize must have succeeded before lookups that search by app name.
 */
using MobileFramework.Engine;
using MobileFramework.OnPlatform;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MobileFramework.Config.Module
{
	public class AppModuleConfig
	{
		public JObject AppConfig { get; private set; }

		public ConfigData ConfigData { get; private set; }

		/// <summary>
		/// Leaves an empty JObject and a ConfigData whose Module is null, so every lookup returns
		/// its default.
		/// </summary>
		public AppModuleConfig()
		{
			AppConfig = new JObject();
			ConfigData = new ConfigData();
		}


		public Assembly AssemblyResources { get; private set; }

		/// <summary>
		/// When the embedded resource is not found or does not parse, the error is logged and
		/// AppConfig and ConfigData are left unset. For a resource that is not found, every
		/// resource name in the assembly is also printed.
		/// </summary>
		AppModuleConfig(Assembly assembly, String dafaultNamespace, String jsonName = null, String path = "Config.json")
		{

			Logger.Instance.Debug($"Initialize ModuleConfig with assembly {assembly.FullName}");

			// OnPlatform services
			IPlatformHelper platformHelper = DependencyService.Get<IPlatformHelper>();

			if (String.IsNullOrWhiteSpace(jsonName))
			{
				jsonName = "module";
			}

			// Example: namespace "My.App", the default path and no jsonName give
			// "My.App.Config.json.module-Config.json".
			String namespaceString = $"{dafaultNamespace}.{path}.{jsonName}-Config.json";

			// Read emmedded resource
			Stream configStream = assembly.GetManifestResourceStream(namespaceString);

			if (configStream == null)
			{
				Logger.Instance.Error($"\n\n------------------------------------------------------------------------------------------------------------------------------------\nNot found configuration file '{namespaceString}', check file properties => Build Action := Embedded resource\n------------------------------------------------------------------------------------------------------------------------------------", false);
				Logger.Instance.Error($"Missing configuration file '{namespaceString}'", true);
				StaticDesigner.Support.PrintResourceName(assembly);  
			}

			// Inizialize json file configuration
			if (configStream != null)
			{
				try
				{
					using (StreamReader sr = new StreamReader(configStream))
					using (JsonTextReader reader = new JsonTextReader(sr))
					{
						AppConfig = (JObject)JObject.ReadFrom(reader);
					}
				}
				catch (Exception exParser)
				{
					Logger.Instance.Error($"Error parsing json file '{namespaceString}'", exParser, true);
				}
			}

			if (AppConfig != null)
			{
				// Json.NET maps the top-level module object onto ConfigData.Module by property
				// name, ignoring case.
				ConfigData = AppConfig.ToObject<ConfigData>();

				Logger.Instance.Debug("ModuleConfig inizialization with success!");
			}
		}

		public static AppModuleConfig GetInstance(Assembly assembly, String dafaultNamespace, String jsonName)
		{
			return new AppModuleConfig(assembly, dafaultNamespace, jsonName);
		}

		/// <summary>
		/// Recupera il valore della chiave dall'app specifica (nome app nel Config.json),
		/// nel caso non esista prova a recuperarla dal default.
		/// </summary>
		/// <returns>Valori di configurazione del modulo</returns>
		/// <param name="key">Chiave da recuperare.</param>
		/// <param name="defaultValue">Defaultof the value no existing</param>
		/// <param name="searchWithAppName">if set to <c>true</c> search with app name.</param>
		public String GetValueText(String key, String defaultValue = null, Boolean searchWithAppName = true)
		{
			object data = getValue(key, searchWithAppName);
			if (data == null)
				return defaultValue;

			return Convert.ToString(data);
		}

		/// <summary>
		/// Values go through Convert, so a stored string such as "true" also works. Text that
		/// cannot be converted throws FormatException.
		/// </summary>
		public bool getValueBoolean(String key, Boolean defaultValue = false, Boolean searchWithAppName = true)
		{
			object data = getValue(key, searchWithAppName);
			if (data == null)
				return defaultValue;

			return Convert.ToBoolean(data);
		}

		/// <summary>
		/// Json.NET stores whole numbers as long, which Convert.ToInt32 narrows. A value beyond int
		/// range throws OverflowException.
		/// </summary>
		public int getValueInt(String key, int defaultValue = 0, Boolean searchWithAppName = true)
		{
			object data = getValue(key, searchWithAppName);
			if (data == null)
				return defaultValue;

			return Convert.ToInt32(data);
		}

		internal object getValue(String key, Boolean searchWithAppName)
		{
			// Example: with Module {"Default":{"Timeout":30},"Shop":{"Timeout":60}} and app name
			// "Shop", "Timeout" gives 60. For app name "Other", or with searchWithAppName false,
			// it gives 30.
			if (searchWithAppName)
			{
				object result = getValue(key, StaticDesigner.AppName);
				if (result != null) return result;
			}
			return getValue(key, null);
		}

		internal object getValue(String key, String appName = null)
		{
			/*
			 Struttura file di configurazione file locale
			 "module": {
				"Default": {}
				"<nome dell'app>": {}
			 }
			*/

			if (key == null) return null;

			if (ConfigData.Module == null) return null;

			// A null app name selects the Default section. Section names and keys must match
			// exactly as stored.
			string appConfig = appName == null ? "Default" : appName;

			if (!ConfigData.Module.ContainsKey(appConfig))
			{
				return null;
			}

			var configData = ConfigData.Module[appConfig];

			object data;

			if (configData.TryGetValue(key, out data))
			{
				return data;
			}

			return null;
		}
	}
}
