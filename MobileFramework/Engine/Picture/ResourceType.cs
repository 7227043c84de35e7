namespace MobileFramework.Engine.Picture
{
    /// <summary>
    /// Picture origins: source, file, local resource, app resource, URL or Iconize; Source is 0.
    /// </summary>
    public enum ResourceType
    {
        Source,
        FromFile,
        FromLocalResource,
        FromAppResource,
        FromUrl,
        Iconize
    }
}
