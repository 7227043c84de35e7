using MobileFramework.Forms.StandardPage;

namespace MobileFramework.Forms.ViewModel
{
	/// <summary>
	/// Empty view model
	/// </summary>
	public class EmptyViewModel : ContentPageViewModelBase<Dummy>
	{
		public EmptyViewModel(Dummy page) : base(page)
		{
		}
	}
}
