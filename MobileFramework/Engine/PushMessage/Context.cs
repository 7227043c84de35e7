/*
 * Serializable push-message context: the arrival channel, category id, sender and raw payload kept
 * as a string.
 */
using System;
using MobileFramework.Engine.PushMessage.TypeEnum;

namespace MobileFramework.Engine.PushMessage
{
    [Serializable]
    public class Context
    {
        public ChannelType FromChanel { get; set; }

        public string CategoryId { get; set; }

        public string FromSender { get; set; }

        public string PayLoadData { get; set; }
    }
}
