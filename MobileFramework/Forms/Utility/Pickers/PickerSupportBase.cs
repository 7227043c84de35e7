using MvvmHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace MobileFramework.Forms.Utility.Pickers
{
	/// <summary>
	/// Keeps a label list next to Source. When Empty is set it takes index 0, so picker indexes are
	/// shifted by one from Source indexes.
	/// </summary>
	public abstract class PickerSupportBase<TSource> : ObservableObject, IPickerSupport<TSource>
	{
		#region Abstract

        /// <summary>
        /// Method that is interrogator each time that data initialize or setup to returning the visible label on Picker
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
		public abstract string GetPickerLabel(TSource item);

        /// <summary>
        /// Method that is interrogator each time that data initialize or setup to returning the server key on Picker
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public abstract string GetReturnKey(TSource item);
		#endregion

		#region Attibutes

        public List<TSource> Source { get; private set; }

		public List<string> Items { get; private set; }

		/// <summary>
		/// currentlly Index Selected of Picker
		/// </summary>
		public int AttributeSelectedIndex { get; set; }

        /// <summary>
        /// //Empty Element declared to setup first automaticaly in Order Picker
        /// </summary>
		public TSource Empty { get; set; }

		public Picker LinkePickerWithName { get; set; }

		public bool AttributeVisible { get; set; }

		public bool AttributeEnabled { get; set; }
		#endregion

		#region Initial

		public PickerSupportBase() => Items = new List<string>();

		public PickerSupportBase(List<TSource> source) : this()
		{
			Items = new List<string>();
			InitializeItems(source);
		}
		#endregion

		#region Methods

		public void InitializeItems(List<TSource> source)
		{
			if (source != null)
			{
				Source = source;
			}
			else if (Source != null)
				Source.Clear();

            AttributeSelectedIndex = -1;
			Items.Clear();

			// insert empty element
			if (Empty != null)
			{
				Items.Add(GetPickerLabel(Empty));
			}

			if (Source != null)
				foreach (TSource _item in Source)
				{
					Items.Add(GetPickerLabel(_item));
				}

			if (LinkePickerWithName != null)
			{
				LinkePickerWithName.Items.Clear();

				if (Items != null && Items.Count > 0)
				{
					foreach (String item in Items)
						LinkePickerWithName.Items.Add(item);

					// A single entry is only recorded as selected, and the linked picker's
					// SelectedIndex is left unchanged.
					if (LinkePickerWithName.Items.Count == 1)
						AttributeSelectedIndex = 0;
					else
						LinkePickerWithName.SelectedIndex = -1;
				}
				else
					LinkePickerWithName.SelectedIndex = -1;
			}
		}

		public TSource SourceElementAt(int index)
		{
			// A negative index, including the -1 for no selection, returns the default value.
			if (index < 0)
				return default;

			if (Empty != null)
			{
				if (index == 0)
					return Empty;

				index--;
			}

			// Throws if Source is null and the index reaches this point.
			if (index >= Source.Count)
				return default;

			return Source.ElementAt(index);
		}
		#endregion

		#region Less Used

		/// <summary>
		///  Is selected Element from Picker
		/// </summary>
		public TSource SourceElementSelected => SourceElementAt(AttributeSelectedIndex);

		/// <summary>
		///  Is selected Element from Picker
		/// </summary>
		public bool IsSelected => Empty != null ? AttributeSelectedIndex > 0 : AttributeSelectedIndex >= 0;

		public bool HasItems => Source?.Count() > 0;


		/// <summary>
		/// SelectionIndex is the picker position: one more than SourceIndex when Empty is set, or
		/// -1 when nothing matches.
		/// </summary>
		public PickerFindResult<TSource> Find(Predicate<TSource> match)
		{
			PickerFindResult<TSource> result = new PickerFindResult<TSource>
			{
				SourceIndex = Source.FindIndex(match)
			};

			result.SelectionIndex = result.SourceIndex;

			if (result.SourceIndex >= 0)
			{
				result.Element = Source.ElementAt(result.SourceIndex);

				if (Empty != null)
					result.SelectionIndex++;
			}

			return result;
		}
		#endregion
	}

	public class PickerFindResult<TSource>
	{

		/// <summary>
		/// Index in Source
		/// </summary>
		public int SourceIndex { get; internal set; }

		/// <summary>
		/// Index in Picker
		/// </summary>
		public int SelectionIndex { get; internal set; }

		/// <summary>
		/// Result Element find not Key in Picker
		/// </summary>
		public TSource Element { get; internal set; }
	}
}
