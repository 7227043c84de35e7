/*
 * Registers the page as an app module under a fixed name. The starter's Initialize callback loads
 * both mode flags from the signed-in user's info, defaulting to false, and the page reads them
 * later.
 */
using Module.Common.Data.Anagrafiche;
using MobileFramework.Engine.Module;

namespace Module.SbloccoOrdini
{
    public class EstrattoContoService : AppModuleBase
    {
        public static readonly string NAME = "app-estrattoConto";

        /// <summary>
        /// Despite its name, this flag is loaded from the AgentMode user entry.
        /// </summary>
        public bool AdminMode { get; private set; }
        public bool OfficeMode { get; private set; }

        public EstrattoContoService() : base(typeof(EstrattoContoPage), NAME)
        {
            base.SetupModuleStarter = new AppModuleStarter(typeof(Resources.Localization))
            {
                Initialize = list =>
                {
                    AdminMode = this.appEngine.AuthService.UserInfo.GetBool(CustomUserInfo.AgentMode.ToString(), false);
                    OfficeMode = this.appEngine.AuthService.UserInfo.GetBool(CustomUserInfo.OfficeMode.ToString(), false);
                }
            };
        }
    }
}
