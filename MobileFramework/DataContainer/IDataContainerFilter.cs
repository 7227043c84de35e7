namespace MobileFramework.DataContainer
{
    /// <summary>
    /// Marks a request DTO that a data container can pass to its loader as a filter.
    /// </summary>
    public interface IDataContainerFilter
    {
    }
}
