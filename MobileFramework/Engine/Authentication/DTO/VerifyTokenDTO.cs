/*
 * Response of a token check, carrying only a Status string.
 */
using Xamarin.Forms.Internals;

namespace MobileFramework.Engine.Authentication.DTO {
    [Preserve(AllMembers = true)]
    public class VerifyTokenDTO {
        // Output

        [Preserve(AllMembers = true)]
        public class VerifyTokenOutputDTO {
            public string Status { get; set; }
        }
    }
}
