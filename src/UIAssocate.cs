namespace SmartKey
{
    /// <summary>
    /// The colour theme now shown: "Blue", "Orange", "Green" or "Red".
    /// </summary>
    public class UIAssocate
    {
        public string themeName;
    }
}
