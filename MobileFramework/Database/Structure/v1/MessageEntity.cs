using MobileFramework.Database.SQLite;
using MobileFramework.Engine.PushMessage.DTO;
using MobileFramework.Engine.PushMessage.TypeEnum;
using MobileFramework.Utility;
using SQLite;
using System;
using Xamarin.Forms.Internals;
using static MobileFramework.Engine.PushMessage.DTO.GeMessagesDTO;

namespace MobileFramework.Database.Structure.v1
{
    /// <summary>
    /// Database message information for unattended messages
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    [Table("Message")]
    public class MessageEntity : EntityCommonFields
    {
        /// <summary>
        /// Primary Key message universal id
        /// </summary>
        [PrimaryKey]
        [Column("Uuid")]
        public string Uuid { get; set; }

        /// <summary>
        /// Title of the message
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Shord description of the message
        /// </summary>
        public string ShortText { get; set; }

        /// <summary>
        /// Long description of the message
        /// </summary>
        public string LongText { get; set; }

        /// <summary>
        /// Date and time last read; not null mean the message is read
        /// </summary>
        public DateTime? Read { get; set; }

        /// <summary>
        /// Date and time of the delivery
        /// </summary>
        public DateTime Delivery { get; set; }

        /// <summary>
        /// Date and time of expire
        /// </summary>
        public DateTime Expire { get; set; }

        public MessageEntity() { }

        /// <summary>
        /// Constructor from DTO structure
        /// </summary>
        /// <param name="message">Message DTO information</param>
        public MessageEntity(MessageDTO message)
            : this()
        {
            // Uuid is the primary key, so the same server message replaces the local row on
            // InsertOrReplace instead of duplicating it.
            Uuid = message.Uuid;
            Title = message.Title;
            ShortText = message.ShortText;
            LongText = message.Text;

            // Setup read/message status
            if (message.IdStatus == (int)MessageStatusType.Read)
                Read = DateTimeUTC.Now.Value;

            // Check validation datetime
            if (String.IsNullOrEmpty(message.DateInsert))
                Delivery = DateTimeUTC.Now.Value;
            else
                Delivery = DateTimeUTC.Parse(message.DateInsert).Value;

            // Check expiration datetime
            if (String.IsNullOrEmpty(message.ValidDataTo))
                Expire = DateTimeUTC.Parse("2101-01-01T00:00:00Z").Value;
            else
                Expire = DateTimeUTC.Parse(message.ValidDataTo).Value;

            // A message built from the DTO always starts out not deleted.
            Deleted = null;
        }

        /// <summary>
        /// Refreshes the content from the server but keeps Uuid, Delivery and Deleted. Read is only
        /// ever set here, never cleared.
        /// </summary>
        internal void UpdateData(MessageDTO message)
        {
            Title = message.Title;
            ShortText = message.ShortText;
            LongText = message.Text;

            // Setup read/message status
            if (message.IdStatus == (int)MessageStatusType.Read)
                Read = DateTimeUTC.Now.Value;

            // Check expiration datetime
            if (String.IsNullOrEmpty(message.ValidDataTo))
                Expire = DateTimeUTC.Parse("2101-01-01T00:00:00Z").Value;
            else
                Expire = DateTimeUTC.Parse(message.ValidDataTo).Value;
        }

        /// <summary>
        /// Verify the status; message has been readed
        /// </summary>
        [Ignore]
        public bool StatusRead
        {
            get
            {
                // Not stored, so it cannot be used in a SQL filter; filter in memory instead.
                return Read.HasValue;
            }
        }

        /// <summary>
        /// Verify the status; message has been deleted
        /// </summary>
        [Ignore]
        public bool StatusDeleted
        {
            get
            {
                return Deleted.HasValue;
            }
        }
    }
}
