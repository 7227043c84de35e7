/*
 * Module entry registered under NAME that opens SbloccoOrdiniPage. The starter's Initialize
 * callback reads two user-info flags into AdminMode and OfficeMode and adds the agency loader
 * action to the list it receives. The page reads both flags, and they stay false until Initialize
 * has run.
 */
using MobileFramework.Engine;
using MobileFramework.Engine.Module;
using MobileFramework.Config;
using MobileFramework.Engine.Utility;
using MobileFramework.Localization;
using Module.Resources;
using Module.Common.Data.Anagrafiche;

namespace Module.SbloccoOrdini
{
    public class SbloccoOrdiniService : AppModuleBase
    {
        public readonly static string NAME = "app-sbloccoOrdini";

        public bool AdminMode { get; private set; }

        public bool OfficeMode { get; private set; }

        public SbloccoOrdiniService() : base(typeof(SbloccoOrdiniPage), NAME)
        {
            SetupModuleStarter = new AppModuleStarter(typeof(Module.Resources.Localization))
            {
                Initialize = list => {

                    // AdminMode is read from the AgentMode key.
                    AdminMode = appEngine.AuthService.UserInfo.GetBool(CustomUserInfo.AgentMode.ToString());
                    OfficeMode = appEngine.AuthService.UserInfo.GetBool(CustomUserInfo.OfficeMode.ToString());

                                       
                    list.Add(AgenzieContainer.Instance.LoaderAction());
                }
            };
        }

    }

   
}
