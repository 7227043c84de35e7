using MobileFramework.OnPlatform;
using System.Threading.Tasks;

namespace MobileFramework.OnPlatform
{
    /// <summary>
    /// Credential storage per username, where each call takes an optional uiAppKey and
    /// DefaultUiAppKey is settable. Saving is asynchronous, while loading, password updates and
    /// deletion are synchronous.
    /// </summary>
    public interface ISecurityStore
    {
        string DefaultUiAppKey { get; set; }
        Task SaveCredentialsAsync(Credential credential, string uiAppKey = null);
        Credential LoadCredentials(string username, string uiAppKey = null);
        void UpdatePropertyPassword(string username, string password, string uiAppKey = null);
        void DeleteCredentials(string username, string uiAppKey = null);
    }
}
