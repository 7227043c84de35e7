/*
 * Shows one SituazioneContabileItem, received by the constructor, in a modal page whose XAML binds
 * to the page itself; ChiudiCommand closes the modal through the engine's navigation.
 */
using MobileFramework.Engine;
using MobileFramework.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Module.SituazioneContabile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SituazioneContabileModal : ContentPageModalEngine
    {
        public SituazioneContabileItem SituazioneContabile { get; set; }
        public SituazioneContabileModal(SituazioneContabileItem situazioneContabile)
        {
            SituazioneContabile = situazioneContabile;
            // Using the page as BindingContext lets the XAML reach SituazioneContabile and
            // ChiudiCommand.
            BindingContext = this;
            InitializeComponent();
        }


        #region Commands
        private Command _ChiudiCommand;
        public Command ChiudiCommand
        {
            get
            {
                // Built on first read and cached, so every binding shares one Command; its
                // parameter is ignored.
                return _ChiudiCommand ?? (_ChiudiCommand = new Command((obj) =>
                {
                    _executeChiudiCommand();
                }));
            }
        }
        private void _executeChiudiCommand()
        {
            AppEngine.Instance.Navigation.ModalCloseAsync();
        }
        #endregion
    }
}
