/*
 * Returns the proxy URI to use for a given destination URI.
 */
using System;
namespace MobileFramework.OnPlatform
{
    public interface IDefaultProxy
    {
        Uri GetDefaultProxy(Uri destination);
    }
}
