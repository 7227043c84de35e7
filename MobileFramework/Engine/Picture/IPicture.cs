namespace MobileFramework.Engine.Picture
{
    /// <summary>
    /// A picture reports the ResourceType it is loaded from.
    /// </summary>
    public interface IPicture
    {
        ResourceType ResourceType { get; }
    }
}
