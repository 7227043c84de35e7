/*
 * Minimal INotifyPropertyChanged base for list items. OnPropertyChanged takes the caller's member
 * name when none is passed, and does nothing when no handler is attached.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MobileFramework.Forms.Utility.ListView
{
    [System.Obsolete]
    public abstract class ObservableListItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        
        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
