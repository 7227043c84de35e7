/*
 * Data shapes for updating push notification registrations. An input object carries a list of
 * registrations, each with a channel type, a code and a tag. Preserve(AllMembers = true) keeps the
 * members of both nested classes from being stripped by the Xamarin linker.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms.Internals;

namespace MobileFramework.Engine.PushMessage
{
	public class NotificationUpdateRegistrationDTO
	{
        [Preserve(AllMembers = true)]
        public class NotificationUpdateRegistrationInputDTO
        {
            /// <summary>
            /// Readonly and created in the constructor, so it is never null; callers add entries to
            /// it rather than assigning a new list.
            /// </summary>
            public readonly List<PushRegistrationInfoDTO> RegistrationsInfo;

            public NotificationUpdateRegistrationInputDTO()
            {
                this.RegistrationsInfo = new List<PushRegistrationInfoDTO>();
            }
        }

        [Preserve(AllMembers = true)]
        public class PushRegistrationInfoDTO
        {
            public TypeEnum.ChannelType Type { get; set; }
            public String Code { get; set; }
            public string Tag { get; set; }
        }
    }
}
