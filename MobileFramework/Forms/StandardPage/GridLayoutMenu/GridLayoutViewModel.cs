/*
 * View model behind GridLayoutPage. It switches between a standard and an alert notification icon,
 * exposes the unread count, and opens the message list through MessagesCommand. It also overrides
 * the handler for taps on grid cells.
 */
using MobileFramework.Engine;
using MobileFramework.Forms.StandardPage.PushMessage;
using MobileFramework.Forms.Utility.Designer;
using MobileFramework.Forms.ViewModel;
using Acr.UserDialogs;
using MobileFramework.Engine.Module;

namespace MobileFramework.Forms.StandardPage.GridLayoutMenu
{
	public class GridLayoutViewModel : GridMenuViewModelBase<GridLayoutPage>
	{
		bool _notificationIconAlert;

		public GridLayoutViewModel(GridLayoutPage page) : base(page)
		{
		}

		public bool NotificationIconAlert
		{
			get { return _notificationIconAlert; }
			set
			{
				// NotificationIconStandard and BadgeCount are computed, so they are re-announced
				// here. BadgeCount has no notification of its own and refreshes only when this
				// setter runs.
				_notificationIconAlert = value;
				OnPropertyChanged("NotificationIconStandard");
				OnPropertyChanged("NotificationIconAlert");
				OnPropertyChanged("BadgeCount");
			}
		}

		/// <summary>
		/// Unread messages, shown on the alert icon.
		/// </summary>
		public int BadgeCount => appEngine.PushMessageManager.BadgeCount;

		public bool NotificationIconStandard
		{
			get { return !_notificationIconAlert; }
		}

		Xamarin.Forms.Command _MessagesCommand;
		public Xamarin.Forms.Command MessagesCommand
		{
			get
			{
				// Created on first access and then cached, so every binding shares one Command
				// instance.
				return _MessagesCommand ?? (_MessagesCommand = new Xamarin.Forms.Command(() =>
				{
					ExecuteMessagesCommand();
				}));
			}
		}

		void ExecuteMessagesCommand()
		{
			appEngine.Navigation.GoTo(MessageListService.NAME, true, null);
		}

		public override void GridCellTapEvent(GridCellInfo cellInfo)
		{
			if (cellInfo.AppModule != null)
			{
				// A cell tied to a module navigates to it and returns before the alert.
				appEngine.Navigation.GoTo(cellInfo.AppModule, false);
				return;
			}

			// A cell without a module only reports its position, for example "row=1, col=2".
			UserDialogs.Instance.Alert(new AlertConfig().SetTitle("Developer alert").SetMessage($"Tap gesture recognised: row={cellInfo.Row}, col={cellInfo.Column}"));
		}
    }
}
