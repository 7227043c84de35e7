/*
 * Lists push messages through a MessageListViewModel created in the constructor. The first
 * appearance starts a local load. Selecting a row marks an unread message as read and refreshes
 * its tick, and a tap handler deletes a message by Uuid through the view model.
 */
using System;

using Xamarin.Forms;

using System.Threading.Tasks;
using MobileFramework.Engine;

namespace MobileFramework.Forms.StandardPage.PushMessage
{
    public partial class MessageListPage : ContentPageEngine
    {
        private AppEngine appEngine;
        MessageListViewModel vm;

		public MessageListPage()
        {
            this.appEngine = AppEngine.Instance;

            // The binding context is set before InitializeComponent so the XAML bindings resolve
            // against vm as soon as they are created.
            BindingContext = vm = new MessageListViewModel(this);
            InitializeComponent();

            listaRicerca.ItemSelected += OnItemSelected;

            vm.IsReloadVisible = true;
		}	

     

        protected override void OnAppearing()
        {
		
            vm.IsReloadVisible = true;
            base.OnAppearing();
        }
        protected override void OnAppearingFirstTime()
        {
            base.OnAppearingFirstTime();
            // The property returns a new Action on each read; the trailing call invokes it, which
            // starts loading the valid local messages.
            vm.CaricaMessaggiActiionAsync();
        }
        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as MessageListItemViewController;
            if (item == null) return;

            if (listaRicerca == null) return;

            // Clearing the selection lets the same row be picked again; the ItemSelected event
            // this raises carries a null item and returns at the check above.
            listaRicerca.SelectedItem = null;
            // Only an unread message is registered as read; the change notifications are raised
            // on the main thread after the task finishes, whatever its outcome, so the tick colour
            // updates once Entity.Read is set. A failure is reported.
            if(!(item.StatusRead))
            {
                this.appEngine.PushMessageManager.RegisterAsRead(item.Entity).ContinueWith((task) =>
                {
                    if (task.IsFaulted)
                        Logger.Instance.Error("Error registering message as read", task.Exception.GetBaseException(), true);
                    AppEngine.BeginInvokeOnMainThread(() =>
                    {
                        item.OnPropertyChanged("StatusRead");
                        item.OnPropertyChanged("ColorRead");
                    });
                });
            }
            else
            {
                item.OnPropertyChanged("StatusRead");
 				item.OnPropertyChanged("ColorRead");
			}

		}

        private void DeleteMessage(object sender,EventArgs parameters)
        {

			var tapParameters = (Xamarin.Forms.TappedEventArgs)parameters;

			// The tap parameter here must be the message Uuid as a string, unlike the cell's
			// handler, which receives the row view model.
			var uuid = (string)tapParameters.Parameter;
            vm.DeleteMessage(uuid);
        }


    }
}
