namespace MobileFramework.Forms.StandardPage.MasterDetail
{
    /// <summary>
    /// Exposes read-only MasterdetailOptions for configuring a master-detail page.
    /// </summary>
    public interface IMasterDetailConfigurator
    {
        MasterdetailOptions Configurator { get; }
    }
}
