/*
 * Sets a page's title text on the platform side.
 */
namespace MobileFramework.OnPlatform
{
    public interface IPageHelper
    {
        void SetTitle(string text);
    }
}
