/*
 * Loads a list of HourListItem from the server's Anagrafiche.RecuperaOrari endpoint into one
 * container shared through Instance. DataContainerBase runs the LoaderActionController lambda with
 * an ActionChainController and a filter. The lambda posts the filter, then either replaces
 * ItemList and calls ActionCompleted, or passes the server message to ActionCompletedWithError.
 */
using System;
using MobileFramework.Engine;
using MvvmHelpers;
using MobileFramework.DataContainer;
using MobileFramework.Engine.Utility;
using MobileFramework.Config;
using MvvmHelpers.Commands;
using Xamarin.Forms;
using Module.Resources;
using MobileFramework.Forms.ViewModel;
using MobileFramework.Forms;
using MobileFramework.Localization;
using MobileFramework.Http;

namespace Module.Common.Data.Anagrafiche
{
    /// <summary>
    /// Singleton container for delivery time slots.
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class FasciaOrariaContainer : DataContainerBase<HourListItem>
    {
        /// <summary>
        /// Created once when the type is initialized, so every caller of Instance reads and reloads
        /// the same ItemList.
        /// </summary>
        private static FasciaOrariaContainer _instance = new FasciaOrariaContainer();
        public static FasciaOrariaContainer Instance
        {
            get
            {
                return _instance;
            }
        }

        protected override Action<ActionChainController, IDataContainerFilter> LoaderActionController
        {
            get
            {
                return (controller, filter) =>
                {
                    
                    // The filter goes to the server as given; unlike destinations, nothing is set
                    // when it is null.
                    AppEngine.Instance.HttpRequest<RecuperaFasciaOrariaJsonResponse>(StaticConfig.ConfigData.Server.BuildUrl("Anagrafiche.RecuperaOrari")).DoPostAsync(filter, (result) =>
                    {
                        // The old list is kept when the response is not valid.
                        if (result.IsValid)
                        {
                            Logger.Instance.Info("Get 'Fasce orarie' (total: " + result.ResponseData.Data.Count + ")!");
                            // The list is replaced as a whole, not merged, so items from a load
                            // with an earlier filter are dropped.
                            ItemList = result.ResponseData.Data;
                            // Completion is signalled only after ItemList is set, so the
                            // controller sees the new list when it continues.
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
