namespace MobileFramework.Forms
{
    /// <summary>
    /// Form action kinds; Undefind has the value 0 and is what an unset field holds.
    /// </summary>
    public enum FormActionType
    {
        Undefind,
        ShowData,
        InsertData,
        UpdateData,
        DeleteData
    }
}
