/*
 * Registers the pre-order module under NAME with PreOrdinePage as its page and a starter built
 * from the localization resources. The starter's Initialize callback later reads two user flags
 * and adds the deposit loader to the list it receives.
 */
using MobileFramework.Engine.Module;
using Module.Common.Data.Anagrafiche;

namespace Module.PreOrdine
{
    public class PreOrdineService : AppModuleBase
    {
        public static readonly string NAME = "app-preordine";

        public bool AdminMode { get; private set; }

        public bool OfficeMode { get; private set; }

        public PreOrdineService() : base(typeof(PreOrdinePage), NAME)
        {
            var starter = new AppModuleStarter(typeof(Module.Resources.Localization));
            starter.Initialize = (list) =>
            {
                // AdminMode is read from the AgentMode user-info flag, and OfficeMode from the
                // OfficeMode flag, with false passed as the default.
                AdminMode = appEngine.AuthService.UserInfo.GetBool(CustomUserInfo.AgentMode.ToString(), false);
                OfficeMode = appEngine.AuthService.UserInfo.GetBool(CustomUserInfo.OfficeMode.ToString(), false);
                list.Add(DepositiContainer.Instance.LoaderAction());
            };
            SetupModuleStarter = starter;
        }
    }
}
