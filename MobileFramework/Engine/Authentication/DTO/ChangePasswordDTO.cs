/*
 * Request and response shapes for a password change. The input carries id, username, old password
 * and new password. The output repeats these and adds the password rules and the update result.
 */
using Xamarin.Forms.Internals;

namespace MobileFramework.Engine.Authentication.DTO {
    public class ChangePasswordDTO {
        // Input

        [Preserve(AllMembers = true)]
        public class ChangePasswordInputDTO {
            public int Id { get; set; }
            public string UserName { get; set; }
            public string OldPassword { get; set; }
            public string NewPassword { get; set; }
        }

        // Output

        [Preserve(AllMembers = true)]
        public class ChangePasswordOutputDTO {
            public int Id { get; set; }
            public string UserName { get; set; }
            public string OldPassword { get; set; }
            public string NewPassword { get; set; }
            /// <summary>
            /// Rule set sent back by the server: length bounds as integers, plus one flag for each
            /// mandatory character class, named as the server sends them.
            /// </summary>
            public PasswordRules PasswordRules { get; set; }
            public UpdatePasswordResponse UpdatePasswordResponse { get; set; }
        }

        [Preserve(AllMembers = true)]
        public class PasswordRules {
            public int ExpireDays { get; set; }
            public int Lastdifferent { get; set; }
            public bool LowerCaseMandatory { get; set; }
            public int MaxLength { get; set; }
            public int MinLength { get; set; }
            public bool NumberMandatory { get; set; }
            public bool SpecialCharMandatory { get; set; }
            public bool UpperCaseMandatory { get; set; }
        }

        public class UpdatePasswordResponse {
            public string ErrorMessage { get; set; }
            public bool FoundInLast { get; set; }
            /// <summary>
            /// Success flag of the update, sent together with ErrorMessage and FoundInLast.
            /// </summary>
            public bool Success { get; set; }
        }
    }
}
