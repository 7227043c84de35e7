/*
 * Fetches the product list from Anagrafiche.RecuperaProdotti into a single shared container. When
 * DataContainerBase runs the loader, it posts the request and, on a valid reply, logs the count,
 * swaps ItemList and calls ActionCompleted. Otherwise it passes the server message to
 * ActionCompletedWithError and leaves ItemList as it was.
 */
using Module.Common;
using MobileFramework.DataContainer;
using MobileFramework.Engine;
using MobileFramework.Http;
using System;

namespace Module.Common.Data.Anagrafiche
{
    /// <summary>
    /// Singleton container of all products; any filter passed in is ignored.
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class ProdottiContainer : DataContainerBase<ProductListItem>
    {
        /// <summary>
        /// The one shared instance; ProdottiDisponibiliContainer keeps its own separate list of the
        /// same item type.
        /// </summary>
        private static ProdottiContainer _instance = new ProdottiContainer();
        public static ProdottiContainer Instance
        {
            get
            {
                return _instance;
            }
        }

        protected override Action<MobileFramework.Engine.Utility.ActionChainController, IDataContainerFilter> LoaderActionController
        {
            get
            {
                return (controller, filter) =>
                {
                    // A post with no body, so every load returns the same unfiltered list.
                    AppEngine.Instance.HttpRequest<RecuperaProdottiJsonResponse>
                        (MobileFramework.Config.StaticConfig.ConfigData.Server.BuildUrl("Anagrafiche.RecuperaProdotti"))
                        .DoPostAsync((result) =>
                        {
                            if (result.IsValid)
                            {
                                Logger.Instance.Info("Get 'Prodotti' (total: " + result.ResponseData.Data.Count + ")!");
                                // Completion is reported only after ItemList is set, so the
                                // controller sees the new list when it continues.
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
}
