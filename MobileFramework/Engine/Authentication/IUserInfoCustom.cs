namespace MobileFramework.Engine.Authentication
{
    /// <summary>
    /// Marks the app's own user data held in UserInfoStandard.CustomInfo.
    /// </summary>
    public interface IUserInfoCustom
    {
    }
}
