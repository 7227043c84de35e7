/*
 * Builds a module tied to ChiediPreventivoPage under the name NAME, whose starter uses the
 * Localization resources and registers a product loader during initialization.
 */
using MobileFramework.Engine.Module;
using MobileFramework.Engine.Utility;

using Module.Common.Data.Anagrafiche;

namespace Module.Preventivo
{
    public class ChiediPreventivoService : AppModuleBase
    {
        public static readonly string NAME = "app-preventivo";

        public ChiediPreventivoService() : base(typeof(ChiediPreventivoPage), NAME)
        {
            SetupModuleStarter = new AppModuleStarter(typeof(Resources.Localization))
            {
                Initialize = (list) =>
                {
                    // The loader from the shared ProdottiContainer instance is appended to the
                    // list that Initialize receives.
                    list.Add(ProdottiContainer.Instance.LoaderAction());
                }
            };
        }
    }
}
