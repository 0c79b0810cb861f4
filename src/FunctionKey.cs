using System.Collections.Generic;

namespace SmartKey
{
    /// <summary>
    /// The actions of one function key, F1 to F12, and the page ("MacroKey", "SniperKey",
    /// "ShortCut" or "SmartK") that made them.
    /// </summary>
    public class FunctionKey
    {
        public List<ActionList> F_Macro;
        public string Page_str;
    }

    /// <summary>
    /// One step of a key: its type ("KBD", "KBU", "Mouse", "Delay", "SniperD", "SniperU",
    /// "FullPath", "TextWord") and its action text, each kept in entry 0 of its list.
    /// </summary>
    public class ActionList
    {
        public List<string> type = new List<string>();
        public List<string> action = new List<string>();
    }
}
