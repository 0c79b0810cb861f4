namespace SmartKey
{
    /// <summary>
    /// One key of the disable page: the on-screen button's Name, the Key it stands for, and
    /// Visible, "Visible" while the key is blocked and "Hidden" while it is free.
    /// </summary>
    public class Disable_Key
    {
        public string Name;
        public string Key;
        public string Visible;
    }
}
