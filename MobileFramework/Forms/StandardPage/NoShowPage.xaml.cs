/*
 * An empty page whose content comes entirely from its XAML, compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileFramework.Forms.StandardPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoShowPage : ContentPage
    {
        public NoShowPage()
        {
            InitializeComponent();
        }
    }
}
