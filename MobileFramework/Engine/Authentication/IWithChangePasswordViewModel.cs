/*
 * Read-only identity key, username, old password and new password needed for a password change.
 */
namespace MobileFramework.Engine.Authentication
{
    public interface IWithChangePasswordViewModel
    {
        int IdentityKey { get; }
        string Username { get; }
        string OldPassword { get; }
        string NewPassword { get; }
    }
}
