/*
 * Loads the full customer list into one shared container and defines CustomerListItem, which the
 * customer picker and ClientiAltContainer also use. The loader posts to RecuperaClienti without
 * the filter. On success it replaces ItemList with the returned Data and signals the controller;
 * otherwise it reports the response message as an error and keeps the old list.
 */
using System;
using System.Collections.Generic;
using MobileFramework.DataContainer;
using MobileFramework.Config;
using MobileFramework.Http;
using MobileFramework.Engine.Utility;
using Xamarin.Forms.Internals;
using MobileFramework.Engine;

namespace Module.Common.Data.Anagrafiche
{
    [Preserve(AllMembers = true)]
    public class ClientiContainer : DataContainerBase<CustomerListItem>
    {
        private static ClientiContainer _instance = new ClientiContainer();

        public static ClientiContainer Instance
        {
            get { return _instance; }
        }

        protected override Action<ActionChainController, IDataContainerFilter> LoaderActionController
        {
            get
            {
                return (controller, filter) =>
                {
                    // No filter is sent, so the server alone decides the result set; the filtered
                    // lookup in this code goes through ClientiAltContainer.
                    AppEngine.Instance.HttpRequest<RecuperaClientiJsonResponse>(StaticConfig.ConfigData.Server.BuildUrl("Anagrafiche.RecuperaClienti")).DoPostAsync(result =>
                    {
                        if (result.IsValid)
                        {
                            Logger.Instance.Info($"Get 'Clienti' (total: {result.ResponseData.Data.Count})!");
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
    }

    /// <summary>
    /// Both customer containers deserialize into this type, so changing its properties affects the
    /// responses of both endpoints.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class CustomerListItem : ICustomerListItem
    {
        public string CodiceCliente { get; set; }
        public string RagioneSocialeCliente { get; set; }
        public string Listino { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class RecuperaClientiJsonResponse
    {
        public List<CustomerListItem> Data { get; set; }
        public int Total { get; set; }
    }
}
