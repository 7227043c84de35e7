/*
 * Lets the user enter or search for a customer code, checks that the code is valid, and then
 * downloads and opens that customer's statement document. OpenCommand runs _executeOpen inside
 * AppEngine.BeginAsyncAction. A valid code leads to _download, and an invalid one shows a
 * translated alert. The customer properties raise change notifications so that the page bindings
 * stay in step.
 */
using System.IO;
using Acr.UserDialogs;
using MobileFramework.Engine;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Http;
using MobileFramework.Localization;
using Module.Page.Clienti;
using Module.SbloccoOrdini.Data;
using Module.SbloccoOrdini.Download;
using Module.Common.Data.Anagrafiche;
using Xamarin.Forms;

namespace Module.SbloccoOrdini
{
    public class EstrattoContoViewModel : ContentPageViewModelBase<EstrattoContoPage>, UseCustomerSearchFilter
    {
        /// <summary>
        /// Set once in the constructor and read-only after that.
        /// </summary>
        public readonly bool AdminMode;

        public EstrattoContoViewModel(EstrattoContoPage page, bool adminMode) : base(page)
        {
            AdminMode = adminMode;
        }

        private string _customerCode;

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is the same,
        /// so bound controls always refresh.
        /// </summary>
        public string CustomerCode
        {
            get => _customerCode;
            set
            {
                _customerCode = value;
                OnPropertyChanged();
            }
        }

        private bool _enableCustomer;

        public bool IsCustomerEnabled
        {
            get => _enableCustomer;
            set
            {
                _enableCustomer = value;
                OnPropertyChanged();
            }
        }

        private bool _visibleCustomer;

        public bool IsCustomerVisible
        {
            get => _visibleCustomer;
            set
            {
                _visibleCustomer = value;
                OnPropertyChanged();
            }
        }

        public ICustomerListItem CustomerObject { get; set; } = null;

        public bool CustomerSearchModalOpened { get; set; } = false;

        private Command _openCustomerSeachModalCommand;

        /// <summary>
        /// The command is created on first access and cached in the field, so bindings always get
        /// the same instance. It passes this view model to the search modal.
        /// </summary>
        public Command OpenCustomerSeachModalCommand => _openCustomerSeachModalCommand ?? (_openCustomerSeachModalCommand = new Command(() =>
        {
            CustomerSearchFilterModal.Open(this);
        }));

        public bool FlagAbilitaConsegna { get; set; }

        private Command _openCommand;

        /// <summary>
        /// Cached lazily in the same way, so each binding reuses one Command instance.
        /// </summary>
        public Command OpenCommand => _openCommand ?? (_openCommand = new Command(() =>
        {
            _executeOpen();
        }));

        private void _executeOpen()
        {
            AppEngine.BeginAsyncAction(() =>
            {
                // A null, empty or whitespace-only code ends the action silently, with no
                // verification and no dialog.
                if (string.IsNullOrWhiteSpace(CustomerCode))
                {
                    return;
                }

                    // The success callback ignores its result and goes straight to _download. The
                    // failure callback only shows an alert whose OK action does nothing.
                    ClientiAltContainer.Instance.VerifyCustomerCode(CustomerCode, result =>
                    {
                        _download();
                    }, number =>
                        {
                            UserDialogs.Instance.Alert(new AlertConfig()
                                .SetTitle(I18n.Translate("TITLE_ESTRATTO_CONTO"))
                                .SetMessage(I18n.Translate("TEXT_CODICE_CLIENTE_NON_VALIDO"))
                                .SetOkText(I18n.Translate("BUTTON_CHIUDI"))
                                .SetAction(() => { }));
                        }, false
                    );
            });
        }

        private void _download()
        {
            // Files go into a subfolder of the download folder named after the customer code, for
            // example the download folder plus C001 gives .../C001.
            var destinationFolder = AppEngine.PlatformSwitch(Path.Combine(appEngine.FileHelper.GetDownloadFolder, CustomerCode),
                                                             Path.Combine(appEngine.FileHelper.GetDownloadFolder, CustomerCode));
            // The callback shows an error alert titled with the page Title.
            DocumentEstrattoConto.Instance.DownloadAndOpenAsync(CustomerCode, destinationFolder, result =>
            {
                UserDialogs.Instance.Alert(new AlertConfig().SetTitle(Title).SetMessage(I18n.Translate("TEXT_ERRORE_DOCUMENTO")).SetOkText(I18n.Translate("BUTTON_CHIUDI")));
            });
        }
    }
}
