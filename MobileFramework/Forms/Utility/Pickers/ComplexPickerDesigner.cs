/*
 * Fills a Xamarin.Forms Picker from a list of items, with an optional leading empty entry, and
 * maps each visible label back to its item in a reverse dictionary. Subclasses supply the label
 * and key for each item, and InitializePicker rebuilds the picker and the map from scratch.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace MobileFramework.Forms.Utility.Pickers
{
	public abstract class ComplexPickerDesigner<TSource>
	{
		readonly Picker Picker;
		Dictionary<string, TSource> reverseDictionary;

		public List<TSource> Source { get; private set; }

		// Empty Element
		public EmptyElement Empty { get; set; }

		abstract public string GetPickerLabel(TSource item);
		abstract public string GetReturnKey(TSource item);

		private ComplexPickerDesigner() { }
		public ComplexPickerDesigner(Picker picker) : this()
		{
			Picker = picker;
			reverseDictionary = new Dictionary<string, TSource>();
		}

		public void InitializePicker(List<TSource> source, bool selectFirst = false)
		{
			// A null source keeps the list stored earlier, so passing null redraws the last list.
			if (source != null)
				Source = source;

			reverseDictionary.Clear();
			Picker.Items.Clear();

			if (Empty != null)
				Picker.Items.Add(Empty.Key);

			if (Source != null)
			{
				foreach (TSource data in Source)
				{
					string pickerLabel = GetPickerLabel(data);
					// Dictionary.Add throws on a repeated label, so two items with the same label
					// stop the fill partway.
					reverseDictionary.Add(pickerLabel, data);

					Picker.Items.Add(pickerLabel);
				}

				if (selectFirst)
					SelectFirst();
			}
		}

		public void SelectFirst()
		{
			Picker.SelectedIndex = 0;
		}
	}
}
