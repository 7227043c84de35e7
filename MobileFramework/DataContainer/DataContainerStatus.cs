/*
 * Enum with three values, Empty, Ready and Error, numbered 0 to 2.
 */
namespace MobileFramework.DataContainer
{
    public enum DataContainerStatus
    {
        Empty,
        Ready,
        Error
    }
}
