/*
 * Immutable key and value pair for a picker's optional empty entry.
 */
using System;

namespace MobileFramework.Forms.Utility.Pickers
{
	public class EmptyElement
	{
		public readonly String Key;
		public readonly String Value;

		public EmptyElement(String key, String value)
		{
			Key = key;
			Value = value;
		}
	}
}
