/*
 * Wraps the input for a message update request, which carries only the message UUID; Preserve
 * keeps its members from being stripped by the Xamarin linker.
 */
using Xamarin.Forms.Internals;

namespace MobileFramework.Engine.PushMessage
{
    public class UpdateMessagesDTO
    {
        public UpdateMessagesDTO()
        {
        }

        [Preserve(AllMembers = true)]
        public class UpdateMessagesInputDTO
        {
            public string MessageUUID { get; set; }
        }
    }
}
