/*
 * List-row view model that wraps one OrdineBloccato for ListaSbloccoViewModel. The constructor
 * builds four lock indicators for block types "001" to "004", all starting unlocked, and then
 * applies each entry of the order's ListaBlocchi through CambioStatoBlocco. CambioStatoBlocco
 * updates the matching indicator's flag, icon and color and raises change notifications.
 * IsBottoneVisibile is true while any indicator is blocked, and each update also sets IsToDelete
 * to its negation. The other properties pass order, agency, deposit, destination and customer
 * fields through, some of them joined as "code - description" strings.
 */
using System;
using Xamarin.Forms;
using Module.SbloccoOrdini.Data;
using MobileFramework.Engine;
using MobileFramework.Forms.Utility.ListView;
using MobileFramework.Localization;        
using MobileFramework.Config;

namespace Module.SbloccoOrdini
{
    public class LockedOrderListItem : EntityListItemVieModel<OrdineBloccato, ListaSbloccoViewModel>
    {
        public LockedOrderListItem(OrdineBloccato source, ListaSbloccoViewModel viewModel)
        {
            Entity = source;
            ParentViewModel = viewModel;

            // All four indicators must exist before the loop below, because CambioStatoBlocco
            // writes to them directly.
            Lock1 = new LockedItem()
            {
                Codice = "001",
                Descrizione = I18n.Translate("SbloccoOrdini_LABEL_FIDO_INSUFFICIENTE"),
                Bloccato = false,
                Icon = _iconFromNumber(false),
                Color = StaticDesigner.TextColorFirst
            };

            Lock2 = new LockedItem()
            {
                Codice = "002",
                Descrizione = I18n.Translate("SbloccoOrdini_LABEL_PRESENZA_INSOLUTI"),
                Bloccato = false,
                Icon = _iconFromNumber(false),
                Color = StaticDesigner.TextColorFirst
            };

            Lock3 = new LockedItem {

                Codice = "003",
                Descrizione = I18n.Translate("SbloccoOrdini_LABEL_PRESENZA_SCADUTI"),
                Bloccato = false,
                Icon = _iconFromNumber(false),
                Color = StaticDesigner.TextColorFirst
            };

            Lock4 = new LockedItem {

                Codice = "004",
                Descrizione = I18n.Translate("SbloccoOrdini_LABEL_PREZZO_MINIMO"),
                Bloccato = false,
                Icon = _iconFromNumber(false),
                Color = StaticDesigner.TextColorFirst
            };

            // Entries are applied in list order, so when two entries share a TipoBlocco the later
            // one wins; for example, "001" blocked and then "001" unblocked leaves Lock1 unlocked.
            foreach (var blocco in source.ListaBlocchi)
            {
                CambioStatoBlocco(blocco.TipoBlocco, blocco.IsBloccato, blocco.LivelloBlocco, blocco.AbilitazioneSblocco);
            }
        }

        /// <summary>
        /// Maps tipoBlocco "001" to "004" onto Lock1 to Lock4. The number argument selects the
        /// icon, and abilitazioneSblocco is passed to _colorFromNumber. Because LockedItem's
        /// auto-property setters raise nothing, the parent raises the LockN change itself after
        /// mutating that indicator.
        /// </summary>
        public void CambioStatoBlocco(string tipoBlocco, bool bloccato, int number, string abilitazioneSblocco)
        {
            switch (tipoBlocco)
            {
                case "001":
                    Lock1.Bloccato = bloccato;
                    Lock1.Icon = _iconFromNumber(bloccato, number);
                    Lock1.Color = _colorFromNumber(bloccato, abilitazioneSblocco);
                    OnPropertyChanged("Lock1");
                    break;
                case "002":
                    Lock2.Bloccato = bloccato;
                    Lock2.Icon = _iconFromNumber(bloccato, number);
                    Lock2.Color = _colorFromNumber(bloccato, abilitazioneSblocco);
                    OnPropertyChanged("Lock2");
                    break;
                case "003":
                    Lock3.Bloccato = bloccato;
                    Lock3.Icon = _iconFromNumber(bloccato, number);
                    Lock3.Color = _colorFromNumber(bloccato, abilitazioneSblocco);
                    OnPropertyChanged("Lock3");
                    break;
                case "004":
                    Lock4.Bloccato = bloccato;
                    Lock4.Icon = _iconFromNumber(bloccato, number);
                    Lock4.Color = _colorFromNumber(bloccato, abilitazioneSblocco);
                    OnPropertyChanged("Lock4");
                    break;
                // An unknown code is only logged and no indicator changes, but the notifications
                // below still run and IsToDelete is recomputed.
                default:
                    Logger.Instance.Error("Class OrdineBloccato.OrdineBlocco not valid code for 'TipoBlocco': '" + tipoBlocco + "'");
                    break;
            }

            // IsBottoneVisibile is computed, so it is only announced here, while IsToDelete is
            // stored, so it is set and then announced. For example, with "001" blocked and the
            // rest unlocked, the button is visible and IsToDelete is false.
            OnPropertyChanged("IsBottoneVisibile");
            IsToDelete = !IsBottoneVisibile;
            OnPropertyChanged("IsToDelete");
        }


        
        #region Helper properties

        /// <summary>
        /// When not blocked the result is always "md-crop-square", whatever the number. When
        /// blocked, 1 gives "md-looks-one", 2 gives "md-looks-two", 3 to 6 give "md-looks-" plus
        /// the digit (4 gives "md-looks-4"), and any other value, such as 0 or -1, gives "md-lock".
        /// </summary>
        private string _iconFromNumber(bool bloccato, int number = 0)
        {
            if (!bloccato)
                return "md-crop-square";

            switch (number)
            {
                case 1:
                    return "md-looks-one";
                case 2:
                    return "md-looks-two";
                case 3:
                case 4:
                case 5:
                case 6:
                    return "md-looks-" + number;
            }
            

            return "md-lock";
        }

        /// <summary>
        /// Whatever the arguments, this returns StaticDesigner.TextColorFirst, the same color the
        /// indicators start with.
        /// </summary>
        private Color _colorFromNumber(bool bloccato, string abilitazione)
        {
            return StaticDesigner.TextColorFirst;
        }
        #endregion
        #region Source button properties

        public string Numero
        {
            get
            {
                return Entity.NumeroOrdine;
            }
        }
        public DateTime Data
        {
            get
            {
                return Entity.DataOrdine;
            }
        }

        public string AgenziaCodice
        {
            get
            {
                return Entity.CodiceAgenzia;
            }
        }

        public string AgenziaDescrizione
        {
            get
            {
                return Entity.DescrizioneAgenzia;
            }
        }

        /// <summary>
        /// String concatenation turns a null part into empty text, so code "A1" with a null
        /// description gives "A1 - "; the other extended descriptions behave the same way.
        /// </summary>
        public string AgenziaDescrizioneEstesa
        {
            get
            {
                return Entity.CodiceAgenzia + " - " + Entity.DescrizioneAgenzia;
            }
        }


        public string DepositoCodice
        {
            get
            {
                return Entity.CodiceDeposito;
            }
        }
        public string DepositoDescrizione
        {
            get
            {
                return Entity.DescrizioneDeposito;
            }
        }

        public string DepositoDescrizioneEstesa
        {
            get
            {
                return Entity.CodiceDeposito + " - " + Entity.DescrizioneDeposito;
            }
        }

        public string DestinazioneCodice
        {
            get
            {
                return Entity.CodiceDestinazione;
            }
        }

        public string DestinazioneRagioneSociale
        {
            get
            {
                return Entity.RagioneSocialeDestinazione;
            }
        }

        public string DestinazioneDescrizioneEstesa
        {
            get
            {
                return Entity.CodiceDestinazione + " - " + Entity.RagioneSocialeDestinazione;
            }
        }

        public string DestinazioneIndirizzo
        {
            get
            {
                return Entity.IndirizzoDestinazione;
            }
        }

        public string DestinazioneCap
        {
            get
            {
                return Entity.CapDestinazione;
            }
        }

        public string DestinazioneLocalita
        {
            get
            {
                return Entity.LocalitaDestinazione;
            }
        }
        public string ClienteCodice
        {
            get
            {
                return Entity.CodiceCliente;
            }
        }

        public string ClienteRagioneSociale
        {
            get
            {
                return Entity.RagioneSocialeCliente;
            }
        }
        public string ClienteDescrizioneEstesa
        {
            get
            {
                return Entity.CodiceCliente + " - " + Entity.RagioneSocialeCliente;
            }
        }

        public string ClienteIndirizzo
        {
            get
            {
                return Entity.IndirizzoCliente;
            }
        }

        public string ClienteCap
        {
            get
            {
                return Entity.CapCliente;
            }
        }

        public string ClienteLocalita
        {
            get
            {
                return Entity.LocalitaCliente;
            }
        }

        /// <summary>
        /// Recomputed from the four flags on every read.
        /// </summary>
        public bool IsBottoneVisibile {
            get {
                return Lock1.Bloccato || Lock2.Bloccato || Lock3.Bloccato || Lock4.Bloccato;
            }
        }

        /// <summary>
        /// Set only in CambioStatoBlocco, so an order with an empty ListaBlocchi keeps the default
        /// false even though no indicator is blocked.
        /// </summary>
        public bool IsToDelete { get; private set; }


        #endregion

        /// <summary>
        /// Each indicator is assigned once in the constructor and then changed in place; the UI
        /// sees those changes through the LockN notifications raised in CambioStatoBlocco.
        /// </summary>
        public LockedItem Lock1 { get; private set; }

        public LockedItem Lock2 { get; private set; }

        public LockedItem Lock3 { get; private set; }

        public LockedItem Lock4 { get; private set; }
    }


    public class LockedItem : ObservableListItem
    {
        public string Descrizione { get;  set; }
        public string Codice { get;  set; }
        public bool Bloccato { get;  set; }
        public string Icon { get;  set; }
        public Color Color { get; set; }
        /// <summary>
        /// Always the negation of Bloccato; no notification of its own is raised here.
        /// </summary>
        public bool Libero { get { return !Bloccato; } }
    }
}
