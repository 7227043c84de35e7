/*
 * A modal in which one order gets its rating. The constructor clears the Selected flags on the
 * shared levels and binds them to the list. Picking a level marks it and enables the confirm
 * button, while tapping an emoticon selects by Id and sends at once. Sending posts the order
 * number and the level's Value; on success the row's Evaluetion is set, which refreshes the list
 * page, and the modal closes. Failures and a missing choice show alerts titled with the list
 * page's title.
 */
using Acr.UserDialogs;
using Module.Valutazione.Data;
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Helper;
using MobileFramework.Engine.Module;
using MobileFramework.Forms;
using MobileFramework.Http;
using MobileFramework.Http.Output.DTO;
using MobileFramework.Localization;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Module.Valutazione
{
    public partial class ValutazioneModal : ContentPageModalEngine
    {
        /// <summary>
        /// Only its Title is read, for the alert headings.
        /// </summary>
        private ListaDaValutarePage ParentPage;
        /// <summary>
        /// The level chosen in this modal; it stays null until the user picks one.
        /// </summary>
        private EvaluetionItem selectedEmoticon;
        private bool _bottoneAttivo;

        public EvaluationOrderListItem Ordine { set; get; }

        public ValutazioneModal(EvaluationOrderListItem ordine, ListaDaValutarePage page)
        {
            this.ParentPage = page;
            this.Ordine = ordine;
            // Bound to itself so the XAML reaches Ordine, BottoneAttivo and the commands.
            this.BindingContext = this;
            InitializeComponent();
            StaticDesigner.Support.ButtonDesigner.ApplyDefault(this.buttonConfirm);
            // Every modal shares the same level objects, so without this reset the flags from an
            // earlier modal would still show as selected.
            EvaluetionHandler.Instance.ResetSelected();
            BottoneAttivo = false;
            listaStati.ItemsSource = EvaluetionHandler.Instance.Values;
            listaStati.ItemSelected += OnItemSelected;
        }

        /// <summary>
        /// Unmarks the previous choice before marking the new one, so at most one level shows as
        /// selected. Passing null clears the choice.
        /// </summary>
        void ChangeSelected(EvaluetionItem item)
        {
            if (selectedEmoticon != null)
            {
                selectedEmoticon.Selected = false;
            }
            selectedEmoticon = item;
            if (selectedEmoticon != null)
            {
                selectedEmoticon.Selected = true;
            }
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is EvaluetionItem item)
            {
                ChangeSelected(item);
                BottoneAttivo = true;
            }
        }

        void SelectAndConfirm(object sender, EventArgs args)
        {
            // The tap parameter must be a boxed int Id. ById returns null for an unknown id, and
            // the send then stops at the missing-choice alert.
            var id = (int)((TappedEventArgs)args).Parameter;
            ChangeSelected(EvaluetionHandler.Instance.ById(id));
            this._executeEsegui();
        }

        public bool BottoneAttivo
        {
            get
            {
                return this._bottoneAttivo;
            }
            set
            {
                this._bottoneAttivo = value;
                this.OnPropertyChanged(nameof(BottoneAttivo));
            }
        }


        #region "EseguiCommand"

        private Command _EseguiCommand;

        public Command EseguiCommand
        {
            get
            {
                return this._EseguiCommand ?? (this._EseguiCommand = new Command(() => this._executeEsegui()));
            }
        }

        private void _executeEsegui()
        {
            AppEngine.BeginAsyncAction(() =>
            {
                // Checked inside the async action, so the alert is raised from there.
                if(selectedEmoticon == null)
                {
                    UserDialogs.Instance.Alert(new AlertConfig()
                        .SetTitle(this.ParentPage.Title)
                        .SetMessage(I18n.Translate("TEXT_SELEZIONA_UN_VALORE"))
                        .SetOkText(I18n.Translate("BUTTON_CHIUDI")));
                    return;
                }

                var data = new InviaValutazioneJsonRequest();
                data.NumeroOrdine = Ordine.Numero;
                // Sends Value, not Id: choosing Good sends 4, while its Id is 8.
                data.Valutazione = selectedEmoticon.Value;

                var request = this.appEngine.HttpRequest<EmptyOutputDTO>(StaticConfig.ConfigData.Server.BuildUrl("Order.InviaValutazione"));

                DialogHelper.Instance.StartTaskWithLoadingDialog(request.DoPostAsync(
                    data,
                    result =>
                    {
                        if(result.IsValid)
                        {
                            // Setting this raises the row's change event, so the list shows the
                            // new level and a tap no longer reopens this order.
                            Ordine.Evaluetion = selectedEmoticon;
                            // The close is started without being awaited.
                            AppEngine.Instance.Navigation.ModalCloseAsync();
                        }
                        else
                        {
                            // On failure the modal stays open and keeps the choice, so the user
                            // can send again.
                            UserDialogs.Instance.Alert(new AlertConfig()
                                .SetTitle(this.ParentPage.Title)
                                .SetMessage(result.Message)
                                .SetOkText(I18n.Translate("BUTTON_CHIUDI")));
                        }
                    }
                ));
            });
        }

        #endregion //"EseguiCommand"

        #region "ChiudiCommand"

        private Command _ChiudiCommand;

        public Command ChiudiCommand
        {
            get
            {
                return this._ChiudiCommand ?? (this._ChiudiCommand = new Command(() => this.ExecuteChiudiCommand()));
            }
        }

        private void ExecuteChiudiCommand()
        {
            // Closes without sending, so the row keeps its previous rating.
            AppEngine.Instance.Navigation.ModalCloseAsync();
        }

        #endregion //"ChiudiCommand"
    }
}
