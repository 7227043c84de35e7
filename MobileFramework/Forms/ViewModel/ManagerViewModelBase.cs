/*
 * Base view model for a form that edits one DTO under a given FormActionType. Assigning SourceData
 * calls the subclass's OnStartLoadBindingSourceData with the data and the action, then calls
 * FlushBindingDirty.
 */
using Xamarin.Forms;

namespace MobileFramework.Forms.ViewModel
{
	public abstract class ManagerViewModelBase<Page, DTO> : ContentPageViewModelBase<Page>
	{
		public readonly FormActionType FormAction;

		DTO _sourceData;

		public DTO SourceData
		{
			get { return _sourceData; }
			protected set
			{
				_sourceData = value;

				_loadBindingSourceData(_sourceData, FormAction);
			}
		}

		protected abstract void OnStartLoadBindingSourceData(DTO data, FormActionType formAction);

		void _loadBindingSourceData(DTO data, FormActionType formAction)
		{
			OnStartLoadBindingSourceData(_sourceData, FormAction);
			FlushBindingDirty();
		}

		/// <summary>
		/// FormAction is set by the chained constructor before SourceData, so the load hook sees
		/// the right action, while the two-argument constructor leaves FormAction at its default.
		/// </summary>
		public ManagerViewModelBase(Page page, DTO source, FormActionType formAction) : this(page, formAction)
		{
			SourceData = source;
		}

		public ManagerViewModelBase(Page page, DTO source) : base(page) => SourceData = source;

		public ManagerViewModelBase(Page page, FormActionType formAction) : base(page)
		{
			FormAction = formAction;
		}
	}
}
