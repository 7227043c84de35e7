/*
 * Two contracts. The first is a root-page hook taking module options and the module, marked
 * obsolete in favour of ContentPageEngine.OnAppearingFirstTime. The second is a settable callback
 * that returns a typed result.
 */
using System;

namespace MobileFramework.Engine.Module
{
    [Obsolete("Non utilizzare, utilizzare preferibilmente il metodo OnAppearingFirstTime di ContentPageEngine al psoto di OnOpenAsync")]
    public interface IServiceRootPage
    {
        [Obsolete("Utilizzare preferibilmente il metodo OnAppearingFirstTime di ContentPageEngine")]
        void OnOpenAsync(AppModuleOptions options, IAppModule Service);
    }

    public interface IWithResponseService<Result>
    {
        Action<Result> ServiceResponse { get; set; }
    }
}
