/*
 * A view-model value store keyed by property name, with a dirty state tracked through
 * IsBindingDirty.
 */
using MobileFramework.Forms.Utility.Pickers;
using System.Runtime.CompilerServices;

namespace MobileFramework.Forms.ViewModel
{
    public interface IUseBindingContainer
    {
        void FlushBindingDirty();

        bool IsBindingDirty { get; }

        /// <summary>
        /// CallerMemberName fills propertyName with the calling member's name, so a property setter
        /// can call BindingSet(value) without passing a name.
        /// </summary>
        void BindingSet<T>(T value, [CallerMemberName]string propertyName = "");

        void BindingSet<TSource>(PickerSupportBase<TSource> picker, int value, [CallerMemberName]string propertyName = "");

        void BindingSetAndDirty<T>(T value, [CallerMemberName]string propertyName = "");

        void BindingSetAndDirty<TSource>(PickerSupportBase<TSource> picker, int value, [CallerMemberName]string propertyName = "");

        T BindingGet<T>([CallerMemberName]string propertyName = "");
    }
}
