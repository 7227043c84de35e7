/*
 * A page whose content comes entirely from its XAML, compiled ahead of time, with no code behind.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileFramework.Forms.StandardPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotImplemented : ContentPage
    {
        public NotImplemented()
        {
            InitializeComponent();
        }
    }
}
