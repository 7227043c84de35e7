/*
 * Holds a username and password pair as plain settable strings.
 */
namespace MobileFramework.OnPlatform
{
    public class Credential
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
