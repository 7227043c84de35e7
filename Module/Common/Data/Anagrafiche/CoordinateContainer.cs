/*
 * Fetches agency details from the RecuperaCoordinateAgenzie endpoint into one shared container:
 * address, contacts, latitude and longitude. The loader posts without sending the filter. On
 * success it stores the returned Data as ItemList and completes the controller; otherwise it
 * passes the response message to the error completion. Its constructor is the only one among these
 * containers that changes a base setting.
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
    public class CoordinateContainer : DataContainerBase<CoordinateListItem>
    {
        /// <summary>
        /// Initializing this static field runs the constructor below when the type is first used,
        /// so FlushOnChangeUser is already false before any load.
        /// </summary>
        private static CoordinateContainer _instance = new CoordinateContainer();

        public static CoordinateContainer Instance
        {
            get { return _instance; }
        }

        public CoordinateContainer() : base()
        {
            FlushOnChangeUser = false; //Non serve il cambio utente
        }

        protected override Action<ActionChainController, IDataContainerFilter> LoaderActionController
        {
            get
            {
                return (controller, filter) =>
                {
                    AppEngine.Instance.HttpRequest<RecuperaCoordinateAgenzieJsonResponse>(StaticConfig.ConfigData.Server.BuildUrl("Anagrafiche.RecuperaCoordinateAgenzie")).DoPostAsync(result =>
                    {
                        if (result.IsValid)
                        {
                            Logger.Instance.Info($"Get 'Coordinate' (total: {result.ResponseData.Data.Count})!");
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
    public class CoordinateListItem
    {
        public string CodiceAgenzia { get; set; }
        public string RagioneSocialeAgenzia { get; set; }
        public string IndirizzoAgenzia { get; set; }
        public string LocalitaAgenzia { get; set; }
        public string ProvinciaAgenzia { get; set; }
        public string CapAgenzia { get; set; }
        public string TelefonoAgenzia { get; set; }
        public string EmailAgenzia { get; set; }
        /// <summary>
        /// These are non-nullable doubles, so the type cannot mark a missing position; a missing
        /// one can only appear as the default value 0.
        /// </summary>
        public double LatitudineAgenzia { get; set; }
        public double LongitudineAgenzia { get; set; }
    }

    [Preserve(AllMembers = true)]
    public class RecuperaCoordinateAgenzieJsonResponse
    {
        public List<CoordinateListItem> Data { get; set; }
        public int Total { get; set; }
    }
}
