using Xamarin.Forms;

namespace Module.Page.Destinazioni
{
    /// <summary>
    /// Usabile nelle ViewModel
    /// </summary>
    public partial interface UseDestinationList
    {
        Command OpenDestinationListModalCommand { get; }
    }
}
