/*
 * Holds customer records fetched from the RecuperaClientiAlt endpoint and uses them to check a
 * single customer code. Unlike the plain customer container, its loader passes the filter to the
 * post call. VerifyCustomerCode builds a RecuperaClientiAltJsonRequest, hands it to Reload and
 * inspects ItemList once the reload reports back. Because the instance is shared, a verification
 * overwrites whatever list an earlier load left.
 */
using System;
using System.Linq;
using MobileFramework.DataContainer;
using MobileFramework.Config;
using MobileFramework.Http;
using MobileFramework.Engine.Utility;
using Xamarin.Forms.Internals;
using MobileFramework.Engine;
using MobileFramework.Engine.Helper;

namespace Module.Common.Data.Anagrafiche
{
    [Preserve(AllMembers = true)]
    public class ClientiAltContainer : DataContainerBase<CustomerListItem>
    {
        private static ClientiAltContainer _instance = new ClientiAltContainer();

        public static ClientiAltContainer Instance
        {
            get { return _instance; }
        }

        protected override Action<ActionChainController, IDataContainerFilter> LoaderActionController
        {
            get
            {
                return (controller, filter) =>
                {
                    // The filter object given to the loader goes into the post, so ItemList ends
                    // up holding only what the server returns for that filter.
                    AppEngine.Instance.HttpRequest<RecuperaClientiJsonResponse>(StaticConfig.ConfigData.Server.BuildUrl("Anagrafiche.RecuperaClientiAlt")).DoPostAsync(filter, result =>
                    {
                        if (result.IsValid)
                        {
                            Logger.Instance.Info($"Get 'ClientiAlt' (total: {result.ResponseData.Data.Count})!");
                            ItemList = result.ResponseData.Data;
                            controller.ActionCompleted();
                        }
                        else
                        {
                            controller.ActionCompletedWithError(result.Message, null);
                        }
                    });
                };
            }
        }

        /// <summary>
        /// Reports through exactly one callback. A failed reload gives onError(-1), and exactly one
        /// record gives onFound with that record. Any other count goes to onError, so two matches
        /// give onError(2) and none gives onError(0).
        /// </summary>
        public void VerifyCustomerCode(string customerCode, Action<CustomerListItem> onFound, Action<int> onError, bool flagAbilitaConsegna = false)
        {
            var loadFilter = new RecuperaClientiAltJsonRequest();
            loadFilter.CodiceCliente = customerCode;
            loadFilter.FlagAbilitaConsegna = flagAbilitaConsegna;

            Reload(loadFilter, response =>
            {
                if (!response.CompletedOk)
                {
                    Logger.Instance.Error($"CustomerCode '{customerCode}' check operation error!");

                    onError(-1);
                    return;
                }

                // Reads the list the reload just stored. A failed reload has already returned
                // above, so only a completed result is counted here.
                if (ItemList.Count == 1)
                {
                    onFound(ItemList[0]);
                    return;
                }

                Logger.Instance.Warn($"CustomerCode '{customerCode}' not valid: found {ItemList.Count} occurence/s");
                onError(ItemList.Count);
            });
        }
    }

    /// <summary>
    /// VerifyCustomerCode sets only CodiceCliente and FlagAbilitaConsegna, so the name and VAT
    /// fields stay null in its requests.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class RecuperaClientiAltJsonRequest : IDataContainerFilter
    {
        public bool FlagAbilitaConsegna { get; set; }

        public string CodiceCliente { get; set; }
        public string RagioneSocialeCliente { get; set; }
        public string PartitaIvaCliente { get; set; }
    }
}
