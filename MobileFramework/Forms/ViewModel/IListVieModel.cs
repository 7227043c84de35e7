namespace MobileFramework.Forms.ViewModel
{
    /// <summary>
    /// Marks a list page view model.
    /// </summary>
    public interface IListVieModel
    {
    }
}
