/*
 * Code-behind for the settings page; the constructor only loads its XAML.
 */
using Xamarin.Forms;
namespace Module.Settings
{

    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();
        }

    }
}
