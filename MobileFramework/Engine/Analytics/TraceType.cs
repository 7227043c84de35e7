/*
 * Analytics trace kinds. Undefined through LoginError take the values 0 to 8, Error is pinned to
 * 10, and no member has the value 9.
 */
namespace MobileFramework.Engine.Analytics
{
    public enum TraceType
    {
        Undefined,
        Login,
        Logout,
        AppInactive,
        AppActive,
        ViewIn,
        ViewOut,
        Custom,
        LoginError,
        Error = 10
    }
}
