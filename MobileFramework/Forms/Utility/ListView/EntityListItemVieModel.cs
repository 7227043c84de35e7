/*
 * Base view model for a list row that wraps one entity and a reference to its owning view model.
 * Replacing Entity notifies bindings using the literal name "Entity", while ParentViewModel
 * changes raise nothing.
 */
using MobileFramework.Forms.ViewModel;

namespace MobileFramework.Forms.Utility.ListView
{
    public abstract class EntityListItemVieModel<MyEntity, MyParentViewModel> :
        ViewModelBase
    {
        MyEntity _entity;

        public MyEntity Entity
        {
            get => _entity;
            set
            {
                _entity = value;
                OnPropertyChanged("Entity");
            }
        }

        public MyParentViewModel ParentViewModel { get; set; }

        public EntityListItemVieModel() { }
    }
}
