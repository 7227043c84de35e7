/*
 * Loads the products matching a caller-supplied filter from
 * Anagrafiche.RecuperaProdottiDisponibili into one shared container. The loader lambda posts the
 * filter. On a valid response it logs the count, replaces ItemList and calls ActionCompleted; on
 * an invalid one it passes the server message to ActionCompletedWithError.
 */
using Module.Common;
using MobileFramework.DataContainer;
using MobileFramework.Engine;
using System;

namespace Module.Common.Data.Anagrafiche
{
    /// <summary>
    /// Singleton container of the available products for the given filter.
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class ProdottiDisponibiliContainer : DataContainerBase<ProductListItem>
    {
        /// <summary>
        /// A single static instance, so a load with one filter overwrites the list seen by every
        /// other user of Instance.
        /// </summary>
        private static ProdottiDisponibiliContainer _instance = new ProdottiDisponibiliContainer();
        public static ProdottiDisponibiliContainer Instance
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
                    // Unlike ProdottiContainer, the filter is posted as the body.
                    AppEngine.Instance.HttpRequest<RecuperaProdottiJsonResponse>
                        (MobileFramework.Config.StaticConfig.ConfigData.Server.BuildUrl("Anagrafiche.RecuperaProdottiDisponibili"))
                        .DoPostAsync(filter, (result) =>
                        {
                            // The old list is kept when the response is not valid.
                            if (result.IsValid)
                            {
                                Logger.Instance.Info("Get 'ProdottiDisponibili' (total: " + result.ResponseData.Data.Count + ")!");
                                // ItemList holds only the result of the latest successful load;
                                // the filter that produced it is not kept here.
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
