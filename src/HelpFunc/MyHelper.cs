using Microsoft.Win32;

namespace SmartKey.HelpFunc
{
    public static class MyHelper
    {
        #region -> GetColorSetting(string name)
        /// <summary>
        /// The theme of the colour number stored under value name in the key that GetAppCentVer
        /// reads, numbered as there: 0 Blue, 1 Orange, 2 Green, 3 Red, anything else Blue. A
        /// missing key or value, or one that is not a DWORD, also gives "Blue".
        /// </summary>
        public static string GetColorSetting(string name)
        {
            //------------------------------------------------------------------
            //- GetColorSetting(string name)
            //------------------------------------------------------------------
            using (RegistryKey reg = Registry.LocalMachine.OpenSubKey("Software\\Norrano\\AppCenter"))
            {
                object value = (reg == null) ? null : reg.GetValue(name);
                if (!(value is int)) return "Blue";
                switch ((int)value)
                {
                    case 1:
                        return "Orange";
                    case 2:
                        return "Green";
                    case 3:
                        return "Red";
                    default:
                        return "Blue";
                }
            }
        }
        #endregion
    }
}
