/*
 * Keeps the message rows shown by the list page in step with local storage. A load fetches valid
 * local messages in the background and assigns them to RisultatoRicerca on the main thread, and
 * that setter rebuilds SearchList. The reload command goes through the server fetch and hands it
 * that same load Action. Deleting marks a message deleted and then drops its row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Xamarin.Forms;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Database.Structure.v1;
using MobileFramework.Engine;


namespace MobileFramework.Forms.StandardPage.PushMessage
{
	public class MessageListViewModel : ContentPageViewModelBase<MessageListPage>
	{
		List<MessageEntity> _risultatoRicerca;
 
        public ObservableCollection<MessageListItemViewController> SearchList { get; set; }

		public MessageListViewModel(MessageListPage page) : base(page)
		{
			this.SearchList = new ObservableCollection<MessageListItemViewController>();
		}

		public List<MessageEntity> RisultatoRicerca
		{
			get { return _risultatoRicerca; }
			internal set
			{
				// Setting the list rebuilds SearchList from scratch. Null entries and messages
				// with Deleted set are skipped, so three messages of which one is null and one
				// deleted give two rows. A null list leaves SearchList empty and returns before
				// the change notification.
				_risultatoRicerca = value;
				this.SearchList.Clear();
				if (_risultatoRicerca == null) return;
				foreach (var message in _risultatoRicerca)
				{
					if (message != null)
					{
						if (message.Deleted == null)
						{
							this.SearchList.Add(new MessageListItemViewController()
							{
								Entity = message,
                                ParentViewModel = this
							});
						}

					}
				}
				OnPropertyChanged("RisultatoRicerca");
			}
		}

		Boolean _isReloadVisible;
		public Boolean IsReloadVisible
		{
			get { return this._isReloadVisible; }
			set
			{
				this._isReloadVisible = value;
				// The notification is raised on every set, even when the value is unchanged.
				OnPropertyChanged("IsReloadVisible");
			}
		}

		private Command _ReloadMessages;
		public Command ReloadMessages
		{
			get
			{
				// The Command is created on first access and reused afterwards, so every binding
				// gets the same instance.
				return _ReloadMessages ?? (_ReloadMessages = new Command(() =>
				{
					ExecuteReloadMessages();
				}));
			}
		}


		private void ExecuteReloadMessages()
		{
            // Passes the local-load Action as the callback for the server fetch; the two flags are
            // passed as they stand.
            this.appEngine.PushMessageManager.GetMessagesFromServerAsync(false,true, CaricaMessaggiActiionAsync);
		}

		public Action CaricaMessaggiActiionAsync
		{
			get
			{
				return new Action(() =>
				{
                    this.appEngine.PushMessageManager.GetValidLocalMessagesAsync().ContinueWith(x =>
					{
						// A failed load is reported and leaves the list as it is; the list shown by
						// the page is rebuilt on the main thread.
						if (x.IsFaulted)
						{
							Logger.Instance.Error("Error loading local messages", x.Exception.GetBaseException(), true);
							return;
						}
						var messages = x.Result;
						// The setter changes the bound ObservableCollection, so the assignment is
						// posted to the main thread.
						AppEngine.BeginInvokeOnMainThread(() => RisultatoRicerca = messages);
                    });
				});
			}
		}

        /// <summary>
        /// Once the message is marked deleted, its row is removed on the main thread; only the
        /// first row with a matching Uuid is dropped. A failed mark is reported and keeps the row.
        /// </summary>
        public void DeleteMessage(String uuid)
        {
            this.appEngine.PushMessageManager.LocalMessageMarkDeletedAsync(uuid).ContinueWith((task) =>
            {
                if (task.IsFaulted)
                {
                    Logger.Instance.Error("Error deleting message", task.Exception.GetBaseException(), true);
                    return;
                }
                AppEngine.BeginInvokeOnMainThread(() =>
                {
                    var toRemove = this.SearchList.Where((t) => t.Entity.Uuid == uuid).FirstOrDefault();
                    if (toRemove != null)
                        this.SearchList.Remove(toRemove);
                });
            });

        }

	}
}
