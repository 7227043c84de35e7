using MobileFramework.Http.Output.DTO;
using Xamarin.Forms.Internals;

namespace MobileFramework.Engine.PushMessage.DTO
{
    /// <summary>
    /// Reply of Notify.GetMessages: the signed-in user's messages, { "Data": [ MessageDTO... ], "Total": n }.
    /// </summary>
    public class GeMessagesDTO
    {
        [Preserve(AllMembers = true)]
        public class GetMessagesOutputDTO : ListOutputDTOBase<MessageDTO>
        {
        }

        /// <summary>
        /// Dates are ISO 8601 strings; IdStatus 3 (MessageStatusType.Read) means read.
        /// </summary>
        [Preserve(AllMembers = true)]
        public class MessageDTO
        {
            public string Uuid { get; set; }
            public string Title { get; set; }
            public string ShortText { get; set; }
            public string Text { get; set; }
            public string DateInsert { get; set; }
            public string ValidDataTo { get; set; }
            public int IdStatus { get; set; }
        }
    }
}
