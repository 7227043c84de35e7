namespace MobileFramework.Engine.PushMessage.TypeEnum
{
    /// <summary>
    /// Push channels Undefined, Azure, GCM and APNS; an unset field reads as Undefined.
    /// </summary>
    public enum ChannelType
    {
        Undefined,
        Azure,
        GCM,
        APNS
    }
}
