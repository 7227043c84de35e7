/*
 * Launches external actions: dialing a phone number, composing an email, opening the app, location
 * or Wi-Fi settings screens, and opening a URL in a browser.
 */
namespace MobileFramework.OnPlatform
{
    public interface ILaunchHelper
    {
        void MakeDialCall(string phoneNumber);
        void SendEmailTo(string mailAddress, string mailTo = null, string mailObject = null);
        void ApplicationSettings();
        void LocalizationSettings();
        void WiFiSettings();
        void OpenDefaultBrowser(string url);
    }
}
