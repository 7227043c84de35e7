/*
 * Base list item whose Selected flag drives a bindable background colour. Selecting sets a light
 * grey and deselecting restores Color.Default. BackgroundColor raises change notification through
 * the inherited ObservableListItem method.
 */
using Xamarin.Forms;

namespace MobileFramework.Forms.Utility.ListView
{
    public abstract class CustomSelectableListItem : ObservableListItem, ICustomSelectableListItem
    {
        private Color _backgroundColor;
        private bool _selected;

        public Color BackgroundColor
        {
            get => _backgroundColor;
            set
            {
                _backgroundColor = value;
                OnPropertyChanged(nameof(BackgroundColor));
            }
        }


        /// <summary>
        /// Selected raises no change notification itself. Bindings see a change only through the
        /// BackgroundColor it sets.
        /// </summary>
        public bool Selected
        {
            get => _selected;
            set
            {
                _selected = value;
                if (value)
                {
                    BackgroundColor = Color.FromHex("E3E3E3");
                }
                else
                {
                    BackgroundColor = Color.Default;
                }
            }
        }

        protected CustomSelectableListItem() { }
    }
}
