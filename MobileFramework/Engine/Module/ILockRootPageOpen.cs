/*
 * A single settable flag that a module exposes to lock opening its root page.
 */
namespace MobileFramework.Engine.Module
{
    public interface ILockRootPageOpen
    {
        bool LockRootPageOpen { get; set; }
    }
}
