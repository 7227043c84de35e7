/*
 * Loads the depot list, a code plus a description, from the RecuperaDepositi endpoint into the
 * shared container that PickerSupportDepositi reads. On a valid response the returned Data
 * replaces ItemList and the controller is told the step finished. Otherwise the response message
 * goes to the error completion and ItemList is left untouched.
 */
using System;
using System.Collections.Generic;
using MobileFramework.Config;
using MobileFramework.DataContainer;
using MobileFramework.Engine;
using MobileFramework.Engine.Utility;
using MobileFramework.Http;
using Xamarin.Forms.Internals;

namespace Module.Common.Data.Anagrafiche
{
    [Preserve(AllMembers = true)]
    public class DepotListItem
    {
        public string Codice { get; set; }
        public string Descrizione { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class DepositiContainer : DataContainerBase<DepotListItem>
    {
        /// <summary>
        /// One eagerly created instance, shared by every caller.
        /// </summary>
        private static DepositiContainer _instance = new DepositiContainer();

        public static DepositiContainer Instance
        {
            get { return _instance; }
        }

        protected override Action<ActionChainController, IDataContainerFilter> LoaderActionController
        {
            get
            {
                return (controller, filter) =>
                {
                    // The filter parameter is ignored, so every reload requests the same full list
                    // and replaces the previous one as a whole.
                    AppEngine.Instance.HttpRequest<RecuperaDepositiJsonResponse>(StaticConfig.ConfigData.Server.BuildUrl("Anagrafiche.RecuperaDepositi")).DoPostAsync(result =>
                    {
                        if (result.IsValid)
                        {
                            Logger.Instance.Info($"Get 'Depositi' (total: {result.ResponseData.Data.Count})!");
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

    [Preserve(AllMembers = true)]
    public class RecuperaDepositiJsonResponse
    {
        public List<DepotListItem> Data { get; set; }
        public int Total { get; set; }
    }
}
