/*
 * Lets the user pick one item of DataList through an Acr.UserDialogs action sheet and shows the
 * choice as a label in place of a placeholder. SelectCommand builds the sheet on the main thread
 * with one button per item. Choosing a button, or calling Default with a match, goes through
 * Select, which sets the label, swaps the visibility flags and stores SelectedItem. Storing
 * SelectedItem can also mark the parent view model dirty.
 */
using Acr.UserDialogs;
using MobileFramework.Engine;
using MobileFramework.Forms.ViewModel;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace MobileFramework.Forms.Utility
{
	public class UserDialogsActionSheetBinder<T> : ViewModelBase
	{
		public readonly ViewModelBase ParentViewModel = null;

		Command _commandSelect;

		public UserDialogsActionSheetBinder(ViewModelBase viewModel = null) : base()
		{
			ParentViewModel = viewModel;

			IsDataVisible = false;
			IsPlaceholderVisible = true;
		}

		public bool IsPlaceholderVisible    { get { return BindingGet<bool>(); } set { BindingSet(value); } }
		public bool IsDataVisible           { get { return BindingGet<bool>(); } set { BindingSet(value); } }

		public T SelectedItem
		{
			get { return BindingGet<T>(); }

			private set
			{
				// The value is stored with dirty tracking, and when a parent was given and the
				// container reports dirty, the parent is flagged too, so a form holding this
				// binder sees the change.
				BindingSetAndDirty(value);

				if (ParentViewModel != null && IsBindingDirty)
					ParentViewModel.BindingDirty();
			}
		}

		public String DataLabel             { get { return BindingGet<String>(); } set { BindingSet(value); } }

		public List<T> DataList             { private get; set; }
		public String TextCancel            { private get; set; }
		public String Message               { private get; set; }
		public Func<T, String> Description  { private get; set; }
		public Action<T> OnSelect           { private get; set; }


		public bool IsSelected { get; private set; }

		public T Default(Predicate<T> match)
		{
			if (DataList == null)
				return default;

			T element = DataList.Find(match);

			// Description is called here without a check, so it must be set before Default can
			// find a match.
			if (element != null)
				Select(element, Description(element));

			return element;
		}

		internal void Select(T item, String description)
		{
			DataLabel = description;

			IsPlaceholderVisible = false;
			IsDataVisible = true;

			SelectedItem = item;

			IsSelected = item != null;
		}

		public Command SelectCommand => _commandSelect ?? (_commandSelect = new Command(() => _executeSelect()));

		internal void _executeSelect()
		{
			AppEngine.BeginInvokeOnMainThread(new Action(() =>
			{
				ActionSheetConfig data = new ActionSheetConfig()
				{
					Title = Title,
					Message = Message,
					UseBottomSheet = false
				}.SetCancel(TextCancel);


				if (DataList != null)
				{
					foreach (T item in DataList)
					{
						// Without a Description every button reads "?".
						String _description = Description != null ? Description(item) : "?";

						// The captured description becomes DataLabel, so the label shown after
						// choosing matches the button text.
						data.Add(_description, () =>
						{
							Select(item, _description);

							// OnSelect runs after Select, so a handler already sees the new
							// SelectedItem and IsSelected.
							if (OnSelect != null)
								OnSelect(item);
						});
					}
				}

				UserDialogs.Instance.ActionSheet(data);
			}));
		}
	}
}
