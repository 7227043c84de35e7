using Acr.UserDialogs;
using Module.Common.Data;
using Module.Common.Data.Anagrafiche;
using Module.Common.Functions;
using MvvmHelpers;
using Xamarin.Forms;

namespace Module.Page.Destinazioni
{
    /// <summary>
    /// Usabile nelle ViewModel
    /// </summary>
    public interface UseDestinationList
    {
        string DestinationCode { get; set; }
        IDestinationListItem DestinationObject { get; set; }
        /// <summary>
        /// When false, the destination cannot be picked.
        /// </summary>
        bool IsDestinationEnabled { get; set; }
        Command OpenDestinationListModalCommand { get; }
        /// <summary>
        /// Tracks whether the destination list modal is currently shown, presumably so the open
        /// command is not run twice.
        /// </summary>
        bool DestinationListModalOpened { get; set; }
    }
}
