using MobileFramework.Engine.Module;
using Module.Common.Data.Anagrafiche;

namespace Module.TracciaOrdini
{
    /// <summary>
    /// Module entry for order tracking, with TracciaOrdiniPage (the search form) as its root page.
    /// The role flags are read when the starter's Initialize runs.
    /// </summary>
    public class TracciaOrdiniService : AppModuleBase
    {
        public static readonly string NAME = "app-tracciaOrdini";

        public TracciaOrdiniService() : base(typeof(TracciaOrdiniPage), NAME)
        {
            SetupModuleStarter = new AppModuleStarter(typeof(Module.Resources.Localization))
            {
                Initialize = list =>
                {
                    AdminMode = appEngine.AuthService.UserInfo.GetBool(CustomUserInfo.AgentMode.ToString(), false);
                    OfficeMode = appEngine.AuthService.UserInfo.GetBool(CustomUserInfo.OfficeMode.ToString(), false);
                }
            };
        }

        public bool AdminMode { get; private set; } = false;

        public bool OfficeMode { get; private set; } = false;
    }
}
