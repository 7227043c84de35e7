/*
 * Read-only login inputs, plus a writable MessageLabel through which a message can be posted back.
 */
namespace MobileFramework.Engine.Authentication
{
    public interface IWithCredentialViewModel
    {
        string Username { get; }
        string Password { get; }
        bool Autologin { get; }
        string MessageLabel { get; set; }
    }
}
