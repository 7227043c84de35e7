/*
 * Wraps one row of the locked-order detail list around a parent item, the order, one lock entry
 * and a row type. Most members are read-only projections of these for binding, plus two mutable
 * visibility flags. The row type picks which section of the row template is visible. Unlocked
 * marks the wrapped lock as manually unlocked and stamps the note and time. It then copies the new
 * state to the matching locks of the parent item, which is told of each change. Setters write
 * through to the lock entity and raise notifications for the properties derived from it.
 */
using MobileFramework.Forms.Utility.ListView;
using MobileFramework.Localization;
using MobileFramework.Utility;
using Module.SbloccoOrdini.Data;
using System;

namespace Module.SbloccoOrdini
{
    public class LockedOrderDetailListItem : ObservableListItem
    {
        /// <summary>
        /// These four fields are set once in the constructor; the detail view model passes the same
        /// ParentItem and ParentEntity to every row of an order.
        /// </summary>
        public readonly LockedOrderListItem ParentItem;
        public readonly OrdineBloccato ParentEntity;
        public readonly OrdineBlocco Entity;
        public readonly DetailType DetailType;

        public LockedOrderDetailListItem(
            LockedOrderListItem item
            , OrdineBloccato parent
            , OrdineBlocco source
            , DetailType type
            )
        {
            ParentItem = item;
            ParentEntity = parent;
            Entity = source;
            DetailType = type;

            // Initial state: a locked entry shows the unlock button and an unlocked one shows the
            // outcome; the two flags always start opposite.
            IsBottoneVisibile = IsBloccato;
            IsEsitoVisibile = !IsBloccato;
        }

        /// <summary>
        /// IsEsitoVisibile is set before StatoBlocco so that the StatoBlocco notification re-reads
        /// IsNotaSbloccoVisible with the outcome already visible, which hides the note input.
        /// </summary>
        public void Unlocked()
        {
            IsBottoneVisibile = false;
            IsEsitoVisibile = true;

            StatoBlocco = OrdineBlocco.STATO_SBLOCCATO_MANUALE;
            // The text entered in NotaSblocco becomes the stored note of the lock.
            NoteBlocco = NotaSblocco;
            DataSblocco = DateTime.Now;

            // Every entry of the parent list with the same TipoBlocco is updated, so duplicates of
            // a type all change. CambioStatoBlocco receives each entry's new state, level and
            // unlock permission.
            foreach (OrdineBlocco item in ParentItem.Entity.ListaBlocchi)
            {
                if (item.TipoBlocco == Entity.TipoBlocco)
                {
                    item.StatoBlocco = OrdineBlocco.STATO_SBLOCCATO_MANUALE;
                    ParentItem.CambioStatoBlocco(item.TipoBlocco, item.IsBloccato, item.LivelloBlocco, item.AbilitazioneSblocco);
                }
            }
        }

        /// <summary>
        /// The translation key ends with the raw flag: a flag of X reads
        /// LABEL_CREDITO_ASSICURATO_X.
        /// </summary>
        public string CreditoAssicuratoLabel=> I18n.Translate("LABEL_CREDITO_ASSICURATO_" + ParentEntity.FlagCreditoAssicurato);

        public string NotaSblocco { get; set; }
        /// <summary>
        /// The note input shows only when the user may unlock and the outcome is not yet shown.
        /// </summary>
        public bool IsNotaSbloccoVisible => AbilitazioneSblocco && !IsEsitoVisibile;

        public string OrdineNumero => ParentEntity.NumeroOrdine;
        public DateTime OrdineData => ParentEntity.DataOrdine;
        public string AgenziaCodice => ParentEntity.CodiceAgenzia;
        public string AgenziaDescrizione => ParentEntity.DescrizioneAgenzia;
        /// <summary>
        /// Extended descriptions join code and name with a dash: code 10 and name Nord give "10 -
        /// Nord".
        /// </summary>
        public string AgenziaDescrizioneEstesa => ParentEntity.CodiceAgenzia + " - " + ParentEntity.DescrizioneAgenzia;
        public string DepositoCodice => ParentEntity.CodiceDeposito;
        public string DepositoDescrizione => ParentEntity.DescrizioneDeposito;
        public string DepositoDescrizioneEstesa => ParentEntity.CodiceDeposito + " - " + ParentEntity.DescrizioneDeposito;
        public string DestinazioneCodice => ParentEntity.CodiceDestinazione;
        public string DestinazioneRagioneSociale => ParentEntity.RagioneSocialeDestinazione;
        public string DestinazioneDescrizioneEstesa => ParentEntity.CodiceDestinazione + " - " + ParentEntity.RagioneSocialeDestinazione;
        public string DestinazioneIndirizzo => ParentEntity.IndirizzoDestinazione;
        public string DestinazioneCap => ParentEntity.CapDestinazione;
        public string DestinazioneLocalita => ParentEntity.LocalitaDestinazione;
        public string ClienteCodice => ParentEntity.CodiceCliente;
        public string ClienteRagioneSociale => ParentEntity.RagioneSocialeCliente;
        public string ClienteDescrizioneEstesa => ParentEntity.CodiceCliente + " - " + ParentEntity.RagioneSocialeCliente;
        public string ClienteIndirizzo => ParentEntity.IndirizzoCliente;
        public string ClienteCap => ParentEntity.CapCliente;
        public string ClienteLocalita => ParentEntity.LocalitaCliente;

        public string Descrizione { get; set; }

        /// <summary>
        /// Exactly one of HeaderVisible and LockVisible is true; each LockN flag matches the row
        /// type the view model creates for codes 001 to 004.
        /// </summary>
        public bool HeaderVisible => DetailType == DetailType.DatiCliente;
        public bool LockVisible => DetailType != DetailType.DatiCliente;
        public bool Lock1Visible => DetailType == DetailType.FidoInsufficiente;
        public bool Lock2Visible => DetailType == DetailType.PresenzaInsoluti;
        public bool Lock3Visible => DetailType == DetailType.PresenzaScaduti;
        public bool Lock4Visible => DetailType == DetailType.PrezzoMinimo;

        private bool _isBottoneVisibile;
        public bool IsBottoneVisibile
        {
            get => _isBottoneVisibile;
            set
            {
                _isBottoneVisibile = value;
                OnPropertyChanged(nameof(IsBottoneVisibile));
            }
        }

        private bool _isEsitoVisibile;
        public bool IsEsitoVisibile
        {
            get => _isEsitoVisibile;
            set
            {
                _isEsitoVisibile = value;
                OnPropertyChanged(nameof(IsEsitoVisibile));
            }
        }

        public string TipoBlocco => Entity.TipoBlocco;
        public int ProgressivoBlocco => Entity.ProgressivoBlocco;
        public string StatoBlocco
        {
            get => Entity.StatoBlocco;
            set
            {
                Entity.StatoBlocco = value;
                // These notifications use string names, so renaming any of these properties means
                // updating the literals here.
                OnPropertyChanged("StatoBlocco");
                OnPropertyChanged("AbilitazioneSblocco");
                OnPropertyChanged("IsBloccato");
                OnPropertyChanged("IsSbloccato");
                OnPropertyChanged("IsNotaSbloccoVisible");
            }
        }
        public DateTime? DataSblocco
        {
            get => Entity.DataSblocco;
            set
            {
                Entity.DataSblocco = value;
                OnPropertyChanged(nameof(DataSblocco));
            }
        }
        public string NoteBlocco
        {
            get => Entity.NoteBlocco;
            set
            {
                Entity.NoteBlocco = value;
                OnPropertyChanged(nameof(NoteBlocco));
                OnPropertyChanged(nameof(IsNoteBloccoVisible));
            }
        }

        /// <summary>
        /// A stored note is shown only while the lock is still active.
        /// </summary>
        public bool IsNoteBloccoVisible => !string.IsNullOrWhiteSpace(Entity.NoteBlocco) && IsBloccato;
        public string UtenteSblocco => Entity.UtenteSblocco;
        public int GiorniDilazione => Entity.GiorniDilazione;
        public int GiorniRitardoPagamento => Entity.GiorniRitardoPagamento;
        /// <summary>
        /// Amounts are formatted for display by FormatHelper; the average price and Delta can be
        /// absent, and their visibility flags follow HasValue.
        /// </summary>
        public string ImportoPrezzoOrdine => FormatHelper.CurrencyFormat(Entity.ImportoPrezzoOrdine);
        public string ImportoPrezzoMinimo => FormatHelper.CurrencyFormat(Entity.ImportoPrezzoMinimo);
        public string ImportoPrezzoMedio => FormatHelper.CurrencyFormat(Entity.ImportoPrezzoMedio);
        public bool IsImportoPrezzoMedioVisible => (Entity.ImportoPrezzoMedio.HasValue);
        public string Delta => FormatHelper.CurrencyFormat(Entity.Delta);
        public bool IsDeltaVisible => (Entity.Delta.HasValue);
        public string ImportoPrezzoRiferimento => FormatHelper.CurrencyFormat(Entity.ImportoPrezzoRiferimento);
        public string ImportoFidoDisponibile => FormatHelper.CurrencyFormat(Entity.ImportoFidoDisponibile);
        public string ImportoSaldoCliente => FormatHelper.CurrencyFormat(Entity.ImportoSaldoCliente);
        public string TipoBloccoFido => Entity.TipoBloccoFido;
        public string GruppoSblocco => Entity.GruppoSblocco;
        /// <summary>
        /// Only the exact string S enables unlocking; null, a lower-case s or any other value gives
        /// false.
        /// </summary>
        public bool AbilitazioneSblocco => "S" == Entity.AbilitazioneSblocco;
        public bool IsBloccato => Entity.IsBloccato;
        public bool IsSbloccato => !IsBloccato;
        public string Messaggio => Entity.Messaggio;
    }
}
