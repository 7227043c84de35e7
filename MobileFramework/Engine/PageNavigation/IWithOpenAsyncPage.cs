/*
 * Pages implementing this expose a void, parameterless OnOpenAsync hook.
 */
namespace MobileFramework.Engine.PageNavigation
{
    public interface IWithOpenAsyncPage
    {
        void OnOpenAsync();
    }
}
