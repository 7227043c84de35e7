/*
 * Code-behind for the documents page. It creates its view model as the binding context and starts
 * loading when the module opens the page. Taps on a row's download gesture go to the view model by
 * row index, and any row selection is cleared at once.
 */
using System;
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Module;
using Module.Common.Data.Download;
using MobileFramework.Engine.Utility;
using MobileFramework.Forms;
using MobileFramework.Http;
using MobileFramework.Http.Input.DTO;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Localization;
using MobileFramework.Utility;
using Module.Documenti.Data;
using Module.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Module.Documenti {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentiUtiliPage : ContentPageEngine, IServiceRootPage {
        DocumentiUtiliViewModel vm;
        public DocumentiUtiliPage() {
            InitializeComponent();
            this.BindingContext = vm = new DocumentiUtiliViewModel(this);
            listaRicerca.ItemSelected += OnItemSelected;
        }

        protected override void OnAppearing() { base.OnAppearing(); }

        /// <summary>
        /// The returned loading task is not awaited, so results reach the list later through the
        /// view model.
        /// </summary>
        public void OnOpenAsync(AppModuleOptions options, IAppModule Service) {
            vm.CaricaDocumentiAsync();
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e) {
            if (e.SelectedItem is DocumentListItem) {
                // Clearing the selection raises ItemSelected again with a null item, which the
                // type check above ignores.
                listaRicerca.SelectedItem = null;
            }
        }

        void DownloadDocumento(object sender, EventArgs parameters) {
            // The tap parameter must be a boxed int holding the row Id, which equals the row's
            // index in SearchList; any other type makes this cast throw.
            var id = (int)((TappedEventArgs)parameters).Parameter;
            vm.DownloadDocumento(id);
        }
    }
}
