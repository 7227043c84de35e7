/*
 * Builds the server, auth and service URL strings once, in the constructor, by joining parts of
 * the static configuration. In debug builds a LOCALHOST override section wins over a DEBUG one,
 * and either can replace the address and each path part. Release builds use only the base Server
 * values. BuildServiceUrl then appends a relative path to the service URL.
 */
using static MobileFramework.Config.StaticConfig;

namespace MobileFramework.Engine
{

    public class AddressHelper
    {
        public readonly string ServerAddress;

        public readonly string RequestAuthUrl;
        public readonly string RequestServiceUrl;
        
        internal AddressHelper()
        {
            if (IsDebug && ConfigData.Server.LOCALHOST != null)
            {
                // A null, empty or blank override address falls back to the base address. The path
                // parts below fall back only when null, so an empty override string is kept and
                // drops that segment.
                ServerAddress = ((string.IsNullOrWhiteSpace(ConfigData.Server.LOCALHOST.Address) ?
                                                        ConfigData.Server.Address :
                                                        ConfigData.Server.LOCALHOST.Address) +
                                                        (ConfigData.Server.LOCALHOST.RequestRoot ?? ConfigData.Server.RequestRoot));

                RequestAuthUrl = ServerAddress +
                                            (ConfigData.Server.LOCALHOST.RequestAuth ?? ConfigData.Server.RequestAuth);

                RequestServiceUrl = ServerAddress +
                                            (ConfigData.Server.LOCALHOST.RequestService ?? ConfigData.Server.RequestService);

            }
            else if (IsDebug && ConfigData.Server.DEBUG != null)
            {
                ServerAddress = ((string.IsNullOrWhiteSpace(ConfigData.Server.DEBUG.Address) ?
                                                                    ConfigData.Server.Address :
                                                                    ConfigData.Server.DEBUG.Address) +
                                                                    (ConfigData.Server.DEBUG.RequestRoot ?? ConfigData.Server.RequestRoot));

                RequestAuthUrl = ServerAddress +
                                            (ConfigData.Server.DEBUG.RequestAuth ?? ConfigData.Server.RequestAuth);

                RequestServiceUrl = ServerAddress +
                                            (ConfigData.Server.DEBUG.RequestService ?? ConfigData.Server.RequestService);
            }
            else
            {
                // Example: Address "srv", RequestRoot "/r/" and RequestService "svc/" give
                // ServerAddress "srv/r/" and RequestServiceUrl "srv/r/svc/".
                ServerAddress = ConfigData.Server.Address + ConfigData.Server.RequestRoot;
                RequestAuthUrl = ServerAddress + ConfigData.Server.RequestAuth;
                RequestServiceUrl = ServerAddress + ConfigData.Server.RequestService;
            }

        }

        /// <summary>
        /// Plain concatenation with no separator handling: with RequestServiceUrl "srv/r/svc/",
        /// passing "items" yields "srv/r/svc/items".
        /// </summary>
        public string BuildServiceUrl(string relativeUrl)
        {
            return RequestServiceUrl + relativeUrl;
        }

    }

}
