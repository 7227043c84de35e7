/*
 * Keys for custom user-info entries; each member's ToString() text is the dictionary key, so
 * renaming a member changes the stored key.
 */
namespace Module.Common.Data.Anagrafiche
{
    public enum CustomUserInfo
    {
        AgentMode = 0,
        OfficeMode = 1,
        CustomerMode = 2,
        CustomerCode = 3,
        CustomerFullName = 4,
        AgentCode = 5,
        AgentMail = 6,
        AgentFullName = 7,
        OfficeFullName = 8,
        Privacy1 = 9,
        Privacy2 = 10,
        Privacy3 = 11,
        ALLOW_RESET_PASSWORD_MOBILE_FRAMEWORK_MODIFY = 12,
    }
}
