/*
 * Request body for password recovery, holding a username and an email address, with members kept
 * for serialization.
 */
using Xamarin.Forms.Internals;

namespace MobileFramework.Engine.Authentication.DTO {
    [Preserve(AllMembers = true)]
    public class RecoveryPasswordDTO {
        // Input

        [Preserve(AllMembers = true)]
        public class RecoveryPasswordInputDTO {
            public string Username { get; set; }
            public string Email { get; set; }
        }
    }
}
