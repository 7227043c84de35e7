using Acr.UserDialogs;
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Forms;
using Module.Common.Config;
using Module.TracciaOrdini.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Module.TracciaOrdini
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaOrdiniPage
    {
    }
}
