namespace MobileFramework.Forms.StandardPage.GridLayoutMenu
{
    /// <summary>
    /// Exposes read-only GridLayoutOptions for configuring a grid layout menu.
    /// </summary>
    public interface IGridLayoutConfigurator
    {
        GridLayoutOptions Configurator { get; }
    }
}
