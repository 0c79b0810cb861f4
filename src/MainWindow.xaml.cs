/*
 * Edits the actions bound to twelve function keys, each kept in FunctionKey_Btn as a page name in
 * Page_str and a list F_Macro of one-step ActionList entries, where type[0] names the step and
 * action[0] holds its text. Choosing a key runs FunctionKey_Select, which first saves the page
 * being left into the previous key through SaveCurrentFunction and the Record_ methods, then
 * rebuilds the page for the new key with LoadFunction and enables its controls with
 * SetMarcoEnable. Key, mouse and delay steps are appended to F_Macro as they are recorded and are
 * shown in testList, whose rows hold four slots each and are filled by SetItem, Modify_Item and
 * the Add_ListItem_ methods under the shared counter list_item_count. The SniperKey, ShortCut and
 * SmartK pages are written back as a whole when the key is left, a locked phrase being kept as
 * ciphertext and read back with AES.Decrypt under the key from GetPasswordBytes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Drawing;
using System.Drawing.Imaging;

namespace SmartKey
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        #region -> LoadFunction(int index)
        /// <summary>
        /// Rebuilds the page for key index, counted from 0, from its stored actions. It only adds
        /// to testList, so the list must already be empty, as SaveCurrentFunction leaves it before
        /// FunctionKey_Select calls this. Steps go through the Add_ListItem_ methods and not the
        /// Record_ ones, so F_Macro is read here but not extended.
        /// </summary>
        public void LoadFunction(int index)
        {
            //------------------------------------------------------------------
            //- LoadFunction(int index)
            //------------------------------------------------------------------
            current_index_fn = index;
            String data = "";
            String x_t = "";
            String y_t = "";
            String str_path = "";
            String str_word_tmp = "";
            // Only the SmartK branch uses this key, to decrypt an "E," phrase.
            byte[] password_bytes = GetPasswordBytes();

            // A key with no actions loads nothing and PageSelect is not called, so after a switch
            // the page stays as SaveCurrentFunction reset it.
            if (FunctionKey_Btn[index].F_Macro.Count == 0)
            {
                return;
            }
            
            // Page_str chooses the page; an unknown or empty name loads nothing.
            switch (FunctionKey_Btn[index].Page_str)
            {
                // Each step is replayed into the list by its type; key down and key up both show
                // as a key step, whose text already carries its arrow mark from Record_Key_Event.
                case "MacroKey":
                    PageSelect(1);
                    for (int k = 0; k < FunctionKey_Btn[index].F_Macro.Count; k++)
                    {
                        if (FunctionKey_Btn[index].F_Macro[k].type[0] == "KBD" ||
                            FunctionKey_Btn[index].F_Macro[k].type[0] == "KBU")
                        {
                            Add_ListItem_Keyboard(FunctionKey_Btn[index].F_Macro[k].action[0]);
                        }
                        // Mouse actions have the form Record_Mouse writes, e.g. "x=120,y=45":
                        // removing "x=" leaves "120,y=45", the loop copies "120" up to the comma
                        // with i ending at 3, those 3 characters are removed, ",y=" is taken out
                        // of ",y=45", and "45" is left for y_t.
                        if (FunctionKey_Btn[index].F_Macro[k].type[0] == "Mouse")
                        {
                            x_t = "";
                            y_t = "";
                            // data is a working copy; the stored action text itself stays as it
                            // is.
                            data = FunctionKey_Btn[index].F_Macro[k].action[0];
                            data = data.Replace("x=", "");

                            int i = 0;
                            // The scan stops at the first space or comma, so the text after "x="
                            // must contain one of them for the loop to end inside the string.
                            while (data[i] != ' ' && data[i] != ',')
                            {
                                x_t = x_t + data[i];
                                i++;
                            }
                            // An empty x, as in "x=,y=7", stops the scan at 0 characters and is
                            // shown as 0, while "7" still becomes y.
                            if (x_t == "")
                            {
                                x_t = "0";
                            }
                            if (x_t.Length != 0)
                            {
                                data = data.Remove(0, i);
                            }
                            data = data.Trim();

                            data = data.Replace(",y=", "");

                            // Everything left after ",y=" is taken whole as y.
                            for (i = 0; i < data.Length; i++)
                            {
                                y_t = y_t + data[i];
                            }
                            if (y_t == "" || y_t == ",")
                            {
                                y_t = "0";
                            }

                            // Add_ListItem_Mouse puts the point into the next free slot of the
                            // list.
                            Add_ListItem_Mouse(x_t, y_t);
                        }
                        // A delay step shows its stored milliseconds text in a delay slot.
                        if (FunctionKey_Btn[index].F_Macro[k].type[0] == "Delay")
                        {
                            Add_ListItem_Delay(FunctionKey_Btn[index].F_Macro[k].action[0]);
                        }
                    }
                    break;
                // The two slider values are matched by type, so their order in F_Macro does not
                // matter; Record_Sniper writes SniperU before SniperD.
                case "SniperKey":
                    PageSelect(2);
                    for (int k = 0; k < FunctionKey_Btn[index].F_Macro.Count; k++)
                    {
                        if (FunctionKey_Btn[index].F_Macro[k].type[0] == "SniperD")
                        {
                            sliderDown.Value = Convert.ToDouble(FunctionKey_Btn[index].F_Macro[k].action[0]);
                        }
                        if (FunctionKey_Btn[index].F_Macro[k].type[0] == "SniperU")
                        {
                            sliderUp.Value = Convert.ToDouble(FunctionKey_Btn[index].F_Macro[k].action[0]);
                        }
                    }
                    break;
                // Only the first action is read; Record_ShortCut stores exactly one FullPath
                // action whose text starts with "X," or "F,".
                case "ShortCut":
                    PageSelect(3);
                    if (FunctionKey_Btn[index].F_Macro[0].type[0] == "FullPath")
                    {
                        data = FunctionKey_Btn[index].F_Macro[0].action[0];
                        // For "X," the prefix is removed and the icon the converter builds from
                        // that path is shown.
                        if (data.IndexOf("X,", 0) == 0)
                        {
                            data = data.Remove(0, 2);
                            FileToImageIconConverter Iconcvt = new FileToImageIconConverter(data);
                            ImageSource IconImage = Iconcvt.Icon;
                            Shortcut_img.Source = IconImage;
                        }
                        // For "F," the fixed folder brush is shown; Record_ShortCut compares
                        // against this same brush to write "F," back.
                        if (data.IndexOf("F,", 0) == 0)
                        {
                            Shortcut_img.Source = Shortcut_Folder_img;
                            data = data.Remove(0, 2);
                        }
                        
                        // The last path segment is found by reversing: "C:\Tools\app.exe" reverses
                        // to "exe.ppa\slooT\:C", the first backslash is at 7, Remove(7) keeps
                        // "exe.ppa", and reversing again gives "app.exe".
                        str_path = ReverseString(data);

                        int i = str_path.IndexOf("\\");
                        // When the path ends in a backslash the index is 0, nothing is cut, and
                        // the whole path is shown as the name.
                        if (i != 0)
                        {
                            str_path = str_path.Remove(i);
                        }
                        str_path = ReverseString(str_path);

                        // SelectPath shows the name, while FullPath keeps the whole path that
                        // Record_ShortCut saves again.
                        SelectPath.Text = str_path;
                        FullPath.Content = data;
                    }
                    break;
                // The phrase page reads the single TextWord action that Record_SmartK writes.
                case "SmartK":
                    PageSelect(4);
                    if (FunctionKey_Btn[index].F_Macro[0].type[0] == "TextWord")
                    {
                        data = FunctionKey_Btn[index].F_Macro[0].action[0];
                        // An "E," phrase is ciphertext: it stays in Lock_Password so Record_SmartK
                        // can save it unchanged, the plain phrase goes to word, and the box shows
                        // one '*' per character, e.g. five stars for a five-letter phrase.
                        if (data.IndexOf("E,", 0) == 0)
                        {
                            data = data.Remove(0, 2);
                            
                            Lock.Foreground = Lock_Press;
                            Lock_Password = data;
                            word = AES.Decrypt(data, password_bytes);
                            for (int i = 0; i < word.Length; i++) str_word_tmp += "*";
                            TextWord.Text = str_word_tmp;
                        }
                        // A "D," phrase is plain text, shown as it is with the lock in its
                        // unlocked brush.
                        if (data.IndexOf("D,", 0) != -1)
                        {
                            data = data.Remove(0, 2);
                            
                            Lock.Foreground = Lock_Org;
                            word = data;
                            TextWord.Text = word;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region -> SaveCurrentFunction(int formal, int current)
        /// <summary>
        /// Saves the page into the key being left, then clears the page for the next key; formal
        /// and current are counted from 1, with 0 meaning no key. The Record_ calls run while
        /// Current_Function still names the key being left, so they write into that key and not the
        /// new one.
        /// </summary>
        public void SaveCurrentFunction(int formal, int current)
        {
            //------------------------------------------------------------------
            //- SaveCurrentFunction(int formal, int current)
            //------------------------------------------------------------------
            if (formal == current) return;
            // While Refresh_ON shows its pressed brush nothing is saved or switched, so
            // FunctionKey_Select then finds Current_Function unchanged and stops.
            if (Refresh_ON.Foreground == Refresh_ON_Press) return;

            // Record_Sniper, Record_ShortCut and Record_SmartK each clear F_Macro and write their
            // own page when it has content, so a later one overwrites an earlier one; the resets
            // below empty all three pages on each switch. Record_Sniper skips sliders left at 10,
            // Record_ShortCut an empty path and Record_SmartK an empty phrase.
            Record_Delay_Data();
            Record_Sniper();
            Record_ShortCut();
            Record_SmartK();

            // The key being chosen takes the page now showing when it has no page name of its own
            // yet.
            if (FunctionKey_Btn[current - 1].Page_str == "" || FunctionKey_Btn[current - 1].Page_str == null)
                FunctionKey_Btn[current - 1].Page_str = Current_Page;

            // With no key chosen before, there is nothing to restore or clear, and only
            // Current_Function moves.
            if (formal == 0 && current != 0)
            {
                Current_Function = current;
            }
            else if (formal != 0 && current != 0)
            {
                // The key left gets its unselected image back and its status 0, which
                // SetMarcoEnable reads.
                Recovery_Formal(formal - 1);
                F_Key_Status[formal - 1] = 0;
                if (current != formal)
                {
                    // The list starts empty for the next key, which LoadFunction then fills from
                    // that key's actions.
                    testList.Items.Clear();

                    Rec_Keyboard.Foreground = Rec_Key_Img_Org;
                    // Key recording stops, so keys pressed for the next key are not stored until
                    // Rec_Keyboard is pressed again.
                    Keyboard_Capture = 0;

                    Rec_Time.Foreground = Rec_Time_Img_Org;

                    // list_item_count must return to 0 with the list, or the Add_ListItem_ methods
                    // would place new steps by counting rows that are gone.
                    list_item_count = 0;

                    // SystemParametersInfo is handed 10, the same value the two sliders return to
                    // below.
                    uint cnt = 10;
                    SystemParametersInfo(113, 0, cnt, 0);

                    // Both sliders at 10 is what Record_Sniper takes as nothing to save.
                    sliderDown.Value = 10;
                    sliderUp.Value = 10;
                    SelectPath.Text = "";
                    FullPath.Content = "";
                    Shortcut_img.Source = null;

                    // The phrase box empties and the lock returns to its unlocked brush, so no
                    // masked text is carried over to the next key.
                    TextWord.Text = "";
                    Lock.Foreground = Lock_Org;

                    Current_Function = current;
                }
            }
        }
        #endregion

        #region -> SetMarcoEnable()
        /// <summary>
        /// Disables every editing control, then enables the group of whichever page button is
        /// Visible, but only when some key has F_Key_Status 1; with no key chosen everything stays
        /// disabled. FunctionKey_Select calls it after setting the new key's status to 1 and
        /// loading its page.
        /// </summary>
        public void SetMarcoEnable()
        {
            Rec_Keyboard.IsEnabled = false;
            Rec_Mouse.IsEnabled = false;
            Rec_Time.IsEnabled = false;
            Rec_Clear.IsEnabled = false;
            sliderDown.IsEnabled = false;
            sliderUp.IsEnabled = false;
            KeyDelay.IsEnabled = false;
            KeySpeed.IsEnabled = false;
            KeySpeedDefault.IsEnabled = false;
            KeySpeedSet.IsEnabled = false;

            DefaultSpeedSet.IsEnabled = false;

            SelectPath.Visibility = Visibility.Hidden;
            FullPath.Visibility = Visibility.Hidden;
            Shortcut_img.Visibility = Visibility.Hidden;
            Folder_Icon.IsEnabled = false;
            Exe.IsEnabled = false;

            TextWord.Visibility = Visibility.Hidden;
            Lock.IsEnabled = false;

            // All twelve statuses are checked; each key set to 1 enables the same groups again, so
            // several such keys act like one.
            for (int i = 0; i < 12; i++)
            {
                if (F_Key_Status[i] == 1)
                {
                    // Visibility is compared by its name, so Hidden and Collapsed both count as
                    // not shown.
                    if (MacroKey_btn.Visibility.ToString() == "Visible")
                    {
                        Rec_Keyboard.IsEnabled = true;
                        Rec_Mouse.IsEnabled = true;
                        Rec_Time.IsEnabled = true;
                        Rec_Clear.IsEnabled = true;
                    }
                    if (SniperKey_btn.Visibility.ToString() == "Visible")
                    {
                        sliderDown.IsEnabled = true;
                        sliderUp.IsEnabled = true;
                        KeyDelay.IsEnabled = true;
                        KeySpeed.IsEnabled = true;
                        KeySpeedDefault.IsEnabled = true;
                        KeySpeedSet.IsEnabled = true;

                        DefaultSpeedSet.IsEnabled = true;
                    }
                    if (Func_btn.Visibility.ToString() == "Visible")
                    {
                        SelectPath.Visibility = Visibility.Visible;
                        FullPath.Visibility = Visibility.Visible;
                        Shortcut_img.Visibility = Visibility.Visible;
                        Folder_Icon.IsEnabled = true;
                        Exe.IsEnabled = true;
                    }
                    if (SmartKey_btn.Visibility.ToString() == "Visible")
                    {
                        TextWord.Visibility = Visibility.Visible;
                        Lock.IsEnabled = true;
                    }
                    
                }
            }
        }
        #endregion
        
        #region -> SetItem()
        /// <summary>
        /// Appends one row of four slots to testList. Each slot's type is 0 empty, 1 key, 2 mouse
        /// or 3 delay; x carries the key text, mouse x or delay value, y the mouse y, tip the
        /// tooltip kept when the type sets none, and arr the arrow shown after the slot. Every call
        /// in this file fills slot 0 only and passes 0 for the others, leaving slots 1 to 3 to
        /// Modify_Item.
        /// </summary>
        public void SetItem(int b0, int b1, int b2, int b3,
                            String b0_x, String b1_x, String b2_x, String b3_x,
                            String b0_y, String b1_y, String b2_y, String b3_y,
                            String b0_tip, String b1_tip, String b2_tip, String b3_tip,
                            String arr0, String arr1, String arr2, String arr3
                            )
        {
            KBBtnStyle_Sel styleCS = new KBBtnStyle_Sel();

            styleCS.KB_IMG = KB_IMG_temp;
            styleCS.TI_IMG = TI_IMG_temp;
            styleCS.MS_IMG = MS_IMG_temp;

            // Every view of slot 0 starts hidden, its delay edit box too, so only the branch below
            // shows anything.
            styleCS.KBBtnStyle0_K = "Hidden";
            styleCS.KBBtnStyle0_T = "Hidden";
            styleCS.KBBtnStyle0_TL = "Hidden";
            styleCS.KBBtnStyle0_M = "Hidden";
            styleCS.KBBtnStyle0_Time_Enable = "Hidden";

            styleCS.tip0 = b0_tip;
            // Tags number the steps from 0 across the whole list: with 8 steps already shown, a
            // new row's slots get tags 8, 9, 10 and 11.
            styleCS.tag0 = Convert.ToString(list_item_count);

            // The branch shows one view and replaces the tip with the key's name, "x=X,y=Y" for a
            // point, or the delay followed by " ms".
            switch (b0)
            {
                case 1:
                    styleCS.KBBtnStyle0_K = "Visible";
                    styleCS.KBBtnStyle0_KB = b0_x;
                    styleCS.tip0 = b0_x;
                    break;
                case 2:
                    styleCS.KBBtnStyle0_M = "Visible";
                    styleCS.KBBtnStyle0_X = b0_x;
                    styleCS.KBBtnStyle0_Y = b0_y;
                    styleCS.tip0 = String.Format("x={0},y={1}", b0_x, b0_y);
                    break;
                case 3:
                    styleCS.KBBtnStyle0_T = "Visible";
                    styleCS.KBBtnStyle0_TL = "Visible";
                    styleCS.KBBtnStyle0_Time = b0_x;
                    styleCS.tip0 = b0_x + " ms";
                    // Current_Edit_Btn records the slot holding the newest delay, which
                    // Rec_Time_Click and Record_Delay_Data use to find its box in the last row.
                    Current_Edit_Btn = 0;
                    break;
                case 0:
                default:
                    break;
            }
            styleCS.Arrow0 = arr0;

            // Slots 1 to 3 repeat the pattern of slot 0 with tag offsets 1, 2 and 3.
            styleCS.KBBtnStyle1_K = "Hidden";
            styleCS.KBBtnStyle1_T = "Hidden";
            styleCS.KBBtnStyle1_TL = "Hidden";
            styleCS.KBBtnStyle1_M = "Hidden";
            styleCS.KBBtnStyle1_Time_Enable = "Hidden";

            styleCS.tip1 = b1_tip;
            styleCS.tag1 = Convert.ToString(list_item_count + 1);

            switch (b1)
            {
                case 1:
                    styleCS.KBBtnStyle1_K = "Visible";
                    styleCS.KBBtnStyle1_KB = b1_x;
                    styleCS.tip1 = b1_x;
                    break;
                case 2:
                    styleCS.KBBtnStyle1_M = "Visible";
                    styleCS.KBBtnStyle1_X = b1_x;
                    styleCS.KBBtnStyle1_Y = b1_y;
                    styleCS.tip1 = String.Format("x={0},y={1}", b1_x, b1_y);
                    break;
                case 3:
                    styleCS.KBBtnStyle1_T = "Visible";
                    styleCS.KBBtnStyle1_TL = "Visible";
                    styleCS.KBBtnStyle1_Time = b1_x;
                    styleCS.tip1 = b1_x + " ms";
                    Current_Edit_Btn = 1;
                    break;
                case 0:
                default:
                    break;
            }
            styleCS.Arrow1 = arr1;

            styleCS.KBBtnStyle2_K = "Hidden";
            styleCS.KBBtnStyle2_T = "Hidden";
            styleCS.KBBtnStyle2_TL = "Hidden";
            styleCS.KBBtnStyle2_M = "Hidden";
            styleCS.KBBtnStyle2_Time_Enable = "Hidden";

            styleCS.tip2 = b2_tip;
            styleCS.tag2 = Convert.ToString(list_item_count + 2);

            switch (b2)
            {
                case 1:
                    styleCS.KBBtnStyle2_K = "Visible";
                    styleCS.KBBtnStyle2_KB = b2_x;
                    styleCS.tip2 = b2_x;
                    break;
                case 2:
                    styleCS.KBBtnStyle2_M = "Visible";
                    styleCS.KBBtnStyle2_X = b2_x;
                    styleCS.KBBtnStyle2_Y = b2_y;
                    styleCS.tip2 = String.Format("x={0},y={1}", b2_x, b2_y);
                    break;
                case 3:
                    styleCS.KBBtnStyle2_T = "Visible";
                    styleCS.KBBtnStyle2_TL = "Visible";
                    styleCS.KBBtnStyle2_Time = b2_x;
                    styleCS.tip2 = b2_x + " ms";
                    Current_Edit_Btn = 2;
                    break;
                case 0:
                default:
                    break;
            }
            styleCS.Arrow2 = arr2;

            styleCS.KBBtnStyle3_K = "Hidden";
            styleCS.KBBtnStyle3_T = "Hidden";
            styleCS.KBBtnStyle3_TL = "Hidden";
            styleCS.KBBtnStyle3_M = "Hidden";
            styleCS.KBBtnStyle3_Time_Enable = "Hidden";

            styleCS.tip3 = b3_tip;
            styleCS.tag3 = Convert.ToString(list_item_count + 3);

            switch (b3)
            {
                case 1:
                    styleCS.KBBtnStyle3_K = "Visible";
                    styleCS.KBBtnStyle3_KB = b3_x;
                    styleCS.tip3 = b3_x;
                    break;
                case 2:
                    styleCS.KBBtnStyle3_M = "Visible";
                    styleCS.KBBtnStyle3_X = b3_x;
                    styleCS.KBBtnStyle3_Y = b3_y;
                    styleCS.tip3 = String.Format("x={0},y={1}", b3_x, b3_y);
                    break;
                case 3:
                    styleCS.KBBtnStyle3_T = "Visible";
                    styleCS.KBBtnStyle3_TL = "Visible";
                    styleCS.KBBtnStyle3_Time = b3_x;
                    styleCS.tip3 = b3_x + " ms";
                    Current_Edit_Btn = 3;
                    break;
                case 0:
                default:
                    break;
            }

            // add arrow
            if (testList.Items.Count > 0)
            {
                // The previous last row gets its trailing Arrow3, pointing on to the new row, and
                // Refresh redraws it because that row is already in the list.
                KBBtnStyle_Sel styleCS_old = (KBBtnStyle_Sel)testList.Items[testList.Items.Count - 1];
                styleCS_old.Arrow3 = "Visible";
                testList.Items.Refresh();
            }
            
            // The new row's own Arrow3 comes from arr3; every caller passes "Hidden", and the next
            // new row turns it on.
            styleCS.Arrow3 = arr3;

            testList.Items.Add(styleCS);
        }
        #endregion
        
        #region -> Record_SmartK()
        /// <summary>
        /// Saves the phrase page as the key's only action, replacing any steps of other pages, and
        /// sets its page to SmartK.
        /// </summary>
        public void Record_SmartK()
        {
            //------------------------------------------------------------------
            //- Record_SmartK()
            //------------------------------------------------------------------
            if (Current_Function == 0)
            {
                return;
            }
            // An empty box saves nothing and leaves the key's actions as they were.
            if (TextWord.Text == "") return;
            FunctionKey_Btn[Current_Function - 1].F_Macro.Clear();

            String data;
            int stars = 0;
            int ln;

            ActionList list = new ActionList();

            
            // The '*' count below decides whether the box still shows the mask.
            data = TextWord.Text;
            for (ln = 0; ln < data.Length; ln++)
            {
                if (data[ln] == '*') stars++;
            }
            // Text made only of '*' while the lock is on is the mask that LoadFunction or Lock_Click
            // shows, so the ciphertext in Lock_Password is saved with "E,". Any other text is saved
            // as plain text with "D,". Empty text never reaches here because of the check above.
            if (stars == data.Length && Lock.Foreground != Lock_Org)
            {
                data = ("E," + Lock_Password);
            }
            else
            {
                // word is refreshed from the typed text so it stays the plain phrase.
                word = TextWord.Text;
                data = ("D," + word);
            }

            list.type.Add("TextWord");
            if (FunctionKey_Btn[Current_Function - 1].F_Macro.Count != 0)
            {
                FunctionKey_Btn[Current_Function - 1].F_Macro.Clear();
            }
            list.action.Add(data);
            FunctionKey_Btn[Current_Function - 1].F_Macro.Add(list);
            FunctionKey_Btn[Current_Function - 1].Page_str = "SmartK";
        }
        #endregion

        #region -> Record_ShortCut()
        /// <summary>
        /// Saves the shortcut page as one FullPath action in the shape LoadFunction reads back,
        /// replacing all earlier actions of the key.
        /// </summary>
        public void Record_ShortCut()
        {
            //------------------------------------------------------------------
            //- Record_ShortCut()
            //------------------------------------------------------------------
            if (Current_Function == 0)
            {
                return;
            }
            // Nothing is saved while no path has been chosen.
            if (FullPath.Content.ToString() == "") return;

            FunctionKey_Btn[Current_Function - 1].F_Macro.Clear();

            String data;

            ActionList list = new ActionList();

            //----------------------------
            // full path
            //----------------------------
            list.type.Add("FullPath");
            if (FunctionKey_Btn[Current_Function - 1].F_Macro.Count != 0)
            {
                FunctionKey_Btn[Current_Function - 1].F_Macro.Clear();
            }

            // The folder brush is compared by reference, so only the Shortcut_Folder_img object
            // itself counts as a folder; any other image, or none, saves "X,".
            if (Shortcut_img.Source == Shortcut_Folder_img)
            {
                data = "F," + FullPath.Content.ToString();
            }
            else
            {
                data = "X," + FullPath.Content.ToString();
            }
            
            list.action.Add(data);
            FunctionKey_Btn[Current_Function - 1].F_Macro.Add(list);
            FunctionKey_Btn[Current_Function - 1].Page_str = "ShortCut";
        }
        #endregion
        
        #region -> Record_Sniper()
        /// <summary>
        /// Saves the two slider positions as SniperU and SniperD, replacing the key's actions,
        /// unless both sit at 10.
        /// </summary>
        public void Record_Sniper()
        {
            //------------------------------------------------------------------
            //- Record_Sniper()
            //------------------------------------------------------------------
            if (Current_Function == 0)
            {
                return;
            }

            String data1;
            String data2;

            double val_f1 = sliderUp.Value;
            // The "0" format rounds to a whole number: 12.6 becomes "13" and 9.4 becomes "9".
            data1 = val_f1.ToString("0");

            double val_f2 = sliderDown.Value;
            data2 = val_f2.ToString("0");

            // 10 and 10 are the values SaveCurrentFunction resets to, so an untouched page changes
            // nothing.
            if (data1 == "10" && data2 == "10") return;

            FunctionKey_Btn[Current_Function - 1].F_Macro.Clear();

            // up
            ActionList list = new ActionList();
            list.type.Add("SniperU");
            list.action.Add(data1);
            if (FunctionKey_Btn[Current_Function - 1].F_Macro.Count != 0)
            {
                FunctionKey_Btn[Current_Function - 1].F_Macro.Clear();
            }
            FunctionKey_Btn[Current_Function - 1].F_Macro.Add(list);

            // down
            ActionList list2 = new ActionList();
            list2.type.Add("SniperD");
            list2.action.Add(data2);
            FunctionKey_Btn[Current_Function - 1].F_Macro.Add(list2);

            FunctionKey_Btn[Current_Function - 1].Page_str = "SniperKey";
        }
        #endregion
        
        #region -> Record_Keyboard(int key_status, String str)
        /// <summary>
        /// Appends one key step to the chosen key, KBD for key_status 0 and KBU for 1; any other
        /// status only marks the page. Current_Function must be 1 or more, which Record_Key_Event
        /// checks before calling.
        /// </summary>
        public void Record_Keyboard(int key_status, String str)
        {
            ActionList list = new ActionList();

            // Recording a step makes MacroKey the key's page; unlike the page savers, earlier
            // actions are kept and the step goes after them.
            FunctionKey_Btn[Current_Function - 1].Page_str = "MacroKey";

            if (key_status == 0)
            {
                list.type.Add("KBD");
                list.action.Add(str);
                FunctionKey_Btn[Current_Function - 1].F_Macro.Add(list);
                key_status = -1;
            }
            if (key_status == 1)
            {
                list.type.Add("KBU");
                list.action.Add(str);
                FunctionKey_Btn[Current_Function - 1].F_Macro.Add(list);
                key_status = -1;
            }
        }
        #endregion

        #region -> Record_Mouse()
        /// <summary>
        /// Appends the position held in x_str and y_str as "x=X,y=Y", the text LoadFunction parses
        /// back into two numbers, and makes MacroKey the key's page.
        /// </summary>
        public void Record_Mouse()
        {
            ActionList list = new ActionList();
            String data = String.Format("x={0},y={1}", x_str, y_str);

            FunctionKey_Btn[Current_Function - 1].Page_str = "MacroKey";

            list.type.Add("Mouse");
            list.action.Add(data);
            FunctionKey_Btn[Current_Function - 1].F_Macro.Add(list);
        }
        #endregion

        #region -> Record_Delay_Data()
        /// <summary>
        /// Commits an open delay when a key is left: Rec_Time_flag 1 means a delay box is open, 2
        /// means the last delay was already stored and only its icon is left, and 0 means nothing
        /// is pending.
        /// </summary>
        public void Record_Delay_Data()
        {
            //------------------------------------------------------------------
            //- Record_Delay_Data()
            //------------------------------------------------------------------
            if (Rec_Time_flag == 2)
            {
                Rec_Time.Foreground = Rec_Time_Img_Org;
                Rec_Time_flag = 0;
                return;
            }
            if (Rec_Time_flag == 1)
            {
                // All delay boxes close and the label of the delay slot in the last row shows
                // again before its value is read.
                Disable_Edit_All_Btn();
                Enable_Edit_Label(testList.Items.Count - 1, Current_Edit_Btn);
                // Current_Edit_Btn still names the slot that Add_ListItem_Delay used for this
                // delay.
                Record_Delay(testList.Items.Count - 1, Current_Edit_Btn);

                FunctionKey_Btn[Current_Function - 1].Page_str = "MacroKey";
            }
        }
        #endregion

        #region -> Record_Delay(int item, int btn)
        /// <summary>
        /// Stores the delay shown in slot btn of row item as a Delay action. When the slot holds
        /// nothing or "0", Txt_cur is used instead, or "0" when that is empty too, and is written
        /// into the slot; e.g. an empty slot with Txt_cur "250" stores "250" and shows the tip "250
        /// ms".
        /// </summary>
        public void Record_Delay(int item, int btn)
        {
            //------------------------------------------------------------------
            //- Record_Delay(int item, int btn)
            //------------------------------------------------------------------
            String data = "";

            // A negative row, which an empty list gives, stores nothing.
            if (item < 0)
            {
                return;
            }

            ActionList list = new ActionList();
            list.type.Add("Delay");

            // item must be a row of testList; Record_Delay_Data passes the last one.
            KBBtnStyle_Sel styleCS = (KBBtnStyle_Sel)testList.Items[item];

            // shot data
            switch (btn)
            {
                case 0:
                    data = styleCS.KBBtnStyle0_Time;
                    if (data == "" || data == null || data == "0")
                    {
                        data = Txt_cur;
                        if (data == "" || data == null) data = "0";
                        // Flag 3 marks that Txt_cur was used, which closes the delay below.
                        Rec_Time_flag = 3;
                        styleCS.KBBtnStyle0_Time = data;
                    }
                    styleCS.tip0 = data + " ms";
                    break;
                case 1:
                    data = styleCS.KBBtnStyle1_Time;
                    if (data == "" || data == null || data == "0")
                    {
                        data = Txt_cur;
                        if (data == "" || data == null) data = "0";
                        Rec_Time_flag = 3;
                        styleCS.KBBtnStyle1_Time = data;
                    }
                    styleCS.tip1 = data + " ms";
                    break;
                case 2:
                    data = styleCS.KBBtnStyle2_Time;
                    if (data == "" || data == null || data == "0")
                    {
                        data = Txt_cur;
                        if (data == "" || data == null) data = "0";
                        Rec_Time_flag = 3;
                        styleCS.KBBtnStyle2_Time = data;
                    }
                    styleCS.tip2 = data + " ms";
                    break;
                case 3:
                    data = styleCS.KBBtnStyle3_Time;
                    if (data == "" || data == null || data == "0")
                    {
                        data = Txt_cur;
                        if (data == "" || data == null) data = "0";
                        Rec_Time_flag = 3;
                        styleCS.KBBtnStyle3_Time = data;
                    }
                    styleCS.tip3 = data + " ms";
                    break;
            }

            list.action.Add(data);
            // The Delay action goes after whatever steps the key already has.
            FunctionKey_Btn[Current_Function - 1].F_Macro.Add(list);

            FunctionKey_Btn[Current_Function - 1].Page_str = "MacroKey";

            //changge icon
            if (Rec_Time_flag == 3)
            {
                // A value taken from Txt_cur closes the delay at once; a value already in the slot
                // leaves flag 2, which Record_Delay_Data or Rec_Time_Click turns back to 0 with
                // the icon.
                Rec_Time.Foreground = Rec_Time_Img_Org;
                Rec_Time_flag = 0;
            }
            else
            {
                Rec_Time_flag = 2;
            }
        }
        #endregion

        #region -> Modify_Item(int bx, int k_m_t, String b_x, String b_y)
        /// <summary>
        /// Fills slot bx of the last row with a step: k_m_t is 0 for a key, 1 for a point and 2 for
        /// a delay, each one lower than SetItem's type numbers. Filling slot n shows the arrow
        /// before it, Arrow n-1; slot 0 instead shows the previous row's Arrow3 when there are more
        /// than 4 steps.
        /// </summary>
        public void Modify_Item(int bx, int k_m_t, String b_x, String b_y)
        {
            //------------------------------------------------------------------
            //- Modify_Item(int bx, int k_m_t, String b_x, String b_y)
            //------------------------------------------------------------------
            KBBtnStyle_Sel styleCS_old;
            
            // Every slot change here goes to the last row.
            KBBtnStyle_Sel styleCS = (KBBtnStyle_Sel)testList.Items[testList.Items.Count - 1];
            switch (bx)
            {
                case 3:
                    styleCS.Arrow2 = "Visible";
                    switch (k_m_t)
                    {
                        case 0:
                            styleCS.KBBtnStyle3_K = "Visible";
                            styleCS.KBBtnStyle3_KB = b_x;
                            styleCS.tip3 = b_x;
                            break;
                        case 1:
                            styleCS.KBBtnStyle3_M = "Visible";
                            styleCS.KBBtnStyle3_X = b_x;
                            styleCS.KBBtnStyle3_Y = b_y;
                            styleCS.tip3 = String.Format("x={0},y={1}", b_x, b_y);
                            break;
                        case 2:
                            styleCS.KBBtnStyle3_T = "Visible";
                            styleCS.KBBtnStyle3_TL = "Visible";
                            styleCS.KBBtnStyle3_Time = b_x;
                            styleCS.tip3 = b_x + " ms";
                            Current_Edit_Btn = 3;
                            break;
                        default:
                            break;
                    }
                    break;
                case 2:
                    styleCS.Arrow1 = "Visible";
                    switch (k_m_t)
                    {
                        case 0:
                            styleCS.KBBtnStyle2_K = "Visible";
                            styleCS.KBBtnStyle2_KB = b_x;
                            styleCS.tip2 = b_x;
                            break;
                        case 1:
                            styleCS.KBBtnStyle2_M = "Visible";
                            styleCS.KBBtnStyle2_X = b_x;
                            styleCS.KBBtnStyle2_Y = b_y;
                            styleCS.tip2 = String.Format("x={0},y={1}", b_x, b_y);
                            break;
                        case 2:
                            styleCS.KBBtnStyle2_T = "Visible";
                            styleCS.KBBtnStyle2_TL = "Visible";
                            styleCS.KBBtnStyle2_Time = b_x;
                            styleCS.tip2 = b_x + " ms";
                            Current_Edit_Btn = 2;
                            break;
                        default:
                            break;
                    }
                    break;
                case 1:
                    styleCS.Arrow0 = "Visible";
                    switch (k_m_t)
                    {
                        case 0:
                            styleCS.KBBtnStyle1_K = "Visible";
                            styleCS.KBBtnStyle1_KB = b_x;
                            styleCS.tip1 = b_x;
                            break;
                        case 1:
                            styleCS.KBBtnStyle1_M = "Visible";
                            styleCS.KBBtnStyle1_X = b_x;
                            styleCS.KBBtnStyle1_Y = b_y;
                            styleCS.tip1 = String.Format("x={0},y={1}", b_x, b_y);
                            break;
                        case 2:
                            styleCS.KBBtnStyle1_T = "Visible";
                            styleCS.KBBtnStyle1_TL = "Visible";
                            styleCS.KBBtnStyle1_Time = b_x;
                            styleCS.tip1 = b_x + " ms";
                            Current_Edit_Btn = 1;
                            break;
                        default:
                            break;
                    }
                    break;
                case 0:
                    // More than 4 steps means a row exists before the last one, and its Arrow3
                    // leads into this slot.
                    if (list_item_count > 4)
                    {
                        styleCS_old = (KBBtnStyle_Sel)testList.Items[testList.Items.Count - 2];
                        styleCS_old.Arrow3 = "Visible";
                    }
                    switch (k_m_t)
                    {
                        case 0:
                            styleCS.KBBtnStyle0_K = "Visible";
                            styleCS.KBBtnStyle0_KB = b_x;
                            styleCS.tip0 = b_x;
                            break;
                        case 1:
                            styleCS.KBBtnStyle0_M = "Visible";
                            styleCS.KBBtnStyle0_X = b_x;
                            styleCS.KBBtnStyle0_Y = b_y;
                            styleCS.tip0 = String.Format("x={0},y={1}", b_x, b_y);
                            break;
                        case 2:
                            styleCS.KBBtnStyle0_T = "Visible";
                            styleCS.KBBtnStyle0_TL = "Visible";
                            styleCS.KBBtnStyle0_Time = b_x;
                            styleCS.tip0 = b_x + " ms";
                            Current_Edit_Btn = 0;
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }

            testList.Items.Refresh();
        }
        #endregion
        
        #region -> Delete_ListItem_LastItem()
        /// <summary>
        /// Removes the last shown step from testList and list_item_count only; the key's F_Macro
        /// keeps its actions. At least one step must be shown.
        /// </summary>
        public void Delete_ListItem_LastItem()
        {
            //------------------------------------------------------------------
            //- Delete_ListItem_LastItem()
            //------------------------------------------------------------------
            KBBtnStyle_Sel styleCS;

            list_item_count--;
            // A count that is now a multiple of 4 means the removed step sat alone in slot 0 of
            // the last row, so the whole row goes; with 9 steps, deleting leaves 8 and the third
            // row is dropped.
            if (list_item_count % 4 == 0)
            {
                // With a single row there is no earlier row whose arrow needs hiding.
                if (testList.Items.Count == 1)
                {
                    testList.Items.Clear();
                }
                else
                {
                    testList.Items.Remove(testList.Items[testList.Items.Count - 1]);
                    // The previous row's trailing arrow pointed to the removed slot 0.
                    ((KBBtnStyle_Sel)testList.Items[testList.Items.Count - 1]).Arrow3 = "Hidden";
                }
            }
            else
            {
                styleCS = (KBBtnStyle_Sel)testList.Items[testList.Items.Count - 1];
                // Otherwise (list_item_count + 1) % 4 is the old count's remainder and picks the
                // slot that held the removed item. With 6 items, deleting leaves 5, 6 % 4 is 2,
                // and slot 1's key, mouse and delay views and Arrow0, which points to it, are
                // hidden, as Modify_Item shows the arrow before the slot it fills.
                switch ((list_item_count + 1) % 4)
                {
                    case 0:
                        styleCS.Arrow2 = "Hidden";
                        styleCS.KBBtnStyle3_K = "Hidden";
                        styleCS.KBBtnStyle3_T = "Hidden";
                        styleCS.KBBtnStyle3_TL = "Hidden";
                        styleCS.KBBtnStyle3_M = "Hidden";
                        break;
                    case 3:
                        styleCS.Arrow1 = "Hidden";
                        styleCS.KBBtnStyle2_K = "Hidden";
                        styleCS.KBBtnStyle2_T = "Hidden";
                        styleCS.KBBtnStyle2_TL = "Hidden";
                        styleCS.KBBtnStyle2_M = "Hidden";
                        break;
                    case 2:
                        styleCS.Arrow0 = "Hidden";
                        styleCS.KBBtnStyle1_K = "Hidden";
                        styleCS.KBBtnStyle1_T = "Hidden";
                        styleCS.KBBtnStyle1_TL = "Hidden";
                        styleCS.KBBtnStyle1_M = "Hidden";
                        break;
                    case 1:
                        styleCS.Arrow0 = "Hidden";
                        styleCS.KBBtnStyle0_M = "Hidden";
                        break;
                    default:
                        break;
                }
            }

            testList.Items.Refresh();
        }
        #endregion
        
        #region -> Modify_ListItem_Mouse(int index, string x, string y)
        /// <summary>
        /// Places a point at position index, counted from 0 across all slots, changing
        /// list_item_count only when a new row is made. The distance from the end of the last row
        /// picks the slot: with 2 rows, index 8 starts a new row, 5 fills slot 1 and 4 fills slot 0
        /// of the second row.
        /// </summary>
        public void Modify_ListItem_Mouse(int index, string x, string y)
        {
            //------------------------------------------------------------------
            //- Modify_ListItem_Mouse(int index, string x, string y)
            //------------------------------------------------------------------
            if ((testList.Items.Count * 4 - index) == 0)
            {
                // index equal to rows times 4 is the first slot after the last row.
                SetItem(2, 0, 0, 0, x, "", "", "", y, "", "", "", "tip", "", "", "", "Hidden", "Hidden", "Hidden", "Hidden");
                list_item_count++;
                return;
            }
            switch (testList.Items.Count * 4 - index)
            {
                case 1:
                    Modify_Item(3, 1, x, y);
                    break;
                case 2:
                    Modify_Item(2, 1, x, y);
                    break;
                case 3:
                    Modify_Item(1, 1, x, y);
                    break;
                case 4:
                    Modify_Item(0, 1, x, y);
                    break;
                default:
                    break;
            }
        }
        #endregion
        
        #region -> Add_ListItem_Mouse(string x, string y)
        /// <summary>
        /// Puts a point in the next free slot. The room left in the last row, rows times 4 minus
        /// list_item_count, picks the slot: with 2 rows and 5 steps it is 3, so slot 1 of the
        /// second row is filled; with no room a new row starts with the point in slot 0.
        /// </summary>
        public void Add_ListItem_Mouse(string x, string y)
        {
            //------------------------------------------------------------------
            //- Add_ListItem_Mouse(string x, string y)
            //------------------------------------------------------------------
            if (testList.Items.Count == 0)
            {
                // The first step starts the first row; SetItem replaces the "tip" text with the
                // coordinates.
                SetItem(2, 0, 0, 0, x, "", "", "", y, "", "", "", "tip", "", "", "", "Hidden", "Hidden", "Hidden", "Hidden");
                list_item_count++;
                return;
            }

            // Rows times 4 equal to list_item_count means the last row is full.
            if (testList.Items.Count * 4 > list_item_count)
            {
                switch (testList.Items.Count * 4 - list_item_count)
                {
                    case 1:
                        Modify_Item(3, 1, x, y);
                        list_item_count++;
                        break;
                    case 2:
                        Modify_Item(2, 1, x, y);
                        list_item_count++;
                        break;
                    case 3:
                        Modify_Item(1, 1, x, y);
                        list_item_count++;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                SetItem(2, 0, 0, 0, x, "", "", "", y, "", "", "", "tip", "", "", "", "Hidden", "Hidden", "Hidden", "Hidden");
                list_item_count++;
            }
        }
        #endregion

        #region -> Enable_Edit_Label(int itm, int btn)
        /// <summary>
        /// Closes the delay box of slot btn in row itm and shows its label, the reverse of
        /// Enable_Edit; a negative row, which an empty list gives, does nothing.
        /// </summary>
        public void Enable_Edit_Label(int itm, int btn)
        {
            if (itm < 0)
            {
                return;
            }

            KBBtnStyle_Sel styleCS = (KBBtnStyle_Sel)testList.Items[itm];
            switch (btn)
            {
                case 0:
                    styleCS.KBBtnStyle0_Time_Enable = "Hidden";
                    styleCS.KBBtnStyle0_TL = "Visible";
                    break;
                case 1:
                    styleCS.KBBtnStyle1_Time_Enable = "Hidden";
                    styleCS.KBBtnStyle1_TL = "Visible";
                    break;
                case 2:
                    styleCS.KBBtnStyle2_Time_Enable = "Hidden";
                    styleCS.KBBtnStyle2_TL= "Visible";
                    break;
                case 3:
                    styleCS.KBBtnStyle3_Time_Enable = "Hidden";
                    styleCS.KBBtnStyle3_TL = "Visible";
                    break;
                default:
                    break;
            }

            testList.Items.Refresh();
        }
        #endregion
        
        #region -> Enable_Edit(int itm, int btn)
        /// <summary>
        /// Opens the delay box of slot btn in row itm in place of its label; itm must be an
        /// existing row.
        /// </summary>
        public void Enable_Edit(int itm, int btn)
        {
            //------------------------------------------------------------------
            //- Enable_Edit(int itm, int btn)
            //------------------------------------------------------------------
            KBBtnStyle_Sel styleCS = (KBBtnStyle_Sel)testList.Items[itm];
            switch (btn)
            {
                case 0:
                    styleCS.KBBtnStyle0_Time_Enable = "Visible";
                    styleCS.KBBtnStyle0_TL = "Hidden";
                    break;
                case 1:
                    styleCS.KBBtnStyle1_Time_Enable = "Visible";
                    styleCS.KBBtnStyle1_TL = "Hidden";
                    break;
                case 2:
                    styleCS.KBBtnStyle2_Time_Enable = "Visible";
                    styleCS.KBBtnStyle2_TL = "Hidden";
                    break;
                case 3:
                    styleCS.KBBtnStyle3_Time_Enable = "Visible";
                    styleCS.KBBtnStyle3_TL = "Hidden";
                    break;
                default:
                    break;
            }

            testList.Items.Refresh();
        }
        #endregion
        #region -> Disable_Edit_All_Btn()
        /// <summary>
        /// Hides the delay boxes of every slot in every row; labels are left as they are, and
        /// Enable_Edit_Label shows the one that was being edited.
        /// </summary>
        public void Disable_Edit_All_Btn()
        {
            //------------------------------------------------------------------
            //- Disable_Edit_All_Btn()
            //------------------------------------------------------------------
            KBBtnStyle_Sel styleCS;

            for (int i = 0; i < testList.Items.Count; i++)
            {
                styleCS = (KBBtnStyle_Sel)testList.Items[i];
                styleCS.KBBtnStyle0_Time_Enable = "Hidden";
                styleCS.KBBtnStyle1_Time_Enable = "Hidden";
                styleCS.KBBtnStyle2_Time_Enable = "Hidden";
                styleCS.KBBtnStyle3_Time_Enable = "Hidden";
            }

            testList.Items.Refresh();
        }
        #endregion

        #region -> Add_ListItem_Delay(string ms)
        /// <summary>
        /// Same slot placement as Add_ListItem_Mouse, for a delay; SetItem and Modify_Item both set
        /// Current_Edit_Btn to the slot used, which Rec_Time_Click reads right after calling this
        /// with an empty value.
        /// </summary>
        public void Add_ListItem_Delay(string ms)
        {
            //------------------------------------------------------------------
            //- Add_ListItem_Delay(string ms)
            //------------------------------------------------------------------
            if (testList.Items.Count == 0)
            {
                SetItem(3, 0, 0, 0, ms, "", "", "", "", "", "", "", "tip", "", "", "", "Hidden", "Hidden", "Hidden", "Hidden");
                list_item_count++;
                return;
            }

            if (testList.Items.Count * 4 > list_item_count)
            {
                switch (testList.Items.Count * 4 - list_item_count)
                {
                    case 1:
                        Modify_Item(3, 2, ms, "");
                        list_item_count++;
                        break;
                    case 2:
                        Modify_Item(2, 2, ms, "");
                        list_item_count++;
                        break;
                    case 3:
                        Modify_Item(1, 2, ms, "");
                        list_item_count++;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                SetItem(3, 0, 0, 0, ms, "", "", "", "", "", "", "", "tip", "", "", "", "Hidden", "Hidden", "Hidden", "Hidden");
                list_item_count++;
            }
        }
        #endregion

        #region -> Add_ListItem_Keyboard(string str)
        /// <summary>
        /// Same slot placement as Add_ListItem_Mouse, for a key step; the key text, e.g. "A,▼", is
        /// both shown and used as the tip.
        /// </summary>
        public void Add_ListItem_Keyboard(string str)
        {
            //------------------------------------------------------------------
            //- Add_ListItem_Keyboard(string str)
            //------------------------------------------------------------------
            if (testList.Items.Count == 0)
            {
                SetItem(1, 0, 0, 0, str, "", "", "", "", "", "", "", str, "", "", "", "Hidden", "Hidden", "Hidden", "Hidden");
                list_item_count++;
                
                return;
            }

            if (testList.Items.Count * 4 > list_item_count)
            {
                switch (testList.Items.Count * 4 - list_item_count)
                {
                    case 1:
                        Modify_Item(3, 0, str, "");
                        list_item_count++;
                        break;
                    case 2:
                        Modify_Item(2, 0, str, "");
                        list_item_count++;
                        break;
                    case 3:
                        Modify_Item(1, 0, str, "");
                        list_item_count++;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                SetItem(1, 0, 0, 0, str, "", "", "", "", "", "", "", str, "", "", "", "Hidden", "Hidden", "Hidden", "Hidden");
                list_item_count++;
            }
        }
        #endregion

        #region -> FunctionKey_Select(int current)
        /// <summary>
        /// Chooses key current, counted from 1, for F1_Click to F12_Click. The page is first
        /// stored into the key being left; when that leaves Current_Function as it was (the key
        /// was already chosen, or the monitor is on), nothing else changes. Otherwise the key is
        /// marked selected and the page is filled from its actions.
        /// </summary>
        public void FunctionKey_Select(int current)
        {
            //------------------------------------------------------------------
            //- FunctionKey_Select(int current)
            //------------------------------------------------------------------
            int formal = Current_Function;
            SaveCurrentFunction(Current_Function, current);
            if (Current_Function == formal) return;

            // Brushes for the selected look, in the same order as Function_Keys(), so index
            // current - 1 pairs a button with its image.
            ImageBrush[] selected = { F1R_F, F2R_F, F3R_F, F4R_F, F5R_F, F6R_F, F7R_F, F8R_F, F9R_F, F10R_F, F11R_F, F12R_F };
            // The status is set before SetMarcoEnable, which enables controls only for keys marked
            // 1.
            F_Key_Status[current - 1] = 1;
            // The key left already got its unselected image back in SaveCurrentFunction.
            Function_Keys()[current - 1].Background = selected[current - 1];
            // LoadFunction takes the index counted from 0 and fills the list SaveCurrentFunction
            // has just emptied.
            LoadFunction(current - 1);
            // SetMarcoEnable runs last, after the new key's status is 1 and its page is loaded.
            SetMarcoEnable();
        }
        #endregion

        /// <summary>
        /// Each F key handler passes its own number counted from 1.
        /// </summary>
        private void F1_Click(object sender, RoutedEventArgs e) { FunctionKey_Select(1); }
        private void F2_Click(object sender, RoutedEventArgs e) { FunctionKey_Select(2); }
        private void F3_Click(object sender, RoutedEventArgs e) { FunctionKey_Select(3); }
        private void F4_Click(object sender, RoutedEventArgs e) { FunctionKey_Select(4); }
        private void F5_Click(object sender, RoutedEventArgs e) { FunctionKey_Select(5); }
        private void F6_Click(object sender, RoutedEventArgs e) { FunctionKey_Select(6); }
        private void F7_Click(object sender, RoutedEventArgs e) { FunctionKey_Select(7); }
        private void F8_Click(object sender, RoutedEventArgs e) { FunctionKey_Select(8); }
        private void F9_Click(object sender, RoutedEventArgs e) { FunctionKey_Select(9); }
        private void F10_Click(object sender, RoutedEventArgs e) { FunctionKey_Select(10); }
        private void F11_Click(object sender, RoutedEventArgs e) { FunctionKey_Select(11); }
        private void F12_Click(object sender, RoutedEventArgs e) { FunctionKey_Select(12); }

        #region -> Function_Keys()
        /// <summary>
        /// The twelve key buttons, F1 at index 0.
        /// </summary>
        public Button[] Function_Keys()
        {
            // A new array on each call, in the same order as the brush arrays in
            // FunctionKey_Select and Recovery_Formal.
            return new Button[] { F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12 };
        }
        #endregion

        #region -> Clear_F1_F12()
        /// <summary>
        /// Gives all twelve keys their unselected image; F_Key_Status and Current_Function are left
        /// as they are.
        /// </summary>
        public void Clear_F1_F12()
        {
            //------------------------------------------------------------------
            //- Clear_F1_F12()
            //------------------------------------------------------------------
            for (int i = 0; i < 12; i++)
            {
                Recovery_Formal(i);
            }
        }
        #endregion

        #region -> Recovery_Formal(int index)
        /// <summary>
        /// Key index, counted from 0, shows its unselected image again.
        /// </summary>
        public void Recovery_Formal(int index)
        {
            //------------------------------------------------------------------
            //- Recovery_Formal(int index)
            //------------------------------------------------------------------
            ImageBrush[] formal = { F1R_B, F2R_B, F3R_B, F4R_B, F5R_B, F6R_B, F7R_B, F8R_B, F9R_B, F10R_B, F11R_B, F12R_B };
            // index must be 0 to 11; formal and Function_Keys() share the same order.
            Function_Keys()[index].Background = formal[index];
        }
        #endregion

        #region -> Enable_F1_F12()
        public void Enable_F1_F12()
        {
            // Turns every key button on; Disable_F1_F12 below turns them all off the same way.
            foreach (Button key in Function_Keys()) key.IsEnabled = true;
        }
        #endregion

        #region -> Disable_F1_F12()
        public void Disable_F1_F12()
        {
            foreach (Button key in Function_Keys()) key.IsEnabled = false;
        }
        #endregion

        #region -> Rec_Keyboard_Click(object sender, RoutedEventArgs e)
        /// <summary>
        /// Turns key recording on and off.
        /// </summary>
        private void Rec_Keyboard_Click(object sender, RoutedEventArgs e)
        {
            // Keyboard_Capture gates Record_Key_Event; SaveCurrentFunction sets it back to 0 with
            // the idle brush when a key is left.
            if (Keyboard_Capture == 0)
            {
                Keyboard_Capture = 1;
                Rec_Keyboard.Foreground = Rec_Key_Img_Press;
            }
            else
            {
                Keyboard_Capture = 0;
                Rec_Keyboard.Foreground = Rec_Key_Img_Org;
            }
        }
        #endregion

        #region -> Record_Key_Event(int key_status, KeyEventArgs e)
        /// <summary>
        /// While keys are recorded for a chosen key, the pressed key's name with ",▼" (key_status
        /// 0, down) or ",▲" (1, up) becomes a step. Keys typed into a delay box are not steps.
        /// </summary>
        public void Record_Key_Event(int key_status, KeyEventArgs e)
        {
            //------------------------------------------------------------------
            //- Record_Key_Event(int key_status, KeyEventArgs e)
            //------------------------------------------------------------------
            if (Keyboard_Capture == 0 || Current_Function == 0 || e.OriginalSource is TextBox) return;

            // An Alt combination arrives as Key.System with the real key in SystemKey, so Alt+F
            // gives "F,▼" rather than "System,▼".
            Key key = (e.Key == Key.System) ? e.SystemKey : e.Key;
            String str = key.ToString() + ((key_status == 0) ? ",▼" : ",▲");
            // The action is stored first and then shown; a held key repeats KeyDown, and each
            // repeat becomes another down step.
            Record_Keyboard(key_status, str);
            Add_ListItem_Keyboard(str);
        }
        #endregion

        /// <summary>
        /// Key down is status 0 and key up status 1, which Record_Keyboard turns into KBD and KBU.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e) { Record_Key_Event(0, e); }
        private void Window_KeyUp(object sender, KeyEventArgs e) { Record_Key_Event(1, e); }

        #region -> Rec_Mouse_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        /// <summary>
        /// Pressing the mouse button starts a pointer position: the mouse is held by the button
        /// and shows the theme's cursor until it is released where the position is wanted.
        /// </summary>
        private void Rec_Mouse_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The pressed brush is the flag MouseBtnMV and MouseLUp test for a recording in
            // progress.
            Rec_Mouse.Foreground = Rec_Mouse_Img_Press;
            // Capturing the mouse sends the moves and the release to Rec_Mouse even after the
            // pointer leaves the button.
            Rec_Mouse.CaptureMouse();
            Mouse.OverrideCursor = new Cursor(cur_path);
            // Seeds x_str and y_str with the press position in case the button is released without
            // a move.
            MouseBtnMV(sender, e);
            // Handled stops the button from treating the press as an ordinary click.
            e.Handled = true;
        }
        #endregion

        #region -> MouseBtnMV(object sender, MouseEventArgs e)
        /// <summary>
        /// Keeps x_str and y_str at the pointer's position on the screen while the button is held.
        /// </summary>
        private void MouseBtnMV(object sender, MouseEventArgs e)
        {
            // Moves while no recording is running leave x_str and y_str alone.
            if (Rec_Mouse.Foreground != Rec_Mouse_Img_Press) return;

            // GetPosition is relative to the button and PointToScreen turns it into screen
            // coordinates; the cast truncates, so 120.7 is stored as "120".
            System.Windows.Point point = Rec_Mouse.PointToScreen(e.GetPosition(Rec_Mouse));
            x_str = Convert.ToString((int)point.X);
            y_str = Convert.ToString((int)point.Y);
        }
        #endregion

        #region -> MouseLUp(object sender, MouseButtonEventArgs e)
        /// <summary>
        /// Releasing the button records the position as a step and gives the mouse back.
        /// </summary>
        private void MouseLUp(object sender, MouseButtonEventArgs e)
        {
            // A release with no recording in progress records nothing.
            if (Rec_Mouse.Foreground != Rec_Mouse_Img_Press) return;

            // The step is stored and shown before the capture and the cursor are let go.
            Record_Mouse();
            Add_ListItem_Mouse(x_str, y_str);

            Rec_Mouse.ReleaseMouseCapture();
            // Setting OverrideCursor to null returns the pointer to the cursor of whatever it is
            // over.
            Mouse.OverrideCursor = null;
            Rec_Mouse.Foreground = Rec_Mouse_Img_Org;
            e.Handled = true;
        }
        #endregion

        // The position is followed by the preview handlers above; a move without the button held,
        // and the pointer entering or leaving the button, need nothing more.
        private void MouseBtnNMV(object sender, MouseEventArgs e) { }
        private void Rec_Mouse_MouseEnter(object sender, MouseEventArgs e) { }
        private void Rec_Mouse_MouseLeave(object sender, MouseEventArgs e) { }

        #region -> Rec_Time_Click(object sender, RoutedEventArgs e)
        /// <summary>
        /// With no delay open, adds an empty delay step and opens its box for the value, which
        /// Enter commits (Text0_T_KeyDown to Text3_T_KeyDown). With one open, commits it.
        /// </summary>
        private void Rec_Time_Click(object sender, RoutedEventArgs e)
        {
            // Rec_Time_flag 1 means a delay box is open; any other state starts a new one.
            if (Rec_Time_flag != 1)
            {
                // An empty value leaves the slot blank for typing; Add_ListItem_Delay sets
                // Current_Edit_Btn to the slot it used in the last row.
                Add_ListItem_Delay("");
                Enable_Edit(testList.Items.Count - 1, Current_Edit_Btn);
                Rec_Time.Foreground = Rec_Time_Img_Press;
                Rec_Time_flag = 1;
                text_down_flag = 0;
                return;
            }
            // When the stored value came from the slot itself the flag is left at 2 and is closed
            // here rather than on the next key switch.
            Record_Delay_Data();
            if (Rec_Time_flag == 2)
            {
                Rec_Time.Foreground = Rec_Time_Img_Org;
                Rec_Time_flag = 0;
            }
        }
        #endregion

        #region -> Rec_Clear_Click(object sender, RoutedEventArgs e)
        /// <summary>
        /// Empties the key's actions and the list of steps; a delay left open is dropped with them.
        /// </summary>
        private void Rec_Clear_Click(object sender, RoutedEventArgs e)
        {
            // Current_Function must be 1 or more; SetMarcoEnable enables Rec_Clear only while some
            // key has status 1.
            FunctionKey_Btn[Current_Function - 1].F_Macro.Clear();
            testList.Items.Clear();
            list_item_count = 0;
            Rec_Time_flag = 0;
            Rec_Time.Foreground = Rec_Time_Img_Org;
        }
        #endregion

        /// <summary>
        /// Only the look changes on press and release; Rec_Clear_Click does the clearing.
        /// </summary>
        private void Rec_Clear_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Rec_Clear.Foreground = Rec_Clear_Img_Press;
        }

        private void Rec_Clear_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Rec_Clear.Foreground = Rec_Clear_Img_Org;
        }

        #region -> GetPasswordBytes()
        /// <summary>
        /// The fixed key of the phrase encryption: the SHA-256 hash of the program's key text,
        /// 32 bytes for AES-256.
        /// </summary>
        public byte[] GetPasswordBytes()
        {
            // The same text always gives the same 32 bytes, so a phrase saved in one session
            // decrypts in the next.
            using (SHA256 sha = SHA256.Create())
            {
                return sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes("SmartKey phrase key"));
            }
        }
        #endregion

        #region -> ReverseString(string str)
        /// <summary>
        /// Reverses the UTF-16 characters, e.g. "abc" to "cba"; LoadFunction uses it twice to cut a
        /// path down to its last segment.
        /// </summary>
        public string ReverseString(string str)
        {
            char[] chars = str.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }
        #endregion
    }
}
