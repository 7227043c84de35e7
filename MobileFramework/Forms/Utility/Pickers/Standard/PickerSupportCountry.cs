/*
 * Supplies a country picker. It loads a country list once from an embedded JSON resource, caches
 * it in a static field, and hands it to the base picker logic, using the country name as both
 * label and return key.
 */
using MobileFramework.Engine;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace MobileFramework.Forms.Utility.Pickers.Standard
{
	public class PickerSupportCountry : PickerSupportBase<Country>
	{
		static Container countries;

		/// <summary>
		/// With useEmpty, an entry with blank name and code is put first, so picker index 0 means
		/// no country chosen.
		/// </summary>
		public PickerSupportCountry(bool useEmpty = false)
		{
			if (useEmpty == true)
				Empty = new Country { Name = "", Code = "" };

			InitializeItems(CountryList);
		}
		public override String GetPickerLabel(Country item) => item.Name;

		public override string GetReturnKey(Country item) => item.Name;

		public static List<Country> CountryList
        {
            get
            {
				// The cache is filled only on success. A missing resource or a parse error makes
				// the getter return null and leaves countries null, so the next read tries again.
				if (countries == null)
				{
					Assembly assembly = typeof(PickerSupportCountry).GetTypeInfo().Assembly;
					// The resource name is the assembly name followed by ".Static.Country.json",
					// so the file must be built as an embedded resource at that path.
					String resource = assembly.GetName().Name + ".Static.Country.json";

					Stream stream = assembly.GetManifestResourceStream(resource);

					if (stream == null)
					{
						Logger.Instance.Error("\n\n" +
							"------------------------------------------------------------------------------------------------------------------------------------\n" +
							"Missing configuration file '" + resource + "', check file properties => Build Action := Embedder Resource" + "\n" +
							"------------------------------------------------------------------------------------------------------------------------------------", false);

						return null;
					}

					try
					{
						using (StreamReader r = new StreamReader(stream))
						{
							using (var reader = new Newtonsoft.Json.JsonTextReader(r))
							{
								countries = JObject.ReadFrom(reader).ToObject<Container>();
							}
						}
					}
					catch (Exception ex)
					{
						Logger.Instance.Error("Error parsing json file '" + resource + "'", ex, false);
						return null;
					}
				}

				return countries.Country;
			}
		}
	}

	/// <summary>
	/// Root of the JSON document: an object whose Country property holds the array of countries.
	/// </summary>
	public class Container
	{
		public List<Country> Country;
	}

	public class Country
	{
		public string Name { get; set; }
		public string Code { get; set; }
	}
}
