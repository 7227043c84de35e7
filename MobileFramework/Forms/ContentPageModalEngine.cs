/*
 * Page variant whose EnableBackButtonOverride always reads false; its setter ignores the given
 * value and stores false.
 */
using MobileFramework.Engine;
using MobileFramework.Localization;
using Xamarin.Forms;

namespace MobileFramework.Forms
{
	public class ContentPageModalEngine : ContentPageEngine
	{
		public override bool EnableBackButtonOverride
		{
			get => false;
			set => base.EnableBackButtonOverride = false;
		}
	}
}
