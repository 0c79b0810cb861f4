/*
 * Builds and runs the main window of a key-assignment tool. At startup it finds the program
 * folder, reads registry settings and a language file, applies a colour theme and prepares twelve
 * empty F-key slots. Its five pages let the user give an F key a macro, a pointer speed, a program
 * or folder, or a phrase, and also block single keys. PageSelect switches pages and stamps the
 * page name onto an empty F key that is being edited. When the monitor is on, a global keyboard
 * hook sends each key through Hook_Index, and actHook_KeyDown runs the stored action on a
 * background thread while blocked keys are swallowed. The theme methods must run before
 * LoadResource and before the icon is set, because both read brushes and a URI that those methods
 * fill.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using gma.System.Windows;
using HWND = System.IntPtr;
using System.Windows.Interop;
using System.Xml;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;
using picker;
using Comm_BUT;
using SmartKey.HelpFunc;
namespace SmartKey
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Language code read from the registry by GetAppCentVer. If it stays empty or is unknown,
        /// Change_Lang falls back to the default language file.
        /// </summary>
        private string CurLangId = "";

        private List<string> OCHookList = new List<string>(), load_path_list = new List<string>();
        private int Current_Edit_Btn = -1;
        private string word = "";
        /// <summary>
        /// One slot per function key, with index 0 for F1 and index 11 for F12. The constructor
        /// fills every slot with an empty, non-null action list and an empty page name, and
        /// Hook_Index relies on both.
        /// </summary>
        private FunctionKey[] FunctionKey_Btn = new FunctionKey[12];
        private int[] F_Key_Status = new int[12];
        private String[] Refresh_HookList = new String[2];
        private int func_index = -1;
        private string Txt_cur = "";
        private string L_R = "";
        /// <summary>
        /// One entry per on-screen key of the disable page, in panel order, built by
        /// InitDisableKey. Visible "Visible" means the key is blocked, and "Hidden" means it is
        /// free.
        /// </summary>
        private List<Disable_Key> DisableKey = new List<Disable_Key>();
        filePicker fpickerX = new filePicker();
        private string seltevia_flag = "";
        /// <summary>
        /// Its theme name is first taken from the stored colour setting, then overwritten by
        /// whichever theme method GetAppCentVer picks.
        /// </summary>
        private UIAssocate _UIRes=new UIAssocate();
        /// <summary>
        /// Current_Function is 0 when no F key is selected, otherwise the 1-based F key number, so
        /// PageSelect indexes FunctionKey_Btn with Current_Function - 1.
        /// </summary>
        private int Current_Function, list_item_count, current_index_fn, text_down_flag, Rec_Time_flag, Keyboard_Capture,
                    Insert_mode, Insert_tag, skin_color, backgroung, NRM_flag, OC_Checked_flag, Gridfun1_enable, Gridfun2_enable;
        private bool m_IsPressed;
        /// <summary>
        /// CurrentPath is the program's folder with its trailing backslash. multiLangXml is the
        /// language file that GetMultiLangStr reads, and Current_Page is one of the five page names
        /// set by PageSelect.
        /// </summary>
        private string CurrentPath, multiLangXml, Current_Page, KB_IMG_temp, TI_IMG_temp, MS_IMG_temp, cur_path,
                       Lock_Password = "", Exe_Macro_file = "", x_str = "0", y_str = "0";
        /// <summary>
        /// Set by the theme method, and read once by the constructor to make the window icon.
        /// </summary>
        private Uri iconUri;
        private BitmapImage Shortcut_Folder_img;
        // The theme's top bar image, shown through the title bar's brush.
        private BitmapImage back_B { get { return (BitmapImage)win_back.ImageSource; } set { win_back.ImageSource = value; } }
        /// <summary>
        /// Slider positions captured each time the sniper page is entered.
        /// </summary>
        private double SlideDown_Org, SlideUp_Org;
        private StreamWriter file_writer;
        /// <summary>
        /// Global keyboard hook. It is created with its handlers in the constructor but only
        /// started and stopped by Refresh_ON_Click.
        /// </summary>
        private gma.System.Windows.UserActivityHook actHook;
        // True from an F key's press to its release while the monitor runs, so that the key's
        // repeats do not play its action again.
        private bool[] F_Key_Held = new bool[12];
        /// <summary>
        /// Two brushes per F key square, one from the "w" image and one from the "bk" image, all
        /// loaded by LoadResource.
        /// </summary>
        private ImageBrush F1R_F, F1R_B, F2R_F, F2R_B, F3R_F, F3R_B, F4R_F, F4R_B, F5R_F, F5R_B, F6R_F, F6R_B,
                           F7R_F, F7R_B, F8R_F, F8R_B, F9R_F, F9R_B, F10R_F, F10R_B, F11R_F, F11R_B, F12R_F, F12R_B;
        /// <summary>
        /// Idle and pressed brushes for the tool buttons. A button's state is found by comparing
        /// its Foreground to these exact instances, so any test must use the same brush objects
        /// that were assigned.
        /// </summary>
        private ImageBrush Rec_Key_Img_Org, Rec_Key_Img_Press, Rec_Mouse_Img_Org, Rec_Mouse_Img_Press,
                           Rec_Time_Img_Org, Rec_Time_Img_Press, Rec_Clear_Img_Org, Rec_Clear_Img_Press,
                           Folder_Org, Folder_Press, Exe_Org, Exe_Press, Lock_Org, Lock_Press, Refresh_ON_Org, Refresh_ON_Press;

        public MainWindow()
        {
            // The theme name is taken before InitializeComponent builds the XAML.
            _UIRes.themeName=HelpFunc.MyHelper.GetColorSetting("color");
            this.InitializeComponent();
           

            Panel.SetZIndex(testList, 0);
            
            OC_Checked_flag = 0;
            //修改啟動路徑
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Location is the full path of the program file. Cutting after the last backslash
            // keeps the folder with its separator, so "...\\Tools\\x.exe" becomes "...\\Tools\\".
            CurrentPath = assembly.Location;
            int t = CurrentPath.LastIndexOf('\\');
            CurrentPath = CurrentPath.Substring(0, t + 1);
            
            // Any failure in this block ends the process with exit code 1 and shows no message.
            try
            {
                Directory.SetCurrentDirectory(CurrentPath);
                // The list of processes with this name includes the current one, so more than one
                // means another copy is already running, and this copy exits.
                Process[] processes = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
                if (processes.Length > 1)  Environment.Exit(1);
                // Must run before any use of DisableKey, including PageSelect(5) and Hook_Index.
                InitDisableKey();
                // Reads the registry and applies the theme, which sets CurLangId and iconUri.
                // Change_Lang and the icon line below need both, so the order matters.
                GetAppCentVer();
                Change_Lang();
                this.Icon = BitmapFrame.Create(iconUri);
                Shortcut_Folder_img = LoadImg(new Uri("pack://application:,,/Images/B 22x22 A Folder.png"));               
            }
            catch
            {
                Environment.Exit(1);
            }
            try
            {
                // The hook is not started here. Refresh_ON_Click starts and stops it.
                actHook = new gma.System.Windows.UserActivityHook();
                actHook.KeyDown += actHook_KeyDown;
                actHook.KeyUp += actHook_KeyUp;
            }
            catch
            {
                Environment.Exit(1);
            }

            try
            {
                // LoadResource reads Refresh_ON_Org, which the theme method set during
                // GetAppCentVer, so it must come after the registry step.
                LoadResource();
                // Every F key starts with no actions and no page. PageSelect gives a key a page
                // only while it is still empty.
                for (int i = 0; i < 12; ++i)
                {
                    FunctionKey Fkey = new FunctionKey();
                    List<ActionList> f_macro = new List<ActionList>();
                    Fkey.F_Macro = f_macro;
                    Fkey.Page_str = "";
                    FunctionKey_Btn[i] = Fkey;
                }
                Current_Function = 0;
                list_item_count = 0;
                MarcoKey.IsEnabled = false;
                // Opens the macro page. Current_Function is 0 here, so no key is stamped with a
                // page yet.
                PageSelect(1);
                SetMarcoEnable();
                Gridfun2.Visibility = Visibility.Hidden;
                Gridfun1.Visibility = Visibility.Hidden;
                // G.ini is created empty next to the program file if it is missing. An existing
                // file is left untouched.
                String file = CurrentPath + "G.ini";
                if (!File.Exists(file))
                {
                    File.Create(file).Close();
                    file_writer = new StreamWriter(file);
                    System.Threading.Thread.Sleep(100);
                    file_writer.Close();
                }                
            }
            catch
            {
                Environment.Exit(1);
            }
        }
        /// <summary>
        /// Switches among the five pages: 1 macro, 2 sniper, 3 shortcut, 4 phrase, 5 disable. It
        /// re-enables every tab, then disables and focuses the chosen tab so that exactly one tab
        /// looks selected. Only the chosen page's panel button is shown. Any other number leaves
        /// every tab enabled and changes only the F-key stamp and the macro controls.
        /// </summary>
        public void PageSelect(int page)
        {
            MarcoKey.IsEnabled = true;
            SniperKey.IsEnabled = true;
            ShortCut.IsEnabled = true;
            SmartK.IsEnabled = true;
            DisablePage.IsEnabled = true;
            switch (page)
            {
                case 1:
                    Enable_F1_F12();
                    Current_Page = "MacroKey";
                    MarcoKey.IsEnabled = false;
                    MarcoKey.Focus();
                    MacroKey_btn.Visibility = Visibility.Visible;
                    SniperKey_btn.Visibility = Visibility.Hidden;
                    Func_btn.Visibility = Visibility.Hidden;
                    SmartKey_btn.Visibility = Visibility.Hidden;
                    Disable_btn.Visibility = Visibility.Hidden;
                    break;
                case 2:
                    Enable_F1_F12();
                    Current_Page = "SniperKey";
                    SniperKey.IsEnabled = false;
                    SniperKey.Focus();
                    MacroKey_btn.Visibility = Visibility.Hidden;
                    SniperKey_btn.Visibility = Visibility.Visible;
                    Func_btn.Visibility = Visibility.Hidden;
                    SmartKey_btn.Visibility = Visibility.Hidden;
                    Disable_btn.Visibility = Visibility.Hidden;
                    // Records the pointer slider positions as the page opens.
                    SlideDown_Org = sliderDown.Value;
                    SlideUp_Org = sliderUp.Value;
                    break;
                case 3:
                    Enable_F1_F12();
                    Current_Page = "ShortCut";
                    ShortCut.IsEnabled = false;
                    ShortCut.Focus();
                    MacroKey_btn.Visibility = Visibility.Hidden;
                    SniperKey_btn.Visibility = Visibility.Hidden;
                    Func_btn.Visibility = Visibility.Visible;
                    SmartKey_btn.Visibility = Visibility.Hidden;
                    Disable_btn.Visibility = Visibility.Hidden;
                    break;
                case 4:
                    Enable_F1_F12();
                    Current_Page = "SmartK";
                    SmartK.IsEnabled = false;
                    SmartK.Focus();
                    MacroKey_btn.Visibility = Visibility.Hidden;
                    SniperKey_btn.Visibility = Visibility.Hidden;
                    Func_btn.Visibility = Visibility.Hidden;
                    SmartKey_btn.Visibility = Visibility.Visible;
                    Disable_btn.Visibility = Visibility.Hidden;
                    break;
                case 5:
                    // The disable page works on single keys, so the F-key squares are turned off
                    // here while the other four pages turn them on.
                    Disable_F1_F12();
                    Current_Page = "DisablePage";
                    DisablePage.IsEnabled = false;
                    DisablePage.Focus();
                    MacroKey_btn.Visibility = Visibility.Hidden;
                    SniperKey_btn.Visibility = Visibility.Hidden;
                    Func_btn.Visibility = Visibility.Hidden;
                    SmartKey_btn.Visibility = Visibility.Hidden;
                    Disable_btn.Visibility = Visibility.Visible;
                    // Func_btn was hidden just above, so the shortcut fields are hidden too.
                    // TextWord is hidden on the same terms.
                    if (Func_btn.Visibility.ToString() == "Hidden")
                    {
                        SelectPath.Visibility = Visibility.Hidden;
                        FullPath.Visibility = Visibility.Hidden;
                        Shortcut_img.Visibility = Visibility.Hidden;
                    }
                    if (SmartKey_btn.Visibility.ToString() == "Hidden") TextWord.Visibility = Visibility.Hidden;
                    break;
                default:
                    break;
            }
            // A selected F key with no actions takes the page now shown as its type. Once it holds
            // actions it keeps its page, so switching tabs cannot change its type.
            if (Current_Function != 0)
            {
                if (FunctionKey_Btn[Current_Function - 1].F_Macro.Count == 0)
                {
                    FunctionKey_Btn[Current_Function - 1].Page_str = Current_Page;
                }
            }
            if (page != 5)
            {
                SetMarcoEnable();
                return;
            }
            else
            {
                // On the disable page each key button is repainted from its stored state. This
                // assumes every stored name still matches a named button.
                for (int i = 0; i < DisableKey.Count; ++i)
                {
                    Button btn = (Button)this.FindName(DisableKey[i].Name);
                    RefeshDisableKey(btn, i);
                }
            }
        }
        /// <summary>
        /// Paints a disable-page key from DisableKey[i_key]: a half-transparent grey (alpha 0x7D)
        /// when blocked, and transparent when free.
        /// </summary>
        private void RefeshDisableKey(object sender, int i_key)
        {
            Button btn = sender as Button;
            Color backColor = (Color)ColorConverter.ConvertFromString("#7D7D7D7D");
            Color NbackColor = (Color)ColorConverter.ConvertFromString("Transparent");
            SolidColorBrush sol = new SolidColorBrush(backColor);
            SolidColorBrush Nsol = new SolidColorBrush(NbackColor);
            if (DisableKey[i_key].Visible == "Visible")
            {
                btn.Background = sol;
            }
            else
            {
                btn.Background = Nsol;
            }

        }

                        
        /// <summary>
        /// Loads the two F-key square brushes for each of the twelve keys and the idle images of
        /// the tool buttons, then puts the idle images on the buttons and clears the F-key squares.
        /// </summary>
        public void LoadResource()
        {
            //===== Marco Function Key Square =====//
            F1R_F = Change_Skin_color("pack://application:,,,/Images/64x53 w F1.png");
            F1R_B = Change_Skin_color("pack://application:,,,/Images/64x53 bk F1.png");
            F2R_F = Change_Skin_color("pack://application:,,,/Images/64x53 w F2.png");
            F2R_B = Change_Skin_color("pack://application:,,,/Images/64x53 bk F2.png");
            F3R_F = Change_Skin_color("pack://application:,,,/Images/64x53 w F3.png");
            F3R_B = Change_Skin_color("pack://application:,,,/Images/64x53 bk F3.png");
            F4R_F = Change_Skin_color("pack://application:,,,/Images/64x53 w F4.png");
            F4R_B = Change_Skin_color("pack://application:,,,/Images/64x53 bk F4.png");
            F5R_F = Change_Skin_color("pack://application:,,,/Images/64x53 w F5.png");
            F5R_B = Change_Skin_color("pack://application:,,,/Images/64x53 bk F5.png");
            F6R_F = Change_Skin_color("pack://application:,,,/Images/64x53 w F6.png");
            F6R_B = Change_Skin_color("pack://application:,,,/Images/64x53 bk F6.png");
            F7R_F = Change_Skin_color("pack://application:,,,/Images/64x53 w F7.png");
            F7R_B = Change_Skin_color("pack://application:,,,/Images/64x53 bk F7.png");
            F8R_F = Change_Skin_color("pack://application:,,,/Images/64x53 w F8.png");
            F8R_B = Change_Skin_color("pack://application:,,,/Images/64x53 bk F8.png");
            F9R_F = Change_Skin_color("pack://application:,,,/Images/64x53 w F9.png");
            F9R_B = Change_Skin_color("pack://application:,,,/Images/64x53 bk F9.png");
            F10R_F = Change_Skin_color("pack://application:,,,/Images/64x53 w F10.png");
            F10R_B = Change_Skin_color("pack://application:,,,/Images/64x53 bk F10.png");
            F11R_F = Change_Skin_color("pack://application:,,,/Images/64x53 w F11.png");
            F11R_B = Change_Skin_color("pack://application:,,,/Images/64x53 bk F11.png");
            F12R_F = Change_Skin_color("pack://application:,,,/Images/64x53 w F12.png");
            F12R_B = Change_Skin_color("pack://application:,,,/Images/64x53 bk F12.png");

            Rec_Key_Img_Org= Change_Skin_color("pack://application:,,,/Images/icon KEY BK.png");
            Rec_Keyboard.Foreground = Rec_Key_Img_Org;
            Rec_Mouse_Img_Org= Change_Skin_color("pack://application:,,,/Images/icon M BK.png");
            Rec_Mouse.Foreground = Rec_Mouse_Img_Org;
            Rec_Time_Img_Org= Change_Skin_color("pack://application:,,,/Images/icon T BK.png");
            Rec_Time.Foreground = Rec_Time_Img_Org;
            Rec_Clear_Img_Org= Change_Skin_color("pack://application:,,,/Images/icon C BK.png");
            Rec_Clear.Foreground = Rec_Clear_Img_Org;
            //===== Shortcut Image Set =====

            Folder_Org = Change_Skin_color("pack://application:,,,/Images/C 32x32 Folder BK.png");
            Folder_Icon.Foreground = Folder_Org;
            Exe_Org= Change_Skin_color("pack://application:,,,/Images/C 32x32 App BK.png");
            Exe.Foreground = Exe_Org;
            Lock_Org= Change_Skin_color("pack://application:,,,/Images/C 32x32 Lock BK.png");
            Lock.Foreground = Lock_Org;
            // Refresh_ON_Org was set by the theme method, so the monitor button starts in its off
            // image.
            Refresh_ON.Foreground = Refresh_ON_Org;
            Clear_F1_F12();
        }

        /// <summary>
        /// A Rec_Time foreground other than the idle brush means a delay is being entered. The
        /// delay is stored and the button is reset to idle before the page changes.
        /// </summary>
        public void Delay_text_save()
        {
            if (Rec_Time.Foreground != Rec_Time_Img_Org)
            {
                Record_Delay_Data();
                Rec_Time.Foreground = Rec_Time_Img_Org;
                Rec_Time_flag = 0;
            }
        }

        /// <summary>
        /// Shared handler for the page tabs. Leaving for the sniper, shortcut, phrase or disable
        /// page first stores a pending delay entry, while returning to the macro page does not.
        /// PageSelect then sets the tabs' enabled states again.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button b = sender as Button;

            MarcoKey.IsEnabled = true;
            SniperKey.IsEnabled = true;
            ShortCut.IsEnabled = true;
            SmartK.IsEnabled = true;
            b.IsEnabled = false;
            if (b.Name == "MarcoKey")
            {
                PageSelect(1);
            }
            else if (b.Name == "SniperKey")
            {
                Delay_text_save();
                PageSelect(2);
            }
            else if (b.Name == "ShortCut")
            {
                Delay_text_save();
                PageSelect(3);
            }
            else if (b.Name == "SmartK")
            {
                Delay_text_save();
                PageSelect(4);
            }
            else if (b.Name == "DisablePage")
            {
                Delay_text_save();
                PageSelect(5);
            }
            return;
        }
        /// <summary>
        /// Makes a Gray32Float copy of the brush's image. The swap into the brush is queued at
        /// Background priority on the brush's dispatcher rather than done at once.
        /// </summary>
        private void SetGrayscale(ImageBrush img)
        {
            //create a desaturated image
            FormatConvertedBitmap bitmap = new FormatConvertedBitmap();
            bitmap.BeginInit();
            bitmap.Source = (BitmapSource)img.ImageSource;
            //change the pixel format to a greyscale
            bitmap.DestinationFormat = PixelFormats.Gray32Float;
            bitmap.EndInit();
            img.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => img.ImageSource = bitmap));
        }
        
        /// <summary>
        /// Converts with Convert.ToInt32. Any text that is not a whole number in Int32 range, such
        /// as "12a" or an empty string, ends the process.
        /// </summary>
        public int Str_convert_int(string st)
        {
            int i = -1;
            try
            {
                i = Convert.ToInt32(st);
            }
            catch
            {
                Environment.Exit(1);
            }
            return i;
        }
        /// <summary>
        /// Reads the language file from the start on every call. It returns the "desp" attribute of
        /// the first txt element whose id attribute equals id as text, with each literal
        /// backslash-n turned into a line break. For example, with id 1 and an element whose desp
        /// is "Delay", the result is "Delay". If no element matches, def is returned, and that may
        /// be null.
        /// </summary>
        public string GetMultiLangStr(int id, string def)
        {
            XmlTextReader Reader = null;
            
            String str = null;
            try
            {
                Reader = new XmlTextReader(multiLangXml);
                Reader.XmlResolver = null;
                while (Reader.Read())
                {
                    XmlNodeType nType = Reader.NodeType;
                    if (nType == XmlNodeType.Element)
                        if (Reader.Name.ToLower() == "txt")
                        {
                            String attrib = Reader.GetAttribute("id");
                            if (attrib == id.ToString())
                            {
                                
                                str = Reader.GetAttribute("desp");
                                // An element without a desp attribute makes Replace throw, so the
                                // catch below returns def.
                                str = str.Replace("\\n", Environment.NewLine);
                            }
                        }
                    if (str != null)
                    {
                        break;
                    }
                }
                Reader.Close();
            }
            catch
            {
                if (Reader != null) Reader.Close();
                // When the file cannot be read, the default text is used, and the process exits
                // only if there is none.
                if (def != null) str = def;
                else Environment.Exit(1);
            }
            if (str == null) str = def;
            return str;

        }
        /// <summary>
        /// Picks Lang\\&lt;code&gt;\\data.xml under the program folder from CurLangId, then fills
        /// the tooltips and labels through GetMultiLangStr, each with its English default. It must
        /// run after GetAppCentVer has read the language code.
        /// </summary>
        public void Change_Lang()
        {
            switch (CurLangId)
            {
                case "ara":
                    multiLangXml = CurrentPath+"Lang\\ara\\data.xml";
                    break;
                case "chs":
                    multiLangXml = CurrentPath + "Lang\\chs\\data.xml";
                    break;
                case "cht":
                    multiLangXml = CurrentPath + "Lang\\cht\\data.xml";
                    break;
                case "eng":
                    multiLangXml = CurrentPath + "Lang\\eng\\data.xml";
                    break;
                case "fra":
                    multiLangXml = CurrentPath + "Lang\\fra\\data.xml";
                    break;
                case "ger":
                    multiLangXml = CurrentPath + "Lang\\ger\\data.xml";
                    break;
                case "ind":
                    multiLangXml = CurrentPath + "Lang\\ind\\data.xml";
                    break;
                case "ita":
                    multiLangXml = CurrentPath + "Lang\\ita\\data.xml";
                    break;
                case "jap":
                    multiLangXml = CurrentPath + "Lang\\jap\\data.xml";
                    break;
                case "kor":
                    multiLangXml = CurrentPath + "Lang\\kor\\data.xml";
                    break;
                case "per":
                    multiLangXml = CurrentPath + "Lang\\per\\data.xml";
                    break;
                case "pol":
                    multiLangXml = CurrentPath + "Lang\\pol\\data.xml";
                    break;
                case "por":
                    multiLangXml = CurrentPath + "Lang\\por\\data.xml";
                    break;
                case "rus":
                    multiLangXml = CurrentPath + "Lang\\rus\\data.xml";
                    break;
                case "spa":
                    multiLangXml = CurrentPath + "Lang\\spa\\data.xml";
                    break;
                case "swe":
                    multiLangXml = CurrentPath + "Lang\\swe\\data.xml";
                    break;
                case "tha":
                    multiLangXml = CurrentPath + "Lang\\tha\\data.xml";
                    break;
                case "tur":
                    multiLangXml = CurrentPath + "Lang\\tur\\data.xml";
                    break;
                case "vie":
                    multiLangXml = CurrentPath + "Lang\\vie\\data.xml";
                    break;
                default:
                    multiLangXml = CurrentPath + "Lang\\Eng\\data.xml";
                    break;
            }
            string txt_ms = GetMultiLangStr(1, "Delay");
            string txt_temp = "(ms)";
            // Joined with no separator: with the defaults the tooltip reads "Delay(ms)User can add
            // interval of time...".
            txt_ms += txt_temp;
            txt_ms += GetMultiLangStr(22, "User can add interval of time in between each hot keys and stored.");
            Rec_Time.ToolTip = txt_ms;
            txt_ms = GetMultiLangStr(2, "Record Mouse Location");
            Rec_Mouse.ToolTip = txt_ms;
            txt_ms = GetMultiLangStr(3, "Clear Record");
            txt_temp = GetMultiLangStr(23, "Clear action record.");
            Rec_Clear.ToolTip = txt_ms + " , " + txt_temp;
            txt_ms = GetMultiLangStr(32, "Record Keyboard");
            Rec_Keyboard.ToolTip = txt_ms;
            txt_ms = GetMultiLangStr(11, "Sniper Speed");
            MKeyD_text.ToolTip = txt_ms;
            MS_T.Text = txt_ms;
            MS_T.ToolTip = txt_ms;
            txt_ms = GetMultiLangStr(12, "Default Speed");
            MKeyU_text.ToolTip = txt_ms;
            MD_T.Text = txt_ms;
            MD_T.ToolTip = txt_ms;
            txt_ms = GetMultiLangStr(14, "Speed");
            kS_T.Text = txt_ms;
            kS_T.ToolTip = txt_ms;
            KeySlab_text.ToolTip = txt_ms;
            txt_ms = GetMultiLangStr(15, "Delay");
            kD_T.Text = txt_ms;
            kD_T.ToolTip = txt_ms;
            KeyDlab_text.ToolTip = txt_ms;
            txt_ms = GetMultiLangStr(9, "Default");
            DefaultSpeedSet.Content = txt_ms;
            txt_temp = GetMultiLangStr(29, "Restore default mice speed.");
            DefaultSpeedSet.ToolTip = txt_ms + " , " + txt_temp;
            txt_ms = GetMultiLangStr(8, "Apply");
            KeySpeedSet.Content = txt_ms;
            txt_temp = GetMultiLangStr(27, "Set your personal keyboard speed and delay time.");
            KeySpeedSet.ToolTip = txt_ms + " , " + txt_temp;
            // DefaultSpeedSet.Content is set a second time with the same string, and the keyboard
            // default button shares it.
            txt_ms = GetMultiLangStr(9, "Default");
            DefaultSpeedSet.Content = txt_ms;
            KeySpeedDefault.Content = txt_ms;
            txt_temp = GetMultiLangStr(30, "Restore default keyboard speed.");
            KeySpeedDefault.ToolTip = txt_ms + " , " + txt_temp;
            txt_ms = GetMultiLangStr(31, "Enable keyboard monitor function");
            Refresh_ON.ToolTip = txt_ms;
            txt_ms = "Hidden";
            Lock.ToolTip = txt_ms;
            txt_ms = GetMultiLangStr(36, "Open file");
            Exe.ToolTip = txt_ms;
            txt_ms = "Open Folder";
            Folder_Icon.ToolTip = txt_ms;
        }
        /// <summary>
        /// Reads the Type, Lang, Color and bg values from a key under HKEY_LOCAL_MACHINE and
        /// applies the theme and background. If the key is missing, or a value is missing or of the
        /// wrong type so that a cast throws, it falls back to Blue and White. CurLangId then stays
        /// empty.
        /// </summary>
        public void GetAppCentVer()
        {
            RegistryKey reg = Registry.LocalMachine;
            string strKeyPath = "Software\\Norrano\\AppCenter";
            reg = reg.OpenSubKey(strKeyPath);
            if (reg != null)
            {
                try
                {
                    seltevia_flag = (string)reg.GetValue("Type");
                    // Any Type other than "AOR" changes the logo, and "NRM" also sets a black
                    // title bar and NRM_flag.
                    if (seltevia_flag != "AOR")
                    {
                        glogo.Source = new BitmapImage(new Uri("pack://application:,,,/GC_SKIN/LOGO_IXTELIO.png"));
                        
                        
                        if (seltevia_flag == "NRM")
                        {
                            NRM_flag = 1;
                            title_bar.Background = System.Windows.Media.Brushes.Black;
                        }
                    }
                    CurLangId = (string)reg.GetValue("Lang");
                    // Unboxing a missing value throws, which sends control to the catch below.
                    // Anything read before that point, such as the logo, stays applied.
                    skin_color = (int)reg.GetValue("Color");
                    App.skin_color = skin_color;

                    // bg must still exist and be an int, or the fallback runs, even though the
                    // next line replaces the value.
                    backgroung = (int)reg.GetValue("bg");
                    backgroung = 0;//設定預設背景為白色
                    App.backgroung = backgroung;
                    reg.Flush();
                    reg.Close();
                    // Registry colour to theme: 0 Blue, 1 Orange, 2 Green, 3 Red, anything else
                    // Blue.
                    switch (skin_color)
                    {
                        case 0:
                            Blue_Click(null, null);
                            break;
                        case 2:
                            Green_Click(null, null);
                            break;
                        case 1:
                            Orange_Click(null, null);
                            break;
                        case 3:
                            Red_Click(null, null);
                            break;
                        default:
                            Blue_Click(null, null);
                            break;
                    }
                    switch (backgroung)
                    {
                        case 0:
                            White_Click(null, null);
                            break;
                        case 1:
                            Dark_Click(null, null);
                            break;
                        default:
                            White_Click(null, null);
                            break;
                    }
                }
                catch (Exception) { reg.Close(); Blue_Click(null, null); White_Click(null, null); }
            }
            else { Blue_Click(null, null); White_Click(null, null); }
        }   
        /// <summary>
        /// Wraps one pack-URI image in a new ImageBrush. Each call makes a new brush, and that
        /// matters to the reference comparisons on button foregrounds.
        /// </summary>
        public ImageBrush Change_Skin_color(string uri_str)
        {
                ImageBrush Img = new ImageBrush();
                ImageSource img = new BitmapImage(new Uri(uri_str));
                Img.ImageSource = img;
                return Img;
        }
        public BitmapImage LoadImg(Uri uri)
        {
                return new BitmapImage(uri);
        }

        /// <summary>
        /// Blue theme: the pressed images of the tool buttons, the top bar and title images, the
        /// list entries' keyboard icon, the colour-picker brushes, the window icon and the cursor
        /// file. The icon and cursor numbers 0 to 3 follow the registry Color value: Blue 0, Orange
        /// 1, Green 2, Red 3.
        /// </summary>
        private void Blue_Click(object sender, RoutedEventArgs e)
        {
            _UIRes.themeName = "Blue";
            KB_IMG_temp = "Images/B 22x22 Keyboard B.png";
            TI_IMG_temp = "Images/B 22x22 Time B.png";
            MS_IMG_temp = "Images/B 22x22 Mouse B.png";
            Rec_Key_Img_Press= Change_Skin_color("pack://application:,,,/Images/icon KEY B.png");
            Rec_Mouse_Img_Press = Change_Skin_color("pack://application:,,,/Images/icon M B.png");
            Rec_Time_Img_Press= Change_Skin_color("pack://application:,,,/Images/icon T B.png");
            Rec_Clear_Img_Press = Change_Skin_color("pack://application:,,,/Images/icon C B.png");
            Folder_Press= Change_Skin_color("pack://application:,,,/Images/C 32x32 Folder B.png");
            Exe_Press = Change_Skin_color("pack://application:,,,/Images/C 32x32 App B.png");
            Lock_Press= Change_Skin_color("pack://application:,,,/Images/C 32x32 Lock B.png");
            Refresh_ON_Press= Change_Skin_color("pack://application:,,,/Images/E ON B.png");
            // The off image of the monitor button is the same file in every theme. It is still a
            // new brush, so Refresh_ON must be set again from it, as LoadResource does.
            Refresh_ON_Org= Change_Skin_color("pack://application:,,,/Images/E OFF.png");
            back_B = new BitmapImage(new Uri("pack://application:,,,/GC_SKIN/Top_B.png"));

            // Every entry in testList is expected to be a KBBtnStyle_Sel, and each one gets this
            // theme's keyboard icon path.
            if (testList.Items.Count != 0)
            {
                for (int i = 0; i < testList.Items.Count; ++i)
                {
                    KBBtnStyle_Sel kb_bt = (KBBtnStyle_Sel)testList.Items[i];
                    kb_bt.KB_IMG = KB_IMG_temp;
                    testList.Items.Refresh();
                }
            }
            Col_Sel_F.Foreground = (Brush)this.FindResource("FBlueFG");
            Col_Sel_F.Background = (Brush)this.FindResource("FBlueBK");
            Col_Sel.Foreground = (Brush)this.FindResource("ComboBoxItemHighlightBrush0");
            title.Source = new BitmapImage(new Uri("pack://application:,,/GC_SKIN/A Bar B.png"));
            iconUri= new Uri("pack://application:,,/Images/LOGO0.ico", UriKind.RelativeOrAbsolute);
            cur_path = CurrentPath + "Cur\\glass00.cur";
        }

        /// <summary>
        /// Green theme: the same set of images and brushes as Blue_Click, taken from the G files
        /// and icon and cursor number 2.
        /// </summary>
        private void Green_Click(object sender, RoutedEventArgs e)
        {
            _UIRes.themeName = "Green";
            KB_IMG_temp = "Images/B 22x22 Keyboard G.png";
            TI_IMG_temp = "Images/B 22x22 Time G.png";
            MS_IMG_temp = "Images/B 22x22 Mouse G.png";
            Rec_Key_Img_Press = Change_Skin_color("pack://application:,,,/Images/icon KEY G.png");
            Rec_Mouse_Img_Press = Change_Skin_color("pack://application:,,,/Images/icon M G.png");
            Rec_Time_Img_Press = Change_Skin_color("pack://application:,,,/Images/icon T G.png");
            Rec_Clear_Img_Press = Change_Skin_color("pack://application:,,,/Images/icon C G.png");
            Folder_Press= Change_Skin_color("pack://application:,,,/Images/C 32x32 Folder G.png");
            Exe_Press = Change_Skin_color("pack://application:,,,/Images/C 32x32 App G.png");
            Lock_Press = Change_Skin_color("pack://application:,,,/Images/C 32x32 Lock G.png");
            Refresh_ON_Press = Change_Skin_color("pack://application:,,,/Images/E ON G.png");
            Refresh_ON_Org = Change_Skin_color("pack://application:,,,/Images/E OFF.png");
            back_B = new BitmapImage(new Uri("pack://application:,,,/GC_SKIN/Top_G.png"));
            if (testList.Items.Count != 0)
            {
                for (int i = 0; i < testList.Items.Count; ++i)
                {
                    KBBtnStyle_Sel kb_bt = (KBBtnStyle_Sel)testList.Items[i];
                    kb_bt.KB_IMG = KB_IMG_temp;
                    testList.Items.Refresh();
                }
            }
            Col_Sel_F.Foreground = (Brush)this.FindResource("FGreenFG");
            Col_Sel_F.Background = (Brush)this.FindResource("FGreenBK");
            Col_Sel.Foreground = (Brush)this.FindResource("ComboBoxItemHighlightBrush2");
            title.Source = new BitmapImage(new Uri("pack://application:,,/GC_SKIN/A Bar G.png"));
            iconUri = new Uri("pack://application:,,/Images/LOGO2.ico", UriKind.RelativeOrAbsolute);
            cur_path = CurrentPath + "Cur\\glass02.cur";
        }

        /// <summary>
        /// Orange theme: the same set as Blue_Click, taken from the O files and icon and cursor
        /// number 1.
        /// </summary>
        private void Orange_Click(object sender, RoutedEventArgs e)
        {
            _UIRes.themeName = "Orange";
            KB_IMG_temp = "Images/B 22x22 Keyboard O.png";
            TI_IMG_temp = "Images/B 22x22 Time O.png";
            MS_IMG_temp = "Images/B 22x22 Mouse O.png";
            Rec_Key_Img_Press = Change_Skin_color("pack://application:,,,/Images/icon KEY O.png");
            Rec_Mouse_Img_Press = Change_Skin_color("pack://application:,,,/Images/icon M O.png");
            Rec_Time_Img_Press = Change_Skin_color("pack://application:,,,/Images/icon T O.png");
            Rec_Clear_Img_Press = Change_Skin_color("pack://application:,,,/Images/icon C O.png");
            Folder_Press= Change_Skin_color("pack://application:,,,/Images/C 32x32 Folder O.png");
            Exe_Press = Change_Skin_color("pack://application:,,,/Images/C 32x32 App O.png");
            Lock_Press = Change_Skin_color("pack://application:,,,/Images/C 32x32 Lock O.png");
            Refresh_ON_Press = Change_Skin_color("pack://application:,,,/Images/E ON O.png");
            Refresh_ON_Org = Change_Skin_color("pack://application:,,,/Images/E OFF.png");
            back_B = new BitmapImage(new Uri("pack://application:,,,/GC_SKIN/Top_O.png"));
            if (testList.Items.Count != 0)
            {
                for (int i = 0; i < testList.Items.Count; ++i)
                {
                    KBBtnStyle_Sel kb_bt = (KBBtnStyle_Sel)testList.Items[i];
                    kb_bt.KB_IMG = KB_IMG_temp;
                    testList.Items.Refresh();
                }
            }
            Col_Sel_F.Foreground = (Brush)this.FindResource("FOrgFG");
            Col_Sel_F.Background = (Brush)this.FindResource("FOrgBK");
            Col_Sel.Foreground = (Brush)this.FindResource("ComboBoxItemHighlightBrush3");
            title.Source = new BitmapImage(new Uri("pack://application:,,/GC_SKIN/A Bar O.png"));
            iconUri = new Uri("pack://application:,,/Images/LOGO1.ico", UriKind.RelativeOrAbsolute);
            cur_path = CurrentPath + "Cur\\glass01.cur";
        }

        /// <summary>
        /// Red theme: the same set as Blue_Click, taken from the R files and icon and cursor number
        /// 3.
        /// </summary>
        private void Red_Click(object sender, RoutedEventArgs e)
        {
            _UIRes.themeName = "Red";
            KB_IMG_temp = "Images/B 22x22 Keyboard R.png";
            TI_IMG_temp = "Images/B 22x22 Time R.png";
            MS_IMG_temp = "Images/B 22x22 Mouse R.png";
            Rec_Key_Img_Press = Change_Skin_color("pack://application:,,,/Images/icon KEY R.png");
            Rec_Mouse_Img_Press = Change_Skin_color("pack://application:,,,/Images/icon M R.png");
            Rec_Time_Img_Press = Change_Skin_color("pack://application:,,,/Images/icon T R.png");
            Rec_Clear_Img_Press = Change_Skin_color("pack://application:,,,/Images/icon C R.png");
            Folder_Press= Change_Skin_color("pack://application:,,,/Images/C 32x32 Folder R.png");
            Exe_Press = Change_Skin_color("pack://application:,,,/Images/C 32x32 App R.png");
            Lock_Press = Change_Skin_color("pack://application:,,,/Images/C 32x32 Lock R.png");
            Refresh_ON_Press = Change_Skin_color("pack://application:,,,/Images/E ON R.png");
            Refresh_ON_Org = Change_Skin_color("pack://application:,,,/Images/E OFF.png");
            back_B = new BitmapImage(new Uri("pack://application:,,,/GC_SKIN/Top_R.png"));
            if (testList.Items.Count != 0)
            {
                for (int i = 0; i < testList.Items.Count; ++i)
                {
                    KBBtnStyle_Sel kb_bt = (KBBtnStyle_Sel)testList.Items[i];
                    kb_bt.KB_IMG = KB_IMG_temp;
                    testList.Items.Refresh();
                }
            }
            Col_Sel_F.Foreground = (Brush)this.FindResource("FRedFG");
            Col_Sel_F.Background = (Brush)this.FindResource("FRedBK");
            Col_Sel.Foreground = (Brush)this.FindResource("ComboBoxItemHighlightBrush1");
            title.Source = new BitmapImage(new Uri("pack://application:,,/GC_SKIN/A Bar R.png"));
            iconUri = new Uri("pack://application:,,/Images/LOGO3.ico", UriKind.RelativeOrAbsolute);
            cur_path = CurrentPath + "Cur\\glass03.cur";
        }
        
        /// <summary>
        /// White background: the D_BG brush on the colour picker, and Gridfun2 marked enabled
        /// instead of Gridfun1.
        /// </summary>
        private void White_Click(object sender, RoutedEventArgs e)//白底
        {
            Col_Sel.Background=(Brush)this.FindResource("D_BG");
            Gridfun2_enable = 1;
            Gridfun1_enable = 0;
        }

        /// <summary>
        /// The dark background: the mirror of White_Click, with the grid flags the other way.
        /// </summary>
        private void Dark_Click(object sender, RoutedEventArgs e)//黑底
        {
            Col_Sel.Background = (Brush)this.FindResource("B_BG");
            Gridfun1_enable = 1;
            Gridfun2_enable = 0;
        }

        /// <summary>
        /// The window has no frame of its own, so it is dragged by any part that does not take
        /// the click itself. The button may already be up when the press comes back from a
        /// message box, and then there is nothing to drag.
        /// </summary>
        private void Window_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed) DragMove();
        }

        /// <summary>
        /// Key recording listens on the window (Window_KeyDown), so the shown window takes the
        /// keyboard focus.
        /// </summary>
        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            Keyboard.Focus(this);
        }

        /// <summary>
        /// SystemParametersInfo with pvParam passed by value, which is how the speed settings below
        /// hand over their number.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool SystemParametersInfo(uint uiAction, uint uiParam, uint pvParam, uint fWinIni);

        /// <summary>
        /// keybd_event sends one synthetic key press or release. Play_Macro uses it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        /// <summary>
        /// SetCursorPos moves the pointer to screen coordinates. Play_Macro uses it for Mouse
        /// steps.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool SetCursorPos(int X, int Y);

        /// <summary>
        /// Shared by sliderDown, KeyDelay and KeySpeed: the moved slider's value, rounded as
        /// Record_Sniper stores it, shows in its label.
        /// </summary>
        private void sliderDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            String value = e.NewValue.ToString("0");
            if (sender == sliderDown) MKeyD_text.Content = value;
            if (sender == KeyDelay) KeyD.Content = value;
            if (sender == KeySpeed) KeyS.Content = value;
        }

        private void sliderUp_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // ToString("0") rounds to a whole number, so 7.6 shows as 8.
            MKeyU_text.Content = e.NewValue.ToString("0");
        }

        /// <summary>
        /// Both pointer sliders and the Windows pointer speed back to 10, as a key change does.
        /// </summary>
        private void DefaultSpeedSet_Click(object sender, RoutedEventArgs e)
        {
            sliderDown.Value = 10;
            sliderUp.Value = 10;
            // 113 is SPI_SETMOUSESPEED.
            SystemParametersInfo(113, 0, 10, 0);
        }

        /// <summary>
        /// Applies the keyboard sliders to Windows: 11 is SPI_SETKEYBOARDSPEED (0 to 31) and 23
        /// SPI_SETKEYBOARDDELAY (0 to 3).
        /// </summary>
        private void KeySpeedSet_Click(object sender, RoutedEventArgs e)
        {
            // Convert.ToUInt32 rounds a double to the nearest whole number, with halves going to
            // the even neighbour, so a slider at 2.5 sends 2.
            SystemParametersInfo(11, Convert.ToUInt32(KeySpeed.Value), 0, 0);
            SystemParametersInfo(23, Convert.ToUInt32(KeyDelay.Value), 0, 0);
        }

        /// <summary>
        /// The Windows defaults, speed 31 and delay 1, to the sliders and to Windows.
        /// </summary>
        private void KeySpeedDefault_Click(object sender, RoutedEventArgs e)
        {
            KeySpeed.Value = 31;
            KeyDelay.Value = 1;
            KeySpeedSet_Click(sender, e);
        }

        /// <summary>
        /// Chooses a program for the key: its icon, file name and path show on the page, and
        /// Record_ShortCut stores it as "X,path".
        /// </summary>
        private void Exe_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "Program (*.exe)|*.exe|All files (*.*)|*.*";
            // ShowDialog returns a nullable bool, so comparing with true treats both cancel and no
            // result as no choice, and the page stays unchanged.
            if (dialog.ShowDialog() != true) return;

            Shortcut_img.Source = new FileToImageIconConverter(dialog.FileName).Icon;
            // SafeFileName is the bare file name for display, and FullPath keeps the complete path
            // that is stored.
            SelectPath.Text = dialog.SafeFileName;
            FullPath.Content = dialog.FileName;
        }

        /// <summary>
        /// Chooses a folder for the key: the folder image, its name and path show on the page,
        /// and Record_ShortCut stores it as "F,path".
        /// </summary>
        private void Folder_Click(object sender, RoutedEventArgs e)
        {
            string path = fpickerX.SelectFolder();
            // An empty string from the picker means no folder was chosen.
            if (path == "") return;

            Shortcut_img.Source = Shortcut_Folder_img;
            // DirectoryInfo.Name is the last part of the path, so "D:\\Games\\Maps" shows "Maps".
            SelectPath.Text = new DirectoryInfo(path).Name;
            FullPath.Content = path;
        }

        /// <summary>
        /// Locking keeps the phrase encrypted in Lock_Password and shows one '*' a character,
        /// which Record_SmartK stores as "E,<ciphertext>"; unlocking shows the phrase again.
        /// </summary>
        private void Lock_Click(object sender, RoutedEventArgs e)
        {
            // There is nothing to lock when the phrase box is empty.
            if (TextWord.Text == "") return;

            if (Lock.Foreground == Lock_Org)
            {
                word = TextWord.Text;
                Lock_Password = AES.Encrypt(word, GetPasswordBytes());
                // The mask has the phrase's length, so "abc" shows "***". The plain phrase stays
                // in word so that unlocking can restore it.
                TextWord.Text = new String('*', word.Length);
                Lock.Foreground = Lock_Press;
            }
            else
            {
                TextWord.Text = word;
                Lock.Foreground = Lock_Org;
            }
        }

        /// <summary>
        /// One entry for each on-screen key of the disable page, in the order the page shows
        /// them, all free. Key is the System.Windows.Input.Key name the button stands for.
        /// </summary>
        public void InitDisableKey()
        {
            // Walks the panel that holds Escape. Every child must be a Button, or the cast throws
            // during the constructor and the process exits.
            foreach (Button btn in ((Panel)Escape.Parent).Children)
            {
                Disable_Key disable_key = new Disable_Key();
                disable_key.Name = btn.Name;
                // The key name is the button name without "_D", so a button named "Insert_D"
                // stands for Key.Insert.
                disable_key.Key = btn.Name.Replace("_D", "");
                if (btn.Name == "Divid") disable_key.Key = "Divide";
                if (btn.Name == "NumPadReturn") disable_key.Key = "Return";
                disable_key.Visible = "Hidden";
                DisableKey.Add(disable_key);
            }
        }

        /// <summary>
        /// Every on-screen key: blocks the clicked key ("Visible", grey) or frees it again.
        /// </summary>
        private void Escape_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            for (int i = 0; i < DisableKey.Count; ++i)
            {
                if (DisableKey[i].Name == btn.Name)
                {
                    // A click flips the key between blocked and free, and only the first entry
                    // with that name changes.
                    DisableKey[i].Visible = (DisableKey[i].Visible == "Visible") ? "Hidden" : "Visible";
                    RefeshDisableKey(btn, i);
                    return;
                }
            }
        }

        /// <summary>
        /// Turns the keyboard monitor on, after storing the page into the key, or off.
        /// </summary>
        private void Refresh_ON_Click(object sender, RoutedEventArgs e)
        {
            // The monitor's on or off state is held only in which brush Refresh_ON shows.
            if (Refresh_ON.Foreground == Refresh_ON_Press)
            {
                actHook.Stop();
                Refresh_ON.Foreground = Refresh_ON_Org;
                return;
            }
            Record_Delay_Data();
            Record_Sniper();
            Record_ShortCut();
            Record_SmartK();

            // Pressing state is cleared before starting, so an F key held when the monitor was
            // last stopped is not ignored on its first new press.
            F_Key_Held = new bool[12];
            Refresh_ON.Foreground = Refresh_ON_Press;
            actHook.Start();
        }

        /// <summary>
        /// The number, from 0, of the F key of a hook event when that key holds actions; the key
        /// is then swallowed. Any other key gives -1, and is swallowed when it is blocked on the
        /// disable page. Keys are compared as Key values, because several Key names share one
        /// (Return and Enter, Oem3 and OemTilde).
        /// </summary>
        private int Hook_Index(System.Windows.Forms.KeyEventArgs e)
        {
            Key key = KeyInterop.KeyFromVirtualKey(e.KeyValue);
            // WPF's Key values for F1 through F24 run in order, so F1 gives 0 and F12 gives 11.
            // F13 gives 12, which fails the range test.
            int index = key - Key.F1;
            if (index >= 0 && index < 12 && FunctionKey_Btn[index].F_Macro.Count != 0)
            {
                e.Handled = true;
                return index;
            }
            for (int i = 0; i < DisableKey.Count; ++i)
            {
                // Enum.Parse turns the stored name back into a Key, so "Return" and "Enter"
                // compare equal to the same key press. Every matching entry is checked, and none
                // stops the loop.
                if (DisableKey[i].Visible == "Visible" && (Key)Enum.Parse(typeof(Key), DisableKey[i].Key) == key) e.Handled = true;
            }
            return -1;
        }

        /// <summary>
        /// While the monitor runs, an F key that holds actions plays them, once a press.
        /// </summary>
        private void actHook_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Key-down events are swallowed by Hook_Index just as key-up events are.
            int index = Hook_Index(e);
            if (index == -1 || F_Key_Held[index]) return;
            F_Key_Held[index] = true;

            FunctionKey fkey = FunctionKey_Btn[index];
            // The first action exists because Hook_Index returns an index only for a key with at
            // least one action. Its text is the data used by the shortcut and phrase cases.
            String data = fkey.F_Macro[0].action[0];
            switch (fkey.Page_str)
            {
                case "MacroKey":
                    // The list is copied so the playing thread walks its own list even if the
                    // key's list changes. The steps themselves are shared.
                    List<ActionList> steps = new List<ActionList>(fkey.F_Macro);
                    new Thread(() => Play_Macro(steps)) { IsBackground = true }.Start();
                    break;
                case "SniperKey":
                    // Pressing a sniper key applies its "SniperD" speed. Release restores the
                    // speed in actHook_KeyUp.
                    SystemParametersInfo(113, 0, Sniper_Speed(index, "SniperD"), 0);
                    break;
                case "ShortCut":
                    // A program or a folder: the shell starts the one and opens the other, off
                    // the hook's thread, which must answer Windows at once.
                    new Thread(() =>
                    {
                        try
                        {
                            // The first two characters, "X," or "F,", are the type prefix. The
                            // rest is the path handed to the shell.
                            Process.Start(data.Remove(0, 2));
                        }
                        catch (System.ComponentModel.Win32Exception)
                        {
                        }
                    }) { IsBackground = true }.Start();
                    break;
                case "SmartK":
                    // Phrases stored with "E," are decrypted with the same key bytes that
                    // Lock_Click used. Any other phrase is used as is after its two-character
                    // prefix.
                    String text = (data.IndexOf("E,", 0) == 0) ? AES.Decrypt(data.Remove(0, 2), GetPasswordBytes()) : data.Remove(0, 2);
                    // SendKeys reads + ^ % ~ ( ) { } [ ] as commands, so each is sent in braces.
                    text = System.Text.RegularExpressions.Regex.Replace(text, "[+^%~(){}\\[\\]]", "{$0}");
                    // Background threads do not keep the process alive after the window closes.
                    new Thread(() => System.Windows.Forms.SendKeys.SendWait(text)) { IsBackground = true }.Start();
                    break;
            }
        }

        /// <summary>
        /// The release of a sniper key puts its default speed back.
        /// </summary>
        private void actHook_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Hook_Index also swallows the release of a key that holds actions or is blocked.
            int index = Hook_Index(e);
            if (index == -1) return;
            // Clearing the flag lets the next press of this key run its action again.
            F_Key_Held[index] = false;
            if (FunctionKey_Btn[index].Page_str == "SniperKey")
            {
                SystemParametersInfo(113, 0, Sniper_Speed(index, "SniperU"), 0);
            }
        }

        /// <summary>
        /// The pointer speed stored under type ("SniperD" or "SniperU") for key index.
        /// </summary>
        private uint Sniper_Speed(int index, String type)
        {
            // 10 is used when no step of that type exists. When several steps match, the last one
            // wins, and a non-numeric action throws.
            uint speed = 10;
            foreach (ActionList step in FunctionKey_Btn[index].F_Macro)
            {
                if (step.type[0] == type) speed = Convert.ToUInt32(step.action[0]);
            }
            return speed;
        }

        /// <summary>
        /// Plays a macro's steps in order, off the UI thread: KBD and KBU press and release the key
        /// named before the comma, Mouse moves the pointer to x,y, and Delay waits its ms.
        /// </summary>
        private void Play_Macro(List<ActionList> steps)
        {
            // Runs on a background thread started by actHook_KeyDown, one step after another. A
            // step of any other type does nothing.
            foreach (ActionList step in steps)
            {
                String data = step.action[0];
                switch (step.type[0])
                {
                    case "KBD":
                    case "KBU":
                        // The key name is the text before the first comma and must be a Key enum
                        // name.
                        Key key = (Key)Enum.Parse(typeof(Key), data.Remove(data.IndexOf(",")));
                        // 2 is KEYEVENTF_KEYUP.
                        keybd_event((byte)KeyInterop.VirtualKeyFromKey(key), 0, (uint)((step.type[0] == "KBU") ? 2 : 0), UIntPtr.Zero);
                        break;
                    case "Mouse":
                        // "x=100,y=200" loses "x=" to give "100,y=200", which is split on ",y="
                        // into "100" and "200".
                        String[] xy = data.Replace("x=", "").Split(new String[] { ",y=" }, StringSplitOptions.None);
                        SetCursorPos(Convert.ToInt32(xy[0]), Convert.ToInt32(xy[1]));
                        break;
                    case "Delay":
                        int ms;
                        // A delay that is not a whole number is skipped, and the next step follows
                        // at once.
                        if (int.TryParse(data, out ms)) Thread.Sleep(ms);
                        break;
                }
            }
        }
    }
}
