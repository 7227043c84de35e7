using Xamarin.Forms;
namespace MobileFramework.Forms.Utility.ListView
{
    /// <summary>
    /// List item that carries its own settable selected flag and background color.
    /// </summary>
    public interface ICustomSelectableListItem
    {
        Color BackgroundColor { get; set; }
        bool Selected { get; set; }
    }
}
