using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Module.TracciaOrdini
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaOrdiniPage
    {
    }
}
