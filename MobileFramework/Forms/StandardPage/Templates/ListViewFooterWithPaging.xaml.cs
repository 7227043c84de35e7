/*
 * Code-behind for a footer view whose layout is defined in compiled XAML; the constructor only
 * loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MobileFramework.Forms.StandardPage.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListViewFooterWithPaging : ContentView
    {
        #region constructors
        public ListViewFooterWithPaging()
        {
            InitializeComponent();
        }
        #endregion
    }
}
