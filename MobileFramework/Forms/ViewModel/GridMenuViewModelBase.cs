/*
 * Base view model for grid menu pages that routes one lazily created bound command to the
 * subclass's GridCellTapEvent with the tapped cell's info.
 */
using MobileFramework.Forms.Utility.Designer;
using Xamarin.Forms;

namespace MobileFramework.Forms.ViewModel
{
	public abstract class GridMenuViewModelBase<TPage> : ContentPageViewModelBase<TPage> where TPage : Page
	{
		public GridMenuViewModelBase(TPage page) : base(page)
		{

		}

		private Command _GridElementCommand;
		

		public Command GridElementCommand
		{
			get
			{
				return _GridElementCommand ?? (_GridElementCommand = new Command(param => ExecuteGridElementCommand(param)
				));

			}
		}

		private void ExecuteGridElementCommand(object parameter)
		{
			// The command parameter must be a GridCellInfo or null; any other type throws
			// InvalidCastException.
			GridCellTapEvent((GridCellInfo)parameter);

		}

		public abstract void GridCellTapEvent(GridCellInfo cellInfo);

	}
}
