namespace Module.Resources
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;
    

    internal partial class Localization
    {
        internal static string COMMAND_ADESIONE
        {
            get
            {
                return ResourceManager.GetString("COMMAND_ADESIONE", resourceCulture);
            }
        }

        internal static string FATTURA_STATO_NONSALDATA
        {
            get
            {
                return ResourceManager.GetString("FATTURA_STATO_NONSALDATA", resourceCulture);
            }
        }

        internal static string FATTURA_STATO_SALDATA
        {
            get
            {
                return ResourceManager.GetString("FATTURA_STATO_SALDATA", resourceCulture);
            }
        }

        internal static string FATTURA_STATO_SCADUTA
        {
            get
            {
                return ResourceManager.GetString("FATTURA_STATO_SCADUTA", resourceCulture);
            }
        }

        internal static string FATTURA_STATO_TUTTI
        {
            get
            {
                return ResourceManager.GetString("FATTURA_STATO_TUTTI", resourceCulture);
            }
        }

        internal static string FatturaOnline_DOC1
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_DOC1", resourceCulture);
            }
        }

        internal static string FatturaOnline_DOC2
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_DOC2", resourceCulture);
            }
        }

        internal static string FatturaOnline_STATO_SERVIZIO_ATTIVO
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_STATO_SERVIZIO_ATTIVO", resourceCulture);
            }
        }

        internal static string FatturaOnline_STATO_SERVIZIO_NONATTIVO
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_STATO_SERVIZIO_NONATTIVO", resourceCulture);
            }
        }

        internal static string FatturaOnline_STATO_SERVIZIO_SCONOSCIUTO
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_STATO_SERVIZIO_SCONOSCIUTO", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_DESET_ERRORE
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_DESET_ERRORE", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_DESET_OK
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_DESET_OK", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_DISATTIVAZIONE
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_DISATTIVAZIONE", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_GET_ERRORE
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_GET_ERRORE", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_LINK1
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_LINK1", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_LINK1_ALERT
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_LINK1_ALERT", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_LINK1_INFO
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_LINK1_INFO", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_LINK2
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_LINK2", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_LINK2_ALERT
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_LINK2_ALERT", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_LINK2_INFO
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_LINK2_INFO", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_PRINCIPALE
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_PRINCIPALE", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_SET_ERRORE
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_SET_ERRORE", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_SET_OK
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_SET_OK", resourceCulture);
            }
        }

        internal static string Fatture_TEXT_OBJECT_RECLAMI
        {
            get
            {
                return ResourceManager.GetString("Fatture_TEXT_OBJECT_RECLAMI", resourceCulture);
            }
        }

        internal static string LABEL_DATA_FATTURA
        {
            get
            {
                return ResourceManager.GetString("LABEL_DATA_FATTURA", resourceCulture);
            }
        }

        internal static string LABEL_DATA_FATTURA_A
        {
            get
            {
                return ResourceManager.GetString("LABEL_DATA_FATTURA_A", resourceCulture);
            }
        }

        internal static string LABEL_DATA_FATTURA_DA
        {
            get
            {
                return ResourceManager.GetString("LABEL_DATA_FATTURA_DA", resourceCulture);
            }
        }

        internal static string LABEL_FATTURA_NUMERO
        {
            get
            {
                return ResourceManager.GetString("LABEL_FATTURA_NUMERO", resourceCulture);
            }
        }

        internal static string LABEL_FATTURA_STATO
        {
            get
            {
                return ResourceManager.GetString("LABEL_FATTURA_STATO", resourceCulture);
            }
        }

        internal static string LABEL_NUMERO_FATTURA_A
        {
            get
            {
                return ResourceManager.GetString("LABEL_NUMERO_FATTURA_A", resourceCulture);
            }
        }

        internal static string LABEL_NUMERO_FATTURA_DA
        {
            get
            {
                return ResourceManager.GetString("LABEL_NUMERO_FATTURA_DA", resourceCulture);
            }
        }

        internal static string LeMiefatture_COMMAND_SEGNALAZIONI
        {
            get
            {
                return ResourceManager.GetString("LeMiefatture_COMMAND_SEGNALAZIONI", resourceCulture);
            }
        }

        internal static string LeMieFatture_TEXT_ALERT
        {
            get
            {
                return ResourceManager.GetString("LeMieFatture_TEXT_ALERT", resourceCulture);
            }
        }

        internal static string LeMieFatture_TEXT_CLIENTE_OBBLIGATORIO
        {
            get
            {
                return ResourceManager.GetString("LeMieFatture_TEXT_CLIENTE_OBBLIGATORIO", resourceCulture);
            }
        }

        internal static string PLACEHOLDER_NUMERO_FATTURA_A
        {
            get
            {
                return ResourceManager.GetString("PLACEHOLDER_NUMERO_FATTURA_A", resourceCulture);
            }
        }

        internal static string PLACEHOLDER_NUMERO_FATTURA_DA
        {
            get
            {
                return ResourceManager.GetString("PLACEHOLDER_NUMERO_FATTURA_DA", resourceCulture);
            }
        }

        internal static string TITLE_FATTURA_ONLINE
        {
            get
            {
                return ResourceManager.GetString("TITLE_FATTURA_ONLINE", resourceCulture);
            }
        }

        internal static string TITLE_FATTURE_PAGAMENTI
        {
            get
            {
                return ResourceManager.GetString("TITLE_FATTURE_PAGAMENTI", resourceCulture);
            }
        }

        internal static string TITLE_MIE_FATTURE
        {
            get
            {
                return ResourceManager.GetString("TITLE_MIE_FATTURE", resourceCulture);
            }
        }
    }

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
    internal class Localization_it_IT
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Localization_it_IT()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager manager = new ResourceManager("Module.Resources.Localization.it-IT", typeof(Localization_it_IT).GetTypeInfo().Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string COMMAND_ADESIONE
        {
            get
            {
                return ResourceManager.GetString("COMMAND_ADESIONE", resourceCulture);
            }
        }

        internal static string FATTURA_STATO_NONSALDATA
        {
            get
            {
                return ResourceManager.GetString("FATTURA_STATO_NONSALDATA", resourceCulture);
            }
        }

        internal static string FATTURA_STATO_SALDATA
        {
            get
            {
                return ResourceManager.GetString("FATTURA_STATO_SALDATA", resourceCulture);
            }
        }

        internal static string FATTURA_STATO_SCADUTA
        {
            get
            {
                return ResourceManager.GetString("FATTURA_STATO_SCADUTA", resourceCulture);
            }
        }

        internal static string FATTURA_STATO_TUTTI
        {
            get
            {
                return ResourceManager.GetString("FATTURA_STATO_TUTTI", resourceCulture);
            }
        }

        internal static string FatturaOnline_STATO_SERVIZIO_ATTIVO
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_STATO_SERVIZIO_ATTIVO", resourceCulture);
            }
        }

        internal static string FatturaOnline_STATO_SERVIZIO_NONATTIVO
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_STATO_SERVIZIO_NONATTIVO", resourceCulture);
            }
        }

        internal static string FatturaOnline_STATO_SERVIZIO_SCONOSCIUTO
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_STATO_SERVIZIO_SCONOSCIUTO", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_DESET_ERRORE
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_DESET_ERRORE", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_DESET_OK
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_DESET_OK", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_DISATTIVAZIONE
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_DISATTIVAZIONE", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_GET_ERRORE
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_GET_ERRORE", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_LINK1
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_LINK1", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_LINK1_ALERT
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_LINK1_ALERT", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_LINK1_INFO
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_LINK1_INFO", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_LINK2
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_LINK2", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_LINK2_ALERT
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_LINK2_ALERT", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_LINK2_INFO
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_LINK2_INFO", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_PRINCIPALE
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_PRINCIPALE", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_SET_ERRORE
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_SET_ERRORE", resourceCulture);
            }
        }

        internal static string FatturaOnline_TEXT_SET_OK
        {
            get
            {
                return ResourceManager.GetString("FatturaOnline_TEXT_SET_OK", resourceCulture);
            }
        }

        internal static string LABEL_DATA_FATTURA
        {
            get
            {
                return ResourceManager.GetString("LABEL_DATA_FATTURA", resourceCulture);
            }
        }

        internal static string LABEL_DATA_FATTURA_A
        {
            get
            {
                return ResourceManager.GetString("LABEL_DATA_FATTURA_A", resourceCulture);
            }
        }

        internal static string LABEL_DATA_FATTURA_DA
        {
            get
            {
                return ResourceManager.GetString("LABEL_DATA_FATTURA_DA", resourceCulture);
            }
        }

        internal static string LABEL_FATTURA_NUMERO
        {
            get
            {
                return ResourceManager.GetString("LABEL_FATTURA_NUMERO", resourceCulture);
            }
        }

        internal static string LABEL_FATTURA_STATO
        {
            get
            {
                return ResourceManager.GetString("LABEL_FATTURA_STATO", resourceCulture);
            }
        }

        internal static string LABEL_NUMERO_FATTURA_A
        {
            get
            {
                return ResourceManager.GetString("LABEL_NUMERO_FATTURA_A", resourceCulture);
            }
        }

        internal static string LABEL_NUMERO_FATTURA_DA
        {
            get
            {
                return ResourceManager.GetString("LABEL_NUMERO_FATTURA_DA", resourceCulture);
            }
        }

        internal static string LeMieFatture_TEXT_ALERT
        {
            get
            {
                return ResourceManager.GetString("LeMieFatture_TEXT_ALERT", resourceCulture);
            }
        }

        internal static string LeMieFatture_TEXT_CLIENTE_OBBLIGATORIO
        {
            get
            {
                return ResourceManager.GetString("LeMieFatture_TEXT_CLIENTE_OBBLIGATORIO", resourceCulture);
            }
        }

        internal static string PLACEHOLDER_NUMERO_FATTURA_A
        {
            get
            {
                return ResourceManager.GetString("PLACEHOLDER_NUMERO_FATTURA_A", resourceCulture);
            }
        }

        internal static string PLACEHOLDER_NUMERO_FATTURA_DA
        {
            get
            {
                return ResourceManager.GetString("PLACEHOLDER_NUMERO_FATTURA_DA", resourceCulture);
            }
        }

        internal static string Fatture_TEXT_OBJECT_RECLAMI
        {
            get
            {
                return ResourceManager.GetString("Fatture_TEXT_OBJECT_RECLAMI", resourceCulture);
            }
        }

        internal static string TITLE_FATTURA_ONLINE
        {
            get
            {
                return ResourceManager.GetString("TITLE_FATTURA_ONLINE", resourceCulture);
            }
        }

        internal static string TITLE_FATTURE_PAGAMENTI
        {
            get
            {
                return ResourceManager.GetString("TITLE_FATTURE_PAGAMENTI", resourceCulture);
            }
        }

        internal static string TITLE_MIE_FATTURE
        {
            get
            {
                return ResourceManager.GetString("TITLE_MIE_FATTURE", resourceCulture);
            }
        }
    }
}
