/*
 * A list cell that shows one invoice item and sends its actions to the item's parent view model.
 * Two tap handlers read an InvoiceListItem from the tap parameter and pass its Entity on for
 * download or payment. A third action runs through a command that is built once, then passed to
 * AppEngine.BeginAsyncAction.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MobileFramework.Localization;
using MobileFramework.Config;
using MobileFramework.Engine;

namespace Module.MieFatture {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FattureListaViewCell : ViewCell {

        public FattureListaViewCell() {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();
           
            // Runs on every binding change, so the button is restyled and given the cached command
            // each time the cell is reused; changes to Design made before rebinding take effect
            // here.
            StaticDesigner.Support.ButtonDesigner.Apply(buttonSegnalazioni, Design, true);
            buttonSegnalazioni.Command = DoSegnalazioneCommad;

        }

        public void DownloadFattura(object sender, EventArgs parameters) {
            // The tap's parameter must be an InvoiceListItem; any other parameter or event-args
            // type makes these casts throw InvalidCastException.
            var tapped = (Xamarin.Forms.TappedEventArgs)parameters;
            var item = (InvoiceListItem)tapped.Parameter;
            item.ParentViewModel.DownloadFattura(item.Entity);
        }
        public void DoPagamento(object sender, EventArgs parameters) {
            var tapped = (Xamarin.Forms.TappedEventArgs)parameters;
            var item = (InvoiceListItem)tapped.Parameter;
            item.ParentViewModel.DoPagamento(item.Entity);
        }

        private Command _DoSegnalazioneCommad;
        public Command DoSegnalazioneCommad {
            get {
                // Built on first access and reused afterwards, so every rebinding assigns the same
                // Command instance.
                return _DoSegnalazioneCommad ?? (_DoSegnalazioneCommad = new Command<InvoiceListItem>((item) => {
                    AppEngine.BeginAsyncAction(() => {
                        item.ParentViewModel.DoSegnalazione(item.Entity);
                    });
                }));
            }
        }

        /// <summary>
        /// The colours are copied from the default button design once, when the cell is
        /// constructed.
        /// </summary>
        public MobileFramework.Config.Design.DesignDataButton Design { get; set; } = new MobileFramework.Config.Design.DesignDataButton() {
            ConvertedBackgroundColor = MobileFramework.Config.StaticDesigner.DesignData.ButtonDefault.ConvertedBackgroundColor,
            ConvertedBorderColor = MobileFramework.Config.StaticDesigner.DesignData.ButtonDefault.ConvertedBorderColor,
            BorderRadius = 7,
            BorderWidth = 0,
            WidthRequest = 96,
            HeightRequest = 26,
            TextFontSize = "Micro",
            TextColor = "White"
        };
    }
}
