/*
 * Shows a share action for a title, message and file path, asynchronously.
 */
using System.Threading.Tasks;

namespace MobileFramework.OnPlatform
{
    public interface IShare
    {
        Task Show(string title, string message, string filePath);
    }
}
