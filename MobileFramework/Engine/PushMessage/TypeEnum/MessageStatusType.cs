namespace MobileFramework.Engine.PushMessage.TypeEnum
{
    /// <summary>
    /// Push message states; Undefined is 0, so an unset field reads as Undefined.
    /// </summary>
    public enum MessageStatusType
    {
        Undefined,
        Unread,
        Notified,
        Read
    }
}
