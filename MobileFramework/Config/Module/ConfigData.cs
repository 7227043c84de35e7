/*
 * Holds module settings keyed first by section name, then by setting key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace MobileFramework.Config.Module
{
	[Preserve(AllMembers = true)]
	public class ConfigData
	{
		public ConfigData()
		{
		}

		public Dictionary<string, Dictionary<string, object>> Module {get;set;
		}
	}
}
