/*
 * Loads and saves macro settings as INI files, keeps the list of recent files in G.ini, deletes
 * recorded steps from the current key's step list, and routes text-box key and focus events to
 * Record_Delay_Data. A load runs in a fixed order: Load_Click fills LoadPanelV and load_path_list
 * from G.ini, a selection sets Exe_Macro_file, and LoadOK_Click calls LoadOK_Set, which clears the
 * window and reads sections F0–F11 and DisablePage. Save_Click writes the same sections and keys
 * that LoadOK_Set reads, then adds the file to G.ini. The methods share FunctionKey_Btn,
 * DisableKey, Exe_Macro_file, load_path_list, Current_Function and text_down_flag.
 */
#pragma warning disable 1591

namespace SmartKey {
    using Microsoft.VisualBasic;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Resources;
    using System.IO;
    using System.Windows.Shapes;
    using System.Windows.Threading;
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    public partial class MainWindow : System.Windows.Window {
        /// <summary>
        /// Clears every key, icon and page control, then refills FunctionKey_Btn and DisableKey
        /// from the INI file named by Exe_Macro_file. The reset has to come first, because the read
        /// loop below only adds to each key's fresh list.
        /// </summary>
        public void LoadOK_Set()
        {
            string Section, tmp_str;
            int count;
            string tmp_str1 = "";
            // Record_Delay_Data runs here, while the old keys and list are still in place, before
            // the reset below replaces them.
            if (Rec_Time.Foreground != Rec_Time_Img_Org) //set time status
            {
                Record_Delay_Data();
                Rec_Time.Foreground = Rec_Time_Img_Org;
            }
            //all icons reset
            string fullpath = Exe_Macro_file;
            Rec_Keyboard.Foreground = Rec_Key_Img_Org;
            Rec_Mouse.Foreground = Rec_Mouse_Img_Org;
            Rec_Time.Foreground = Rec_Time_Img_Org;
            Rec_Clear.Foreground = Rec_Clear_Img_Org;
            Folder_Icon.Foreground = Folder_Org;
            Exe.Foreground = Exe_Org;
            Lock.Foreground = Lock_Org;
            Refresh_ON.Foreground = Refresh_ON_Org;
            
            // Every key gets a new empty step list, an empty page string and a status of 0, so no
            // step from the earlier file survives in a key whose section has fewer steps.
            Clear_F1_F12();
            /***************Parameters Reset****************/
            for (int i = 0; i < 12; i++)
            {
                FunctionKey functionKey = new FunctionKey();
                List<ActionList> aActionLists = new List<ActionList>();
                functionKey.F_Macro = aActionLists;
                functionKey.Page_str = "";
                FunctionKey_Btn[i] = functionKey;
                F_Key_Status[i] = 0;  // Clear Button Status
            }
            // GetTagData indexes FunctionKey_Btn[Current_Function - 1], so Current_Function has to
            // be set to a value from 1 to 12 again before a step row is clicked.
            Current_Function = 0;
            list_item_count = 0;
            // The page starts empty, as it does when SaveCurrentFunction changes keys.
            testList.Items.Clear();
            Keyboard_Capture = 0;
            DefaultSpeedSet_Click(null, null);
            SelectPath.Text = "";
            FullPath.Content = "";
            Shortcut_img.Source = null;
            TextWord.Text = "";
            MarcoKey.IsEnabled = false;
            PageSelect(1);
            SetMarcoEnable();
            Gridfun2.Visibility = Visibility.Hidden;
            Gridfun1.Visibility = Visibility.Hidden;
            /**********************************************/
            for (int i = 0; i < 12; i++)
            {
                // Sections run from "F0" to "F11". Each holds Page and Count, then
                // "0_Type"/"0_Action" up to "{Count-1}_Type"/"{Count-1}_Action", the same layout
                // Save_Click writes.
                Section = string.Format("F{0}", i);
                FunctionKey_Btn[i].Page_str = PopValue(Section, "Page", fullpath);
                FunctionKey_Btn[i].F_Macro.Clear();

                count = 0;
                // PopValue returns "" for a missing key, and Convert.ToInt32 throws on "". A
                // section without a numeric Count therefore ends the process with exit code 1, and
                // any keys filled before it are lost with the process.
                try
                {
                    count = Convert.ToInt32(PopValue(Section, "Count", fullpath));
                }
                catch
                {
                    Environment.Exit(1);
                }
                for (int j = 0; j < count; j++)
                {
                    ActionList Item = new ActionList();
                    tmp_str = string.Format("{0}_Type", j);
                    // The type is stored as read. The comparisons below read the same key again
                    // rather than reusing this value.
                    Item.type.Add(PopValue(Section, tmp_str, fullpath));
                    // Key steps get a direction suffix in memory: a KBD step stored as "A" becomes
                    // "A,▼" and a KBU step becomes "A,▲". GetTagData and Save_Click recover the
                    // key name by cutting at the first comma.
                    if (PopValue(Section, tmp_str, fullpath) == "KBD")
                    {
                        tmp_str = string.Format("{0}_Action", j);
                        tmp_str1 = PopValue(Section, tmp_str, fullpath);
                        tmp_str1 += ",▼";
                    }
                    else if (PopValue(Section, tmp_str, fullpath) == "KBU")
                    {
                        tmp_str = string.Format("{0}_Action", j);
                        tmp_str1 = PopValue(Section, tmp_str, fullpath);
                        tmp_str1 += ",▲";
                    }
                    else
                    {
                        tmp_str = string.Format("{0}_Action", j);
                        tmp_str1 = PopValue(Section, tmp_str, fullpath);
                    }
                    Item.action.Add(tmp_str1);
                    FunctionKey_Btn[i].F_Macro.Add(Item);
                }
            }

            // DisableCount entries are read as "{i}_Name", "{i}_Key" and "{i}_Visible" into
            // DisableKey entries that already exist. No entries are added, and entries past the
            // count keep their earlier values.
            Section = "DisablePage";
            count = 0;
            try
            {
                count = Convert.ToInt32(PopValue(Section, "DisableCount", fullpath));
            }
            catch
            {
                Environment.Exit(1);
            }
            for (int i = 0; i < count; i++)
            {
                tmp_str = string.Format("{0}_Name", i);
                DisableKey[i].Name = PopValue("DisablePage", tmp_str, fullpath);

                tmp_str = string.Format("{0}_Key", i);
                DisableKey[i].Key = PopValue("DisablePage", tmp_str, fullpath);

                tmp_str = string.Format("{0}_Visible", i);
                DisableKey[i].Visible = PopValue("DisablePage", tmp_str, fullpath);
            }
        }
        
        /// <summary>
        /// Turns the selected row of the load list into the full path in Exe_Macro_file. Nothing is
        /// loaded until LoadOK_Click runs, and an empty list leaves Exe_Macro_file unchanged.
        /// </summary>
        private void LoadPanelV_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string stored_path, file_name;
            int slash;
            List_Item_Element EventElement;
            if (LoadPanelV.Items.Count > 0)
            {
                EventElement = (List_Item_Element)LoadPanelV.SelectedItems[0];
                for (int i = 0; i < load_path_list.Count(); i++)
                {
                    stored_path = load_path_list[i];
                    // The file name is found by reversing the path and cutting at the first
                    // backslash. For example, "C:\m\a.ini" becomes "ini.a\m\:C", the backslash
                    // sits at index 5, Remove(5) leaves "ini.a", and reversing gives "a.ini",
                    // which matches the row text that Load_Click made the same way.
                    file_name = ReverseString(stored_path);
                    slash = file_name.IndexOf("\\");
                    if (slash != 0)
                    {
                        file_name = file_name.Remove(slash);
                        file_name = ReverseString(file_name);
                    }
                    // Rows are listed in load_path_list's order, so the selected row's index
                    // tells two recent files with the same name in different folders apart.
                    if (EventElement.Item_Desp == file_name && i == LoadPanelV.SelectedIndex)
                    {
                        Exe_Macro_file = load_path_list[i];
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Shows the load panels and rebuilds the recent-file list from the Path section of G.ini.
        /// Exe_Macro_file keeps its earlier value, so LoadOK_Click with no new selection loads the
        /// file chosen before.
        /// </summary>
        private void Load_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Gridfun2_enable == 1)
            {
                Gridfun2.Visibility = Visibility.Visible;
            }
            if (Gridfun1_enable == 1)
            {
                Gridfun1.Visibility = Visibility.Visible;
            }
            Load_ask_btn.Visibility = Visibility.Visible;
            // Both lists are cleared together and refilled in the same order, so row i of
            // LoadPanelV stands for load_path_list[i]. LoadPanelV_SelectionChanged depends on
            // that.
            load_path_list.Clear();
            LoadPanelV.Items.Clear();
            int i;
            int n_path_num = 0;
            string str_path_num = n_path_num.ToString();
            string value, tmp_str2, fullpath;
            // The path is a plain concatenation, so CurrentPath has to end with a directory
            // separator. A missing G.ini leaves both lists empty.
            fullpath = CurrentPath + "G.ini";
            if (File.Exists(fullpath))
            {
                value = PopValue("Path", "Count", fullpath);
                if (value != null)
                {
                    // A Count of "" or "0" adds nothing. Otherwise keys "0" through Count-1 are
                    // read in order, the same numbering Save_Click uses when it appends a path.
                    if (value != "" && value != "0")
                    {
                        n_path_num = Convert.ToInt32(value);
                        for (i = 0; i < n_path_num; i++)
                        {
                            str_path_num = i.ToString();
                            value = PopValue("Path", str_path_num, fullpath);
                            load_path_list.Add(value);
                        }
                    }
                }
                // Each row shows only the file name, taken the same way as in the selection
                // handler: "C:\m\a.ini" is shown as "a.ini".
                for (i = 0; i < load_path_list.Count(); i++)
                {
                    value = load_path_list[i];
                    tmp_str2 = ReverseString(value);
                    int j = tmp_str2.IndexOf("\\");
                    if (j != 0)
                    {
                        tmp_str2 = tmp_str2.Remove(j);
                        tmp_str2 = ReverseString(tmp_str2);
                    }
                    SetLoadListBox("1", tmp_str2);
                }
            }
        }

        /// <summary>
        /// Asks whether to delete the step at index in the current key. On OK it also removes that
        /// key's matching down or up step and rebuilds the step list from F_Macro. index comes from
        /// the clicked row's Tag.
        /// </summary>
        public void GetTagData(int index)
        {
            bool boolresult;
            int i;
            string step_type, key_name,tmp_str1,tmp_str2, step_action;
            string question = "";
            
            // Only works when all four record icons show their original brushes; while any of them
            // is highlighted, clicking a row does nothing.
            if (Rec_Keyboard.Foreground == Rec_Key_Img_Org && Rec_Mouse.Foreground == Rec_Mouse_Img_Org && Rec_Time.Foreground == Rec_Time_Img_Org && Rec_Clear.Foreground == Rec_Clear_Img_Org)
            {
                // Current_Function counts keys from 1, so key n is FunctionKey_Btn[n - 1].
                step_type = FunctionKey_Btn[Current_Function - 1].F_Macro[index].type[0];
                step_action= FunctionKey_Btn[Current_Function - 1].F_Macro[index].action[0];
                key_name= FunctionKey_Btn[Current_Function - 1].F_Macro[index].action[0];
                
                // The prompt shows the stored action, suffix included; for example "Remove item
                // (A,▼) ?".
                question = "Remove item (" + step_action + ") ?";
                boolresult = CusMsgBox(question, IconType.WARNING, BtnType.BTN_OK_CANCEL, "OK", "Cancel", "-1");
                if (boolresult == true)
                {
                    // The step is removed before the pair search, so every later step moves down
                    // one place and the KBD search below starts at the step that followed the
                    // deleted one.
                    FunctionKey_Btn[Current_Function - 1].F_Macro.Remove(FunctionKey_Btn[Current_Function - 1].F_Macro[index]);//delete item
                    //Handle down and up
                    if (step_type == "KBU")
                    {
                        // For a deleted up step, the search walks back from index - 1 and removes
                        // only the nearest earlier KBD of the same key. With [A▼, B▼, A▲, B▲],
                        // deleting index 2 skips B▼ at 1, removes A▼ at 0 and leaves [B▼, B▲].
                        i = index - 1;
                        tmp_str1 = "";
                        tmp_str2 = "";
                        int x = key_name.IndexOf(",");
                        // Cutting at the first comma turns "A,▲" into "A", the key name compared
                        // against the other steps.
                        key_name = key_name.Remove(x);
                        for (; i >= 0; i--)
                        {
                            tmp_str1 = FunctionKey_Btn[Current_Function - 1].F_Macro[i].type[0];
                            if (tmp_str1 != "KBD") continue;
                            tmp_str2 = FunctionKey_Btn[Current_Function - 1].F_Macro[i].action[0];
                            x = tmp_str2.IndexOf(",");
                            tmp_str2 = tmp_str2.Remove(x);
                            if (tmp_str1 == "KBD" && key_name == tmp_str2)
                            {
                                FunctionKey_Btn[Current_Function - 1].F_Macro.Remove(FunctionKey_Btn[Current_Function - 1].F_Macro[i]);
                                break;
                            }
                        }
                    }
                    else if (step_type == "KBD")
                    {
                        // For a deleted down step, the search walks forward from index and removes
                        // only the nearest later KBU of the same key. With [A▼, A▲, B▼], deleting
                        // index 0 leaves [A▲, B▼], the search finds A▲ at 0 and leaves [B▼].
                        i = index;
                        tmp_str1 = "";
                        tmp_str2 = "";
                        int x = key_name.IndexOf(",");
                        key_name = key_name.Remove(x);
                        for (; i < FunctionKey_Btn[Current_Function - 1].F_Macro.Count; i++)
                        {
                            tmp_str1 = FunctionKey_Btn[Current_Function - 1].F_Macro[i].type[0];
                            if (tmp_str1 != "KBU") continue;
                            tmp_str2 = FunctionKey_Btn[Current_Function - 1].F_Macro[i].action[0];
                            x = tmp_str2.IndexOf(",");
                            tmp_str2 = tmp_str2.Remove(x);
                            if (tmp_str1 == "KBU" && key_name == tmp_str2)
                            {
                                FunctionKey_Btn[Current_Function - 1].F_Macro.Remove(FunctionKey_Btn[Current_Function - 1].F_Macro[i]);
                                break;
                            }
                        }
                    }
                    // The whole list is rebuilt from F_Macro instead of removing single rows,
                    // because up to two steps were removed and the rows' indices have shifted.
                    // list_item_count is reset together with the list.
                    testList.Items.Clear(); //clear LIST all items
                    list_item_count = 0;
                    for (int k = 0; k < FunctionKey_Btn[Current_Function - 1].F_Macro.Count; k++)
                    {
                        // Steps of any type other than these four stay in F_Macro but get no row.
                        switch (FunctionKey_Btn[Current_Function - 1].F_Macro[k].type[0])
                        {
                            case "KBU":
                            case "KBD":
                                Add_ListItem_Keyboard(FunctionKey_Btn[Current_Function - 1].F_Macro[k].action[0]);
                                break;
                            // Splits a mouse action into x and y. "x=120,y=45" loses "x=" to
                            // become "120,y=45"; the loop copies up to the comma to get x = "120"
                            // (ad = 3); Remove leaves ",y=45", and removing ",y=" gives y = "45".
                            // A space before the comma also ends x, and Trim drops it.
                            case "Mouse":
                                tmp_str1 = "";
                                tmp_str2 = "";
                                step_action = FunctionKey_Btn[Current_Function - 1].F_Macro[k].action[0];
                                step_action = step_action.Replace("x=", "");
                                int ad = 0;
                                while (step_action[ad] != ' ' && step_action[ad] != ',')
                                {
                                    tmp_str1 += step_action[ad];
                                    ad++;
                                }
                                // An empty x, as in "x=,y=5", becomes "0".
                                if (tmp_str1 == "")
                                {
                                    tmp_str1 = "0";
                                }
                                if (tmp_str1.Length >= 1)
                                {
                                    step_action = step_action.Remove(0, ad);
                                }
                                step_action = step_action.Trim();
                                step_action = step_action.Replace(",y=", "");
                                for (ad = 0; ad < step_action.Length; ad++)
                                {
                                    tmp_str2 += step_action[ad];
                                }
                                // A y left empty or as a bare comma also becomes "0".
                                if (tmp_str2 == "" || tmp_str2 == ",")
                                {
                                    tmp_str2 = "0";
                                }
                                Add_ListItem_Mouse(tmp_str1, tmp_str2);
                                break;
                            case "Delay":
                                Add_ListItem_Delay(FunctionKey_Btn[Current_Function - 1].F_Macro[k].action[0]);
                                break;
                        }
                    }
                    // Refresh redraws the rows from the rebuilt items.
                    testList.Items.Refresh(); // Update list view element
                }

            }
        }

         /// <summary>
         /// Every part of a step row carries its step's index in Tag. Each handler from here
         /// through Label3_Y parses that Tag and calls GetTagData, so clicking any part of a row
         /// offers to delete that step. A Tag that is not a whole number makes Convert.ToInt32
         /// throw.
         /// </summary>
         private void R0_K_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Rectangle rect1 = sender as Rectangle;
            int aa = Convert.ToInt32(rect1.Tag.ToString());
            GetTagData(aa);
        }

        private void Imageg0_K_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Image img1 = sender as Image;
            int aa = Convert.ToInt32(img1.Tag.ToString());
            GetTagData(aa);
        }

        private void Label0_K_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Label label1 = sender as Label;
            int aa = Convert.ToInt32(label1.Tag.ToString());
            GetTagData(aa);
        }

        private void R0_T_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Rectangle rect1 = sender as Rectangle;
            int aa = Convert.ToInt32(rect1.Tag.ToString());
            GetTagData(aa);
        }

        private void Image0_T_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Image gg1 = sender as Image;
            int aa = Convert.ToInt32(gg1.Tag.ToString());
            GetTagData(aa);
        }

        private void Text0_T_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TextBox Text = sender as TextBox;
            int aa = Convert.ToInt32(Text.Tag.ToString());
            GetTagData(aa);
        }

        private void Label0_T_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Label label1 = sender as Label;
            int aa = Convert.ToInt32(label1.Tag.ToString());
            GetTagData(aa);
        }

        private void R0_M_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Rectangle rect1 = sender as Rectangle;
            int aa = Convert.ToInt32(rect1.Tag.ToString());
            GetTagData(aa);
        }

        private void Image0_M_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Image gg1 = sender as Image;
            int aa = Convert.ToInt32(gg1.Tag.ToString());
            GetTagData(aa);
        }

        private void Label0_X_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Label label1 = sender as Label;
            int aa = Convert.ToInt32(label1.Tag.ToString());
            GetTagData(aa);
        }

        private void Label0_Y_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Label label1 = sender as Label;
            int aa = Convert.ToInt32(label1.Tag.ToString());
            GetTagData(aa);
        }

        /// <summary>
        /// Row 1 handlers, working the same way as those for row 0.
        /// </summary>
        private void R1_K_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Rectangle rect1 = sender as Rectangle;
            int aa = Convert.ToInt32(rect1.Tag.ToString());
            GetTagData(aa);
        }

        private void Imageg1_K_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Image img1 = sender as Image;
            int aa = Convert.ToInt32(img1.Tag.ToString());
            GetTagData(aa);
        }

        private void Label1_K_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Label label1 = sender as Label;
            int aa = Convert.ToInt32(label1.Tag.ToString());
            GetTagData(aa);
        }

        private void R1_T_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Rectangle rect1 = sender as Rectangle;
            int aa = Convert.ToInt32(rect1.Tag.ToString());
            GetTagData(aa);
        }

        private void Image1_T_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Image img1 = sender as Image;
            int aa = Convert.ToInt32(img1.Tag.ToString());
            GetTagData(aa);
        }

        private void Text1_T_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TextBox Text = sender as TextBox;
            int aa = Convert.ToInt32(Text.Tag.ToString());
            GetTagData(aa);
        }

        private void Label1_T_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Label label1 = sender as Label;
            int aa = Convert.ToInt32(label1.Tag.ToString());
            GetTagData(aa);
        }

        private void R1_M_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Rectangle rect1 = sender as Rectangle;
            int aa = Convert.ToInt32(rect1.Tag.ToString());
            GetTagData(aa);
        }

        private void Image1_M_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Image img1 = sender as Image;
            int aa = Convert.ToInt32(img1.Tag.ToString());
            GetTagData(aa);
        }

        private void Label1_X_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Label label1 = sender as Label;
            int aa = Convert.ToInt32(label1.Tag.ToString());
            GetTagData(aa);
        }

        private void Label1_Y_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Label label1 = sender as Label;
            int aa = Convert.ToInt32(label1.Tag.ToString());
            GetTagData(aa);
        }

        /// <summary>
        /// Row 2 handlers, working the same way as those for row 0.
        /// </summary>
        private void R2_K_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Rectangle rect1 = sender as Rectangle;
            int aa = Convert.ToInt32(rect1.Tag.ToString());
            GetTagData(aa);
        }

        private void Image2_K_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Image img1 = sender as Image;
            int aa = Convert.ToInt32(img1.Tag.ToString());
            GetTagData(aa);
        }

        private void Label2_K_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Label label1 = sender as Label;
            int aa = Convert.ToInt32(label1.Tag.ToString());
            GetTagData(aa);
        }

        private void R2_T_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Rectangle rect1 = sender as Rectangle;
            int aa = Convert.ToInt32(rect1.Tag.ToString());
            GetTagData(aa);
        }

        private void Image2_T_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Image img1 = sender as Image;
            int aa = Convert.ToInt32(img1.Tag.ToString());
            GetTagData(aa);
        }

        private void Text2_T_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TextBox Text = sender as TextBox;
            int aa = Convert.ToInt32(Text.Tag.ToString());
            GetTagData(aa);
        }

        private void Label2_T_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Label label1 = sender as Label;
            int aa = Convert.ToInt32(label1.Tag.ToString());
            GetTagData(aa);
        }

        private void R2_M_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Rectangle rect1 = sender as Rectangle;
            int aa = Convert.ToInt32(rect1.Tag.ToString());
            GetTagData(aa);
        }

        private void Image2_M_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Image img1 = sender as Image;
            int aa = Convert.ToInt32(img1.Tag.ToString());
            GetTagData(aa);
        }

        private void Label2_X_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Label label1 = sender as Label;
            int aa = Convert.ToInt32(label1.Tag.ToString());
            GetTagData(aa);
        }

        private void Label2_Y_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Label label1 = sender as Label;
            int aa = Convert.ToInt32(label1.Tag.ToString());
            GetTagData(aa);
        }

        /// <summary>
        /// Row 3 handlers, working the same way as those for row 0.
        /// </summary>
        private void R3_K_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Rectangle rect1 = sender as Rectangle;
            int aa = Convert.ToInt32(rect1.Tag.ToString());
            GetTagData(aa);
        }

        private void Image3_K_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Image img1 = sender as Image;
            int aa = Convert.ToInt32(img1.Tag.ToString());
            GetTagData(aa);
        }

        private void Label3_K_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Label label1 = sender as Label;
            int aa = Convert.ToInt32(label1.Tag.ToString());
            GetTagData(aa);
        }

        private void R3_T_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Rectangle rect1 = sender as Rectangle;
            int aa = Convert.ToInt32(rect1.Tag.ToString());
            GetTagData(aa);
        }

        private void Image3_T_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Image img1 = sender as Image;
            int aa = Convert.ToInt32(img1.Tag.ToString());
            GetTagData(aa);
        }

        private void Text3_T_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TextBox Text = sender as TextBox;
            int aa = Convert.ToInt32(Text.Tag.ToString());
            GetTagData(aa);
        }

        private void Label3_T_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Label label1 = sender as Label;
            int aa = Convert.ToInt32(label1.Tag.ToString());
            GetTagData(aa);
        }

        private void R3_M_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Rectangle rect1 = sender as Rectangle;
            int aa = Convert.ToInt32(rect1.Tag.ToString());
            GetTagData(aa);
        }

        private void Image3_M_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Image img1 = sender as Image;
            int aa = Convert.ToInt32(img1.Tag.ToString());
            GetTagData(aa);
        }

        private void Label3_X_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Label label1 = sender as Label;
            int aa = Convert.ToInt32(label1.Tag.ToString());
            GetTagData(aa);
        }

        private void Label3_Y_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Label label1 = sender as Label;
            int aa = Convert.ToInt32(label1.Tag.ToString());
            GetTagData(aa);
        }

        /// <summary>
        /// m_IsPressed is true only after a left-button press. A press with any other button clears
        /// it, and so does any release.
        /// </summary>
        private void Samplebutton_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                m_IsPressed = true;
            }
            else
            {
                m_IsPressed = false;
            }
        }

        private void Samplebutton_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            m_IsPressed = false;
        }

        /// <summary>
        /// While the left button is held, reads the pointer position relative to G4 into a local
        /// point.
        /// </summary>
        private void Samplebutton_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (m_IsPressed)
            {
                Point mpoint;
                mpoint = new Point();
                Point startPoint = System.Windows.Input.Mouse.GetPosition(G4);
                mpoint.X = startPoint.X;
                mpoint.Y = System.Windows.Input.Mouse.GetPosition(G4).Y;
            }
        }

        /// <summary>
        /// Enter pushes the text into its binding source at once. A TextBox Text binding otherwise
        /// updates its source only when focus leaves the box.
        /// </summary>
        private void TextBox_KeyEnterUpdate(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                TextBox target = (TextBox)sender;
                DependencyProperty prop = TextBox.TextProperty;
                BindingExpression binding = BindingOperations.GetBindingExpression(target, prop);
                if (binding != null)
                {
                    binding.UpdateSource();
                }
            }
        }

        /// <summary>
        /// Enter commits the text, then calls Record_Delay_Data with text_down_flag at 1 and leaves
        /// the flag at 2. Any other key sets the flag to 1. Either way the flag is not 0, so the
        /// following LostFocus does not record the value a second time.
        /// </summary>
        private void Text0_T_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                TextBox target = (TextBox)sender;
                DependencyProperty prop = TextBox.TextProperty;
                BindingExpression binding = BindingOperations.GetBindingExpression(target, prop);
                if (binding != null)
                {
                    binding.UpdateSource();
                }
                text_down_flag = 1;
                Record_Delay_Data();
                text_down_flag = 2;
                // When Rec_Time_flag is 2, the time icon goes back to its original brush and the
                // flag to 0 once the value is recorded.
                if (Rec_Time_flag == 2)
                {
                    Rec_Time.Foreground = Rec_Time_Img_Org;
                    Rec_Time_flag = 0;
                }
            }
            else
            {
                text_down_flag = 1;
            }
        }

        /// <summary>
        /// Same as Text0_T_KeyDown, for the second text box.
        /// </summary>
        private void Text1_T_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                TextBox target = (TextBox)sender;
                DependencyProperty prop = TextBox.TextProperty;
                BindingExpression binding = BindingOperations.GetBindingExpression(target, prop);
                if (binding != null)
                {
                    binding.UpdateSource();
                }
                text_down_flag = 1;
                Record_Delay_Data();
                text_down_flag = 2;
                if (Rec_Time_flag == 2)
                {
                    Rec_Time.Foreground = Rec_Time_Img_Org;
                    Rec_Time_flag = 0;
                }
            }
            else
            {
                text_down_flag = 1;
            }
        }

        /// <summary>
        /// Same as Text0_T_KeyDown, for the third text box.
        /// </summary>
        private void Text2_T_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                TextBox target = (TextBox)sender;
                DependencyProperty prop = TextBox.TextProperty;
                BindingExpression binding = BindingOperations.GetBindingExpression(target, prop);
                if (binding != null)
                {
                    binding.UpdateSource();
                }
                text_down_flag = 1;
                Record_Delay_Data();
                text_down_flag = 2;
                if (Rec_Time_flag == 2)
                {
                    Rec_Time.Foreground = Rec_Time_Img_Org;
                    Rec_Time_flag = 0;
                }
            }
            else
            {
                text_down_flag = 1;
            }
        }

        /// <summary>
        /// Same as Text0_T_KeyDown, for the fourth text box.
        /// </summary>
        private void Text3_T_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                TextBox target = (TextBox)sender;
                DependencyProperty prop = TextBox.TextProperty;
                BindingExpression binding = BindingOperations.GetBindingExpression(target, prop);
                if (binding != null)
                {
                    binding.UpdateSource();
                }
                text_down_flag = 1;
                Record_Delay_Data();
                text_down_flag = 2;
                if (Rec_Time_flag == 2)
                {
                    Rec_Time.Foreground = Rec_Time_Img_Org;
                    Rec_Time_flag = 0;
                }
            }
            else
            {
                text_down_flag = 1;
            }
        }

        /// <summary>
        /// The box's text is always copied to Txt_cur. Record_Delay_Data runs on focus loss only
        /// when text_down_flag is 0, and the KeyDown and GotFocus handlers here set it only to 1 or
        /// 2.
        /// </summary>
        private void Text0_T_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextBox myTextBox = sender as TextBox;
            Txt_cur = myTextBox.Text;
            if (text_down_flag == 0)
            {
                Record_Delay_Data();
            }
        }

        private void Text1_T_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextBox myTextBox = sender as TextBox;
            Txt_cur = myTextBox.Text;
            if (text_down_flag == 0)
            {
                Record_Delay_Data();
            }
        }

        private void Text2_T_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextBox myTextBox = sender as TextBox;
            Txt_cur = myTextBox.Text;
            if (text_down_flag == 0)
            {
                Record_Delay_Data();
            }
        }

        private void Text3_T_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            TextBox myTextBox = sender as TextBox;
            Txt_cur = myTextBox.Text;
            if (text_down_flag == 0)
            {
                Record_Delay_Data();
            }
        }

        /// <summary>
        /// Gaining focus sets the flag to 1, so leaving the box without pressing Enter does not
        /// record through LostFocus.
        /// </summary>
        private void Text0_T_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            text_down_flag = 1;
        }

        private void Text1_T_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            text_down_flag = 1;
        }

        private void Text2_T_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            text_down_flag = 1;
        }

        private void Text3_T_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            text_down_flag = 1;
        }

        private void NameOfWindow_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        private void NameOfWindow_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Ends the whole process with exit code 0 as soon as closing starts. Nothing later in the
        /// close sequence runs, and background threads stop with the process.
        /// </summary>
        private void NameOfWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Environment.Exit(0);
        }
        /// <summary>
        /// Sets Insert_mode to 1 and Insert_tag to the parsed index in every case except while the
        /// clear icon shows its pressed brush. In that case both are left as they were.
        /// </summary>
        public void Insert_Item(string index)
        {
            if (Rec_Keyboard.Foreground == Rec_Key_Img_Press)
            {
                Insert_mode = 1;
                Insert_tag = Convert.ToInt32(index);
            }
            else if (Rec_Mouse.Foreground == Rec_Mouse_Img_Press)
            {
                Insert_mode = 1;
                Insert_tag = Convert.ToInt32(index);
            }
            else if (Rec_Time.Foreground == Rec_Time_Img_Press)
            {
                Insert_mode = 1;
                Insert_tag = Convert.ToInt32(index);
            }
            else if (Rec_Clear.Foreground == Rec_Clear_Img_Press)
            {
            }
            else
            {
                Insert_mode = 1;
                Insert_tag = Convert.ToInt32(index);
            }
        }
        /// <summary>
        /// Shows the arrow's Tag in a message box, then passes it to Insert_Item as the insertion
        /// index. The four arrow handlers are identical.
        /// </summary>
        private void arrow_0_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Image img1 = sender as Image;
            MessageBox.Show(img1.Tag.ToString());
            Insert_Item(img1.Tag.ToString());
        }

        private void arrow_1_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Image img1 = sender as Image;
            MessageBox.Show(img1.Tag.ToString());
            Insert_Item(img1.Tag.ToString());
        }

        private void arrow_2_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Image img1 = sender as Image;
            MessageBox.Show(img1.Tag.ToString());
            Insert_Item(img1.Tag.ToString());
        }

        private void arrow_3_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Image img1 = sender as Image;
            MessageBox.Show(img1.Tag.ToString());
            Insert_Item(img1.Tag.ToString());
        }

        /// <summary>
        /// Windows INI reader. It copies the value, or the given default, into retVal, up to size
        /// characters including the terminating null.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string section, string key, string def, System.Text.StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Windows INI writer. It adds or replaces one key and creates the file if it does not
        /// exist; it never removes other keys.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern bool WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// The value of key in section of an INI file, or "" when the file, section or key is
        /// missing.
        /// </summary>
        public string PopValue(string section, string key, string file)
        {
            // The 8192-character buffer holds values of up to 8191 characters. Longer values come
            // back cut off.
            System.Text.StringBuilder value = new System.Text.StringBuilder(8192);
            GetPrivateProfileString(section, key, "", value, value.Capacity, file);
            return value.ToString();
        }

        /// <summary>
        /// Adds one row showing desp to the load list.
        /// </summary>
        public void SetLoadListBox(string id, string desp)
        {
            List_Item_Element element = new List_Item_Element();
            element.Item_Desp = desp;
            LoadPanelV.Items.Add(element);
        }

        /// <summary>
        /// Asks the question in text with the warning icon and OK and Cancel; true on OK.
        /// </summary>
        public bool CusMsgBox(string text, IconType icon, BtnType btn, string ok_text, string cancel_text, string def_btn)
        {
            // The box is owned by this window and uses its Title as caption. Closing it without
            // pressing OK counts as Cancel, so only OK returns true.
            return MessageBox.Show(this, text, Title, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK;
        }

        /// <summary>
        /// Stores the page into the key, then writes all twelve keys and the disable page to the
        /// chosen .ini file in the sections and keys LoadOK_Set reads, and lists the file once
        /// in the recent list of G.ini.
        /// </summary>
        private void Save_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string Section, type, action, recent, count;
            int n;

            // Pending edits are stored into the in-memory state before the dialog opens. These
            // calls run even if the dialog is then cancelled.
            Record_Delay_Data();
            Record_Sniper();
            Record_ShortCut();
            Record_SmartK();

            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.Filter = "Settings (*.ini)|*.ini";
            dialog.DefaultExt = ".ini";
            if (dialog.ShowDialog() != true) return;
            string fullpath = dialog.FileName;

            // Keys are written over existing ones, but none are deleted. If the chosen file held
            // more steps for a key, the extra "{j}_Type" keys stay, and LoadOK_Set ignores them
            // because it reads only Count steps.
            for (int i = 0; i < 12; i++)
            {
                Section = string.Format("F{0}", i);
                WritePrivateProfileString(Section, "Page", FunctionKey_Btn[i].Page_str, fullpath);
                WritePrivateProfileString(Section, "Count", FunctionKey_Btn[i].F_Macro.Count.ToString(), fullpath);
                for (int j = 0; j < FunctionKey_Btn[i].F_Macro.Count; j++)
                {
                    type = FunctionKey_Btn[i].F_Macro[j].type[0];
                    action = FunctionKey_Btn[i].F_Macro[j].action[0];
                    // LoadOK_Set adds the ",▼" or ",▲" of a key step back.
                    if (type == "KBD" || type == "KBU")
                    {
                        // The direction suffix is cut off, so "A,▼" is saved as "A". LoadOK_Set
                        // adds it back from the type.
                        action = action.Remove(action.IndexOf(","));
                    }
                    WritePrivateProfileString(Section, string.Format("{0}_Type", j), type, fullpath);
                    WritePrivateProfileString(Section, string.Format("{0}_Action", j), action, fullpath);
                }
            }

            // DisableKey is saved in full. LoadOK_Set reads this count back and writes into as
            // many existing entries.
            WritePrivateProfileString("DisablePage", "DisableCount", DisableKey.Count.ToString(), fullpath);
            for (int i = 0; i < DisableKey.Count; i++)
            {
                WritePrivateProfileString("DisablePage", string.Format("{0}_Name", i), DisableKey[i].Name, fullpath);
                WritePrivateProfileString("DisablePage", string.Format("{0}_Key", i), DisableKey[i].Key, fullpath);
                WritePrivateProfileString("DisablePage", string.Format("{0}_Visible", i), DisableKey[i].Visible, fullpath);
            }

            // The recent list is in CurrentPath's G.ini. A missing file or Count gives n = 0, and
            // the first write creates the file.
            recent = CurrentPath + "G.ini";
            count = PopValue("Path", "Count", recent);
            n = (count == "") ? 0 : Convert.ToInt32(count);
            for (int i = 0; i < n; i++)
            {
                // The path comparison is exact and case-sensitive; an already listed path ends the
                // method without writing.
                if (PopValue("Path", i.ToString(), recent) == fullpath) return;
            }
            // A new path goes under the next free number and Count grows by one. With Count "2"
            // (keys "0" and "1"), the path goes under "2" and Count becomes "3", which is the
            // order Load_Click reads back.
            WritePrivateProfileString("Path", n.ToString(), fullpath, recent);
            WritePrivateProfileString("Path", "Count", (n + 1).ToString(), recent);
        }

        /// <summary>
        /// Loads the file chosen in the load list and closes the load panels. LoadOK_Set shows
        /// the monitor off, so it is stopped too.
        /// </summary>
        private void LoadOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // An empty Exe_Macro_file skips the load, but the panels still close through
            // LoadCancel_Click below.
            if (Exe_Macro_file != "")
            {
                LoadOK_Set();
                actHook.Stop();
            }
            LoadCancel_Click(sender, e);
        }

        /// <summary>
        /// Hides both panels and the load button. The list, load_path_list and Exe_Macro_file are
        /// kept until the next Load_Click.
        /// </summary>
        private void LoadCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Gridfun1.Visibility = Visibility.Hidden;
            Gridfun2.Visibility = Visibility.Hidden;
            Load_ask_btn.Visibility = Visibility.Hidden;
        }

    }
}
