/*
 * Module variant that performs logout, optionally forced, and has a boolean pre-logout check.
 */
namespace MobileFramework.Engine.Module
{
    public interface ILogoutModule: IAppModule
    {
        void DoLogout(bool force);
        bool BeforeLogout();
    }
}
