/*
 * Defines a module that pairs the LoginPage type with the name in NAME, and gives it a starter
 * built from the Localization type.
 */
using MobileFramework.Engine.Module;
using MobileFramework.Engine.Utility;
using Module.Resources;
using Module.Auth;

namespace Module.Auth
{
	public class LoginService : AppModuleBase
	{
		public static readonly string NAME = "app-login";

		public LoginService()
			: base(typeof(LoginPage), NAME)
		{
			this.SetupModuleStarter = new AppModuleStarter(typeof(Localization))
			{
				Initialize = list =>
				{
				}
			};
		}
	}
}
