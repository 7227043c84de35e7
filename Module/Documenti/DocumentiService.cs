/*
 * Module entry that registers the documents page under the name app-documentiUtili, with
 * DocumentiUtiliPage as its page type and a starter that uses the Localization resource type and
 * an empty Initialize step.
 */
using MobileFramework.Config;
using MobileFramework.Engine;
using MobileFramework.Engine.Module;
using MobileFramework.Engine.Utility;
using MobileFramework.Forms;
using MobileFramework.Utility;
using Xamarin.Forms;
using Module.Documenti.Data;
using Module.Resources;

namespace Module.Documenti {
    public class DocumentiService : AppModuleBase {
        public static readonly string NAME = "app-documentiUtili";
        public DocumentiService() : base(typeof(DocumentiUtiliPage), NAME) {
            SetupModuleStarter =
                new AppModuleStarter(typeof(Localization)) {
                    Initialize = list => { }
                };
        }
    }
}
