/*
 * Base view model whose bindable properties live in a binding container, keyed by the calling
 * property's name through CallerMemberName. Each setter writes to the container and then raises
 * PropertyChanged under that same name. The AndDirty variants use the container's dirty-tracking
 * calls, whose state IsBindingDirty reads and FlushBindingDirty passes on. Picker overloads hand
 * over a PickerSupportBase and an index instead of a plain value.
 */
using MobileFramework.Forms.Utility.Pickers;
using MobileFramework.Engine;
using MvvmHelpers;
using System.Runtime.CompilerServices;

namespace MobileFramework.Forms.ViewModel
{
	public abstract class ViewModelBase : BaseViewModel, IUseBindingContainer
	{
		protected readonly Module.Utility.BindingContainer bc;
		protected readonly AppEngine appEngine;

		public ViewModelBase()
		{
			appEngine = AppEngine.Instance;
			bc = new Module.Utility.BindingContainer();
		}

		public virtual void FlushBindingDirty() => bc.FlushDirty();

		public virtual bool IsBindingDirty { get { return bc.IsDirty; }
		}

		public virtual void BindingDirty(bool value = true) => bc.Dirty(value);

		/// <summary>
		/// Called without a name from a property's getter or setter, propertyName is that
		/// property's name, so reads and writes for one property share the same key.
		/// </summary>
		public void BindingSet<T>(T value, [CallerMemberName] string propertyName = "")
		{
			bc.Set<T>(value, propertyName);
			OnPropertyChanged(propertyName);
		}

		public void BindingSet<TSource>(PickerSupportBase<TSource> picker, int value, [CallerMemberName] string propertyName = "")
		{
			bc.Set<TSource>(picker, value, propertyName);
			OnPropertyChanged(propertyName);
		}

		public void BindingSetAndDirty<T>(T value, [CallerMemberName] string propertyName = "")
		{
			bc.SetAndDirty<T>(value, propertyName);
			OnPropertyChanged(propertyName);
		}

		public void BindingSetAndDirty<TSource>(PickerSupportBase<TSource> picker, int value, [CallerMemberName] string propertyName = "")
		{
			bc.SetAndDirty<TSource>(picker, value, propertyName);
			OnPropertyChanged(propertyName);
		}

		public T BindingGet<T>([CallerMemberName] string propertyName = "") => bc.Get<T>(propertyName);

		public T BindingGet<T>(T defaultValue, [CallerMemberName] string propertyName = "") => bc.Get<T>(defaultValue, propertyName);
	}
}
