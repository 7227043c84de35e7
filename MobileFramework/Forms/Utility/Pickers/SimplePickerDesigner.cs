/*
 * Fills a Picker with the keys of the dictionary that this object itself is, optionally preceded
 * by an empty entry's key, and can select the first row.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace MobileFramework.Forms.Utility.Pickers
{
	public abstract class SimplePickerDesigner : Dictionary<string, string>
	{
		readonly Picker Picker;

		// Empty Element
		public EmptyElement Empty { get; set; }

		public SimplePickerDesigner(Picker picker)
		{
			this.Picker = picker;
		}

		public SimplePickerDesigner(Picker picker, Dictionary<string, string> dictionary) : base(dictionary)
		{
			this.Picker = picker;
		}

		public void InitializePicker(bool selectFirst = false)
		{
			Picker.Items.Clear();

			// The empty key goes first, so with Empty set index 0 is the empty row and the
			// dictionary keys start at 1.
			if (Empty != null)
				Picker.Items.Add(Empty.Key);

			foreach (string key in this.Keys)
				Picker.Items.Add(key);

			if (selectFirst)
				SelectFirst();
		}

		public void SelectFirst()
		{
			Picker.SelectedIndex = 0;
		}
	}
}
