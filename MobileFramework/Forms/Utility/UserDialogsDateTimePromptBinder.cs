/*
 * Holds one nullable DateTime that two commands update through the platform date and time dialogs.
 * Each command creates its Command lazily and queues the dialog on the main thread. The dialog
 * config is built at that moment from the limits, the current value and the base Title. On OK, the
 * callback merges the pick into DateTime and then passes the result to OnSelect.
 */
using Acr.UserDialogs;
using MobileFramework.Engine;
using MobileFramework.Localization;
using MobileFramework.Forms.ViewModel;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace MobileFramework.Forms.Utility
{
	/// <summary>
	/// Date and time chooser built on one DateTime value. Picking a date keeps the current time,
	/// and picking a time keeps the current date.
	/// </summary>
	public class UserDialogsDateTimePromptBinder : ViewModelBase
	{
		/// <summary>
		/// Created on first access of the matching command property and reused after that.
		/// </summary>
		Command _commandSelectDate;
		Command _commandSelectTime;

		public UserDialogsDateTimePromptBinder() : base()
		{
			// Dialogs open cancellable by default. Placeholder starts shown and data hidden, and
			// nothing in this class changes these two flags.
			IsCancellable = true;

			IsDataVisible = false;
			IsPlaceholderVisible = true;
		}

		public bool IsPlaceholderVisible    { get { return BindingGet<bool>(); } set { BindingSet(value); OnPropertyChanged(); } }
		public bool IsDataVisible           { get { return BindingGet<bool>(); } set { BindingSet(value); OnPropertyChanged(); } }

		/// <summary>
		/// Null until a date or time is picked or set.
		/// </summary>
		public DateTime? DateTime { get { return BindingGet<DateTime?>(); } set { BindingSetAndDirty(value); OnPropertyChanged(); } }

		public String DataLabel             { get { return BindingGet<string>(); } set { BindingSet(value); OnPropertyChanged(); } }


		/// <summary>
		/// These settings are read only when a dialog opens, so a change takes effect at the next
		/// command run.
		/// </summary>
		public bool IsCancellable { private get; set; }

		public DateTime? MinimumDate { private get; set; } = null;
		public DateTime? MaximumDate { private get; set; } = null;

		/// <summary>
		/// Passed straight through to the time dialog as minutes of the day.
		/// </summary>
		public int? MaximumMinutesTimeOfDay { private get; set; } = null;
		public int? MinimumMinutesTimeOfDay { private get; set; } = null;

		public String TextCancel            { private get; set; }
		public String Message               { private get; set; }
		public Action<DateTime> OnSelect    { private get; set; }

		public Command SelectDateCommand => _commandSelectDate ?? (_commandSelectDate = new Command(() => _executeSelectDate()));

		public void _executeSelectDate()
		{
			// The config is built inside the queued action, so it captures the values at the time
			// the action runs.
			AppEngine.BeginInvokeOnMainThread(new Action(() =>
			{
				DatePromptConfig dateTimePromptConf = new DatePromptConfig()
				{
					IsCancellable = IsCancellable,

					MinimumDate = MinimumDate,
					MaximumDate = MaximumDate,

					SelectedDate = DateTime,

					Title = Title,

					OkText = I18n.Translate("BUTTON_CONFIRM"),
					CancelText = I18n.Translate("BUTTON_CLOSE"),

					OnAction = (result) =>
					{
						// Cancelling leaves DateTime untouched and skips OnSelect.
						if (result.Ok)
						{
							DateTime data = result.SelectedDate;

							// Keeps the earlier hour, minute and second. Milliseconds are dropped.
							if (this.DateTime != null)
								this.DateTime = new DateTime(data.Year, data.Month, data.Day, this.DateTime.Value.Hour, this.DateTime.Value.Minute, this.DateTime.Value.Second);
							else
								this.DateTime = new DateTime(data.Year, data.Month, data.Day);

							// OnSelect receives the merged value. For example, a current value of
							// 1 March 14:30:15 with a pick of 5 April gives 5 April 14:30:15.
							if (OnSelect != null)
								OnSelect(this.DateTime.Value);
						}
					}
				};

				UserDialogs.Instance.DatePrompt(dateTimePromptConf);
			}));
		}

		public Command SelectTimeCommand => _commandSelectTime ?? (_commandSelectTime = new Command(() => _executeSelectTime()));

		public void _executeSelectTime()
		{
			AppEngine.BeginInvokeOnMainThread(new Action(() =>
			{
				TimePromptConfig dateTimePromptConf = new TimePromptConfig()
				{
					IsCancellable = IsCancellable,

					MinimumMinutesTimeOfDay = MinimumMinutesTimeOfDay,
					MaximumMinutesTimeOfDay = MaximumMinutesTimeOfDay,

					SelectedTime = DateTime?.TimeOfDay,

					Title = Title,

					OkText = I18n.Translate("BUTTON_CONFIRM"),
					CancelText = I18n.Translate("BUTTON_CLOSE"),

					OnAction = (result) =>
					{
						if (result.Ok)
						{
							// Only Hours, Minutes and Seconds are used, so any day part of the
							// span is ignored.
							TimeSpan hour = result.SelectedTime;

							// Choosing a time first puts it on today's date.
							if (DateTime == null)
								DateTime = System.DateTime.Now;

							// For example, a current value of 5 April 09:00 with a pick of 14:30
							// gives 5 April 14:30:00. The setter also marks the model dirty.
							DateTime = new DateTime(DateTime.Value.Year, DateTime.Value.Month, DateTime.Value.Day, hour.Hours, hour.Minutes, hour.Seconds);

							if (OnSelect != null)
								OnSelect(DateTime.Value);
						}
					}
				};

				UserDialogs.Instance.TimePrompt(dateTimePromptConf);
			}));
		}
	}
}
