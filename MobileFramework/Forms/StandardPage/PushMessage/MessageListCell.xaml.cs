/*
 * Holds the row cell for the push-message list and the per-row view model it binds to. A tap on
 * delete hands the row's view model to DeleteCommand, which asks the owning list view model to
 * delete that message by its Uuid.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MobileFramework.Database.Structure.v1;


namespace MobileFramework.Forms.StandardPage.PushMessage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageListCell : ViewCell
    {
        public MessageListCell()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Expects TappedEventArgs whose Parameter is the row's MessageListItemViewController; a
        /// parameter of any other type throws InvalidCastException.
        /// </summary>
        public void DeleteCommand(object sender, EventArgs parameters)
        {
			var tapParameters = (Xamarin.Forms.TappedEventArgs)parameters;

            var item = (MessageListItemViewController)tapParameters.Parameter;
            item.ParentViewModel.DeleteMessage(item.Entity.Uuid);
        }
    }


    public class MessageListItemViewController : Utility.ListView.EntityListItemVieModel<MessageEntity,MessageListViewModel>
    {
		
        public MessageListItemViewController() : base()
        {
        }
        public Boolean StatusRead
        {
            get
            {
                // A message counts as read when Entity.Read holds any value, whatever that value
                // is.
                return Entity.Read.HasValue;
            }
        }
        public Color ColorRead
        {
            get
            {
                if (!StatusRead)
                    return Color.LightGray;
                return Color.Green;
            }
        }
        public DateTime Delivery
        {
            get
            {
                return Entity.Delivery;
            }
        }
        public void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }
    }
}
