namespace SmartKey
{
    /// <summary>
    /// The icon that CusMsgBox shows.
    /// </summary>
    public enum IconType
    {
        WARNING
    }

    /// <summary>
    /// The buttons that CusMsgBox shows.
    /// </summary>
    public enum BtnType
    {
        BTN_OK_CANCEL
    }
}
