/*
 * Singleton data container that loads the destination list from the
 * Anagrafiche.RecuperaDestinazioni endpoint. Its loader action builds or receives a
 * RecuperaDestinazioniJsonRequest and posts it. On a valid reply it replaces ItemList and reports
 * completion to the action chain controller; otherwise it reports the reply's message as an error.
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
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public class DestinazioniContainer : DataContainerBase<DestinationListItem>
    {
        /// <summary>
        /// Assigned by the static initializer before the first read of Instance; every caller then
        /// shares this one object and its ItemList.
        /// </summary>
        private static DestinazioniContainer _instance = new DestinazioniContainer();
        public static DestinazioniContainer Instance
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
                    RecuperaDestinazioniJsonRequest request = null;

                    // Without a usable filter the request targets the logged-in customer:
                    // CustomerCode is read from user info, and an empty string is used when it is
                    // absent.
                    if (filter == null || filter is NullDataContainerFilter)
                    {
                        request = new RecuperaDestinazioniJsonRequest();
                        request.CodiceCliente = appEngine.AuthService.UserInfo.Get(CustomUserInfo.CustomerCode.ToString(), "");

                    }
                    else
                    {
                        // Any other filter must be a RecuperaDestinazioniJsonRequest; a filter of
                        // a different type makes this cast throw InvalidCastException.
                        request = (RecuperaDestinazioniJsonRequest)filter;
                    }

                    appEngine.HttpRequest<RecuperaDestinazioniJsonResponse>(StaticConfig.ConfigData.Server.BuildUrl("Anagrafiche.RecuperaDestinazioni")).DoPostAsync(request, (result) =>
                    {
                        if (result.IsValid)
                        {
                            Logger.Instance.Info("Get 'Destinazioni' (total: " + result.ResponseData.Data.Count + ")!");
                            // The reply's Data replaces the whole list rather than merging into
                            // it, before the chain is told to continue.
                            ItemList = result.ResponseData.Data;
                            controller.ActionCompleted();
                        }
                        else
                        {
                            // Failure is reported with the reply's message, and ItemList keeps its
                            // previous contents.
                            controller.ActionCompletedWithError(result.Message, null);
                        }
                    });
                };
            }
        }
    }
}
