namespace MobileFramework.Engine.Utility
{
    /// <summary>
    /// Three launch modes, Async, Syncro and Pipe, valued 0 to 2.
    /// </summary>
    public enum LaunchMode
    {
        Async,
        Syncro,
        Pipe
    }
}
