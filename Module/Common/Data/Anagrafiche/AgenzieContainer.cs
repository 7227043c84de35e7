/*
 * Loads the agency list from the server into one shared container and defines the item and
 * response shapes it uses. The loader posts to the RecuperaAgenzie endpoint without sending the
 * filter. On success it stores the returned Data list as ItemList and reports completion to the
 * controller. On an invalid response it passes the response message to the error completion and
 * leaves ItemList as it was.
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
    /// <summary>
    /// Preserve with AllMembers stops the linker from removing these properties, even though no
    /// code here sets them directly.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AgencyListItem
    {
        public string CodiceAgenzia { get; set; }
        public string RagioneSocialeAgenzia { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class AgenzieContainer : DataContainerBase<AgencyListItem>
    {
        /// <summary>
        /// Created eagerly with the type, so every caller, PickerSupportAgenzia included, shares
        /// this one list.
        /// </summary>
        private static AgenzieContainer _instance = new AgenzieContainer();

        public static AgenzieContainer Instance
        {
            get { return _instance; }
        }

        protected override Action<ActionChainController, IDataContainerFilter> LoaderActionController
        {
            get
            {
                return (controller, filter) =>
                {
                    // The URL is built again on each load, and the filter argument is never passed
                    // on, so every load asks for the same full list.
                    AppEngine.Instance.HttpRequest<RecuperaAgenzieJsonResponse>(StaticConfig.ConfigData.Server.BuildUrl("Anagrafiche.RecuperaAgenzie")).DoPostAsync(result =>
                    {
                        if (result.IsValid)
                        {
                            Logger.Instance.Info($"Get 'Agenzie' (total: {result.ResponseData.Data.Count})!");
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
    public class RecuperaAgenzieJsonResponse
    {
        public List<AgencyListItem> Data { get; set; }
        public int Total { get; set; }
    }
}
