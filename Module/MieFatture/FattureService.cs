/*
 * Registers the invoice module under NAME with FatturePage as its page, and reads three
 * independent role flags from the signed-in user's info when the module is initialized.
 */
namespace Module.MieFatture
{
    using MobileFramework;
    using MobileFramework.Config;
    using MobileFramework.Engine;
    using MobileFramework.Engine.Module;
    using MobileFramework.Engine.Utility;
    using MobileFramework.Forms;
    using MobileFramework.Localization;
    using Module.Common.Data.Anagrafiche;
    using Module.Fatture.Data;
    using Xamarin.Forms;

    public class FattureService : AppModuleBase
    {
        public static readonly string NAME = "app-mieFatture";

        public FattureService()
            : base(typeof(FatturePage), NAME)
        {
            // Initialize reads appEngine.AuthService, so it needs a user to be signed in.
            SetupModuleStarter = new AppModuleStarter(typeof(Module.Resources.Localization))
            {
                Initialize = list =>
                {

                    // GetBool falls back to false, so a missing key leaves that mode off.
                    this.CustomerMode = this.appEngine.AuthService.UserInfo.GetBool(CustomUserInfo.CustomerMode.ToString(), false);

                    // Roles are read independently; more than one flag can be true at once. The agent
                    // is the user who may pick any customer.
                    this.AdminMode = this.appEngine.AuthService.UserInfo.GetBool(CustomUserInfo.AgentMode.ToString(), false);

                    this.OfficeMode = this.appEngine.AuthService.UserInfo.GetBool(CustomUserInfo.OfficeMode.ToString(), false);

                }
            };
        }

        /// <summary>
        /// These flags stay false until Initialize runs, and their private setters let only this
        /// class change them.
        /// </summary>
        public bool CustomerMode { get; private set; } = false;

        public bool AdminMode { get; private set; } = false;

        public bool OfficeMode { get; private set; } = false;

    }
}
