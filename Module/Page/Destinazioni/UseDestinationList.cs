/*
 * Contract for view models that open DestinationListModal, which writes DestinationCode,
 * DestinationObject and DestinationListModalOpened on them.
 */
using Xamarin.Forms;
using Module.Common.Data.Anagrafiche;


namespace Module.Page.Destinazioni
{
    public partial interface UseDestinationList
    {

        string DestinationCode { get; set; }
        IDestinationListItem DestinationObject { get; set; }
        bool IsDestinationEnabled { get; set; }
        bool DestinationListModalOpened { get; set; }

    }
}
