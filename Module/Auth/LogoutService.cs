/*
 * Logout module that overrides the pre-logout hook so that it returns true every time, with no
 * checks.
 */
using System.Reflection;
using MobileFramework.Engine;
using MobileFramework.Engine.Module;

namespace Module.Auth
{
    public class LogoutService : LogoutModuleBase
    {
        public LogoutService()
        {
        }

        public override bool BeforeLogout()
        {
            return true;
        }
    }
}
