/*
 * Builds the whole window in code rather than markup: InitializeComponent creates each named
 * control, attaches its handlers, sets slider ranges and start values, groups the controls into
 * panels, and nests them into the title bar, the mode column Grid3 and the page area G4 inside
 * grid, which becomes the window's Content through Main_Board. The on-screen keyboard keys are
 * registered by name in a NameScope owned by the window so they can be found by name later.
 * Step_Template builds the row view of testList from Step_View, Step_Label and Step_Element,
 * binding each element to per-slot properties of a KBBtnStyle_Sel item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SmartKey
{
    public partial class MainWindow : Window
    {
        #region 화면 구성 요소
        internal MainWindow NameOfWindow;
        internal Border Main_Board;
        internal Grid grid;
        internal Grid title_bar;
        internal ImageBrush win_back;
        internal Image glogo;
        internal Comm_BUT.COM_But Com;
        internal Image title;

        //모드 선택
        internal Border Grid3;
        internal Button MarcoKey;
        internal Button SniperKey;
        internal Button ShortCut;
        internal Button SmartK;
        internal Button DisablePage;
        internal Grid G4;

        //색상 선택
        internal Border Grid5;
        internal Label Select_file;
        internal Button Refresh_ON;
        internal Button Col_Sel_F;
        internal Button Click_col;
        internal Button Col_Sel;

        //기능키
        internal Border F1_B, F2_B, F3_B, F4_B, F5_B, F6_B, F7_B, F8_B, F9_B, F10_B, F11_B, F12_B;
        /// <summary>
        /// Each rectangle is the bottom child of its function key's slot grid, so it is drawn
        /// behind the matching F button.
        /// </summary>
        internal Rectangle F1_G, F2_G, F3_G, F4_G, F5_G, F6_G, F7_G, F8_G, F9_G, F10_G, F11_G, F12_G;
        /// <summary>
        /// Unlike the on-screen keyboard keys below, each function key has its own click handler.
        /// </summary>
        internal Button F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12;
        internal Border OC_B;
        internal Border D4_B;
        internal Border PW_B;
        internal Border ECO_B;

        //녹음
        internal Button Rec_Keyboard;
        internal Button Rec_Mouse;
        internal Button Rec_Time;
        internal Button Rec_Clear;
        internal ListView testList;

        //페이지
        internal Label MacroKey_btn;
        internal Label SniperKey_btn;
        internal Label Func_btn;
        internal Label SmartKey_btn;
        internal Label Disable_btn;
        internal Label Load_ask_btn;
        internal Border border;

        //마우스 속도
        internal Label MouseSniperModeLabel;
        internal Label MKeyD_text;
        internal TextBlock MS_T;
        internal Slider sliderDown;
        internal Label MKeyU_text;
        internal TextBlock MD_T;
        internal Slider sliderUp;
        internal Button DefaultSpeedSet;

        //키보드 속도
        internal Label KeyDlab_text;
        internal TextBlock kD_T;
        internal Slider KeyDelay;
        internal Label KeyD;
        internal Label KeySlab_text;
        internal TextBlock kS_T;
        internal Slider KeySpeed;
        internal Label KeyS;
        internal Button KeySpeedSet;
        internal Button KeySpeedDefault;

        //바로가기
        internal Image Shortcut_img;
        internal TextBox SelectPath;
        internal Label FullPath;
        internal Button Folder_Icon;
        internal Button Exe;

        //스마트키
        internal Image SmartKey_img;
        internal TextBox TextWord;
        internal Button Lock;
        internal Button Save;
        internal Button Load;

        //불러오기
        internal Grid Gridfun1;
        internal Grid Gridfun2;
        internal Label LoadTitle;
        internal ListBox LoadPanelV;
        internal Button LoadOK;
        internal Button LoadCancel;

        //키보드
        internal Image E_Key_Img;
        internal Button Escape;
        /// <summary>
        /// Every on-screen keyboard key, whatever its label, is wired to the same Escape_Click
        /// handler, and each is registered under its Name.
        /// </summary>
        internal Button F1_D, F2_D, F3_D, F4_D, F5_D, F6_D, F7_D, F8_D, F9_D, F10_D, F11_D, F12_D;
        internal Button Oem3, D1, D2, D3, D4, D5, D6, D7, D8, D9, D0, OemMinus, OemPlus, Back;
        internal Button Tab, Q, W, E, R, T, Y, U, I, O, P, OemOpenBrackets, Oem6, Oem5;
        internal Button Capital, A, S, D, F, G, H, J, K, L, Oem1, OemQuotes, Return;
        internal Button LeftShift, Z, X, C, V, B, N, M, OemComma, OemPeriod, OemQuestion, RightShift;
        internal Button LeftCtrl, LWin, LeftAlt, Space, RightAlt, RWin, RightCtrl;
        internal Button Snapshot, Scroll, Pause, Insert, Home, PageUp, Delete, End, Next;
        internal Button Left_D, Up_D, Down_D, Right_D;
        internal Button NumLock, NumPad7, NumPad4, NumPad1, Divid, NumPad8, NumPad5, NumPad2, NumPad0;
        internal Button Multiply, NumPad9, NumPad6, NumPad3, Decimal, Subtract, Add, NumPadReturn;
        #endregion

        #region 화면 구성
        /// <summary>
        /// A null name leaves Name unset, as for the six unnamed colour buttons; a null handler
        /// attaches no Click, as for Rec_Mouse, which is driven by mouse events instead.
        /// </summary>
        private static Button MakeButton(string name, RoutedEventHandler click)
        {
            Button button = new Button();
            if (name != null)
                button.Name = name;
            if (click != null)
                button.Click += click;
            return button;
        }

        /// <summary>
        /// The cover goes in before the key because later Grid children draw above earlier ones;
        /// the caller names the returned Border.
        /// </summary>
        private static Border FunctionKeySlot(Rectangle cover, Button key)
        {
            Grid slot = new Grid();
            slot.Children.Add(cover);
            slot.Children.Add(key);
            return new Border { Child = slot };
        }

        /// <summary>
        /// The NameScope must be set before the RegisterName loop, which registers each keyboard
        /// child under its Name and would throw on a missing or repeated name. KeyDelay and
        /// KeySpeed share sliderDown_ValueChanged with the pointer slider. The panels are only
        /// added to G4 and grid at the end, so every control exists before any layout is built.
        /// </summary>
        private void InitializeComponent()
        {
            //윈도우
            NameOfWindow = this;
            Name = "NameOfWindow";
            // FindName looks names up here: the disable page finds its keys by name.
            NameScope.SetNameScope(this, new NameScope());
            MouseLeftButtonDown += Window_MouseLeftButtonDown_1;
            KeyDown += Window_KeyDown;
            KeyUp += Window_KeyUp;
            Loaded += Window_Loaded_1;
            MouseMove += NameOfWindow_MouseMove;
            Closing += NameOfWindow_Closing;

            Main_Board = new Border { Name = "Main_Board" };
            grid = new Grid { Name = "grid" };
            title_bar = new Grid { Name = "title_bar" };
            win_back = new ImageBrush();
            glogo = new Image { Name = "glogo" };
            Com = new Comm_BUT.COM_But { Name = "Com" };
            title = new Image { Name = "title" };

            //모드 선택
            Grid3 = new Border { Name = "Grid3" };
            MarcoKey = MakeButton("MarcoKey", Button_Click);
            SniperKey = MakeButton("SniperKey", Button_Click);
            ShortCut = MakeButton("ShortCut", Button_Click);
            SmartK = MakeButton("SmartK", Button_Click);
            DisablePage = MakeButton("DisablePage", Button_Click);
            G4 = new Grid { Name = "G4" };

            //색상 선택
            Grid5 = new Border { Name = "Grid5" };
            Select_file = new Label { Name = "Select_file" };
            Refresh_ON = MakeButton("Refresh_ON", Refresh_ON_Click);
            Col_Sel_F = MakeButton("Col_Sel_F", null);
            Click_col = MakeButton("Click_col", null);
            Col_Sel = MakeButton("Col_Sel", null);

            StackPanel colorPanel = new StackPanel();
            colorPanel.Children.Add(Select_file);
            colorPanel.Children.Add(Refresh_ON);
            colorPanel.Children.Add(Col_Sel_F);
            colorPanel.Children.Add(Click_col);
            colorPanel.Children.Add(Col_Sel);
            colorPanel.Children.Add(MakeButton(null, Blue_Click));
            colorPanel.Children.Add(MakeButton(null, Red_Click));
            colorPanel.Children.Add(MakeButton(null, Orange_Click));
            colorPanel.Children.Add(MakeButton(null, Green_Click));
            colorPanel.Children.Add(MakeButton(null, White_Click));
            colorPanel.Children.Add(MakeButton(null, Dark_Click));
            Grid5.Child = colorPanel;

            //기능키
            F1_G = new Rectangle { Name = "F1_G" };
            F1 = MakeButton("F1", F1_Click);
            F1_B = FunctionKeySlot(F1_G, F1);
            F1_B.Name = "F1_B";
            F2_G = new Rectangle { Name = "F2_G" };
            F2 = MakeButton("F2", F2_Click);
            F2_B = FunctionKeySlot(F2_G, F2);
            F2_B.Name = "F2_B";
            F3_G = new Rectangle { Name = "F3_G" };
            F3 = MakeButton("F3", F3_Click);
            F3_B = FunctionKeySlot(F3_G, F3);
            F3_B.Name = "F3_B";
            F4_G = new Rectangle { Name = "F4_G" };
            F4 = MakeButton("F4", F4_Click);
            F4_B = FunctionKeySlot(F4_G, F4);
            F4_B.Name = "F4_B";
            F5_G = new Rectangle { Name = "F5_G" };
            F5 = MakeButton("F5", F5_Click);
            F5_B = FunctionKeySlot(F5_G, F5);
            F5_B.Name = "F5_B";
            F6_G = new Rectangle { Name = "F6_G" };
            F6 = MakeButton("F6", F6_Click);
            F6_B = FunctionKeySlot(F6_G, F6);
            F6_B.Name = "F6_B";
            F7_G = new Rectangle { Name = "F7_G" };
            F7 = MakeButton("F7", F7_Click);
            F7_B = FunctionKeySlot(F7_G, F7);
            F7_B.Name = "F7_B";
            F8_G = new Rectangle { Name = "F8_G" };
            F8 = MakeButton("F8", F8_Click);
            F8_B = FunctionKeySlot(F8_G, F8);
            F8_B.Name = "F8_B";
            F9_G = new Rectangle { Name = "F9_G" };
            F9 = MakeButton("F9", F9_Click);
            F9_B = FunctionKeySlot(F9_G, F9);
            F9_B.Name = "F9_B";
            F10_G = new Rectangle { Name = "F10_G" };
            F10 = MakeButton("F10", F10_Click);
            F10_B = FunctionKeySlot(F10_G, F10);
            F10_B.Name = "F10_B";
            F11_G = new Rectangle { Name = "F11_G" };
            F11 = MakeButton("F11", F11_Click);
            F11_B = FunctionKeySlot(F11_G, F11);
            F11_B.Name = "F11_B";
            F12_G = new Rectangle { Name = "F12_G" };
            F12 = MakeButton("F12", F12_Click);
            F12_B = FunctionKeySlot(F12_G, F12);
            F12_B.Name = "F12_B";
            OC_B = new Border { Name = "OC_B" };
            D4_B = new Border { Name = "D4_B" };
            PW_B = new Border { Name = "PW_B" };
            ECO_B = new Border { Name = "ECO_B" };

            WrapPanel functionKeys = new WrapPanel();
            foreach (Border slot in new[] { F1_B, F2_B, F3_B, F4_B, F5_B, F6_B, F7_B, F8_B, F9_B, F10_B, F11_B, F12_B, OC_B, D4_B, PW_B, ECO_B })
                functionKeys.Children.Add(slot);

            //녹음
            Rec_Keyboard = MakeButton("Rec_Keyboard", Rec_Keyboard_Click);
            Rec_Mouse = MakeButton("Rec_Mouse", null);
            Rec_Mouse.PreviewMouseMove += MouseBtnMV;
            Rec_Mouse.PreviewMouseLeftButtonUp += MouseLUp;
            Rec_Mouse.MouseMove += MouseBtnNMV;
            Rec_Mouse.PreviewMouseLeftButtonDown += Rec_Mouse_PreviewMouseLeftButtonDown;
            Rec_Mouse.MouseEnter += Rec_Mouse_MouseEnter;
            Rec_Mouse.MouseLeave += Rec_Mouse_MouseLeave;
            Rec_Time = MakeButton("Rec_Time", Rec_Time_Click);
            Rec_Clear = MakeButton("Rec_Clear", Rec_Clear_Click);
            Rec_Clear.PreviewMouseLeftButtonDown += Rec_Clear_PreviewMouseLeftButtonDown;
            Rec_Clear.PreviewMouseLeftButtonUp += Rec_Clear_PreviewMouseLeftButtonUp;
            testList = new ListView { Name = "testList" };
            testList.ItemTemplate = Step_Template();

            StackPanel recordPanel = new StackPanel();
            recordPanel.Children.Add(Rec_Keyboard);
            recordPanel.Children.Add(Rec_Mouse);
            recordPanel.Children.Add(Rec_Time);
            recordPanel.Children.Add(Rec_Clear);
            recordPanel.Children.Add(testList);

            //페이지
            MacroKey_btn = new Label { Name = "MacroKey_btn" };
            SniperKey_btn = new Label { Name = "SniperKey_btn" };
            Func_btn = new Label { Name = "Func_btn" };
            SmartKey_btn = new Label { Name = "SmartKey_btn" };
            Disable_btn = new Label { Name = "Disable_btn" };
            Load_ask_btn = new Label { Name = "Load_ask_btn" };
            border = new Border { Name = "border" };

            StackPanel pageLabels = new StackPanel();
            pageLabels.Children.Add(MacroKey_btn);
            pageLabels.Children.Add(SniperKey_btn);
            pageLabels.Children.Add(Func_btn);
            pageLabels.Children.Add(SmartKey_btn);
            pageLabels.Children.Add(Disable_btn);
            pageLabels.Children.Add(Load_ask_btn);

            //마우스 속도
            MouseSniperModeLabel = new Label { Name = "MouseSniperModeLabel" };
            MKeyD_text = new Label { Name = "MKeyD_text" };
            MS_T = new TextBlock { Name = "MS_T" };
            sliderDown = new Slider { Name = "sliderDown" };
            sliderDown.ValueChanged += sliderDown_ValueChanged;
            MKeyU_text = new Label { Name = "MKeyU_text" };
            MD_T = new TextBlock { Name = "MD_T" };
            sliderUp = new Slider { Name = "sliderUp" };
            sliderUp.ValueChanged += sliderUp_ValueChanged;
            DefaultSpeedSet = MakeButton("DefaultSpeedSet", DefaultSpeedSet_Click);
            sliderDown.Minimum = 1;
            sliderDown.Maximum = 20;
            sliderUp.Minimum = 1;
            sliderUp.Maximum = 20;

            StackPanel mouseSpeedPanel = new StackPanel();
            mouseSpeedPanel.Children.Add(MouseSniperModeLabel);
            mouseSpeedPanel.Children.Add(MKeyD_text);
            mouseSpeedPanel.Children.Add(MS_T);
            mouseSpeedPanel.Children.Add(sliderDown);
            mouseSpeedPanel.Children.Add(MKeyU_text);
            mouseSpeedPanel.Children.Add(MD_T);
            mouseSpeedPanel.Children.Add(sliderUp);
            mouseSpeedPanel.Children.Add(DefaultSpeedSet);

            //키보드 속도
            KeyDlab_text = new Label { Name = "KeyDlab_text" };
            kD_T = new TextBlock { Name = "kD_T" };
            KeyDelay = new Slider { Name = "KeyDelay" };
            KeyDelay.ValueChanged += sliderDown_ValueChanged;
            KeyD = new Label { Name = "KeyD" };
            KeySlab_text = new Label { Name = "KeySlab_text" };
            kS_T = new TextBlock { Name = "kS_T" };
            KeySpeed = new Slider { Name = "KeySpeed" };
            KeySpeed.ValueChanged += sliderDown_ValueChanged;
            KeyS = new Label { Name = "KeyS" };
            KeySpeedSet = MakeButton("KeySpeedSet", KeySpeedSet_Click);
            KeySpeedDefault = MakeButton("KeySpeedDefault", KeySpeedDefault_Click);
            KeyDelay.Maximum = 3;
            KeySpeed.Maximum = 31;
            // Start values, set once every label that shows them is made. The pointer sliders start
            // at 10, which Record_Sniper takes as no sniper setting; the keyboard sliders at the
            // Windows defaults.
            sliderDown.Value = 10;
            sliderUp.Value = 10;
            KeyDelay.Value = 1;
            KeySpeed.Value = 31;

            StackPanel keySpeedPanel = new StackPanel();
            keySpeedPanel.Children.Add(KeyDlab_text);
            keySpeedPanel.Children.Add(kD_T);
            keySpeedPanel.Children.Add(KeyDelay);
            keySpeedPanel.Children.Add(KeyD);
            keySpeedPanel.Children.Add(KeySlab_text);
            keySpeedPanel.Children.Add(kS_T);
            keySpeedPanel.Children.Add(KeySpeed);
            keySpeedPanel.Children.Add(KeyS);
            keySpeedPanel.Children.Add(KeySpeedSet);
            keySpeedPanel.Children.Add(KeySpeedDefault);

            //바로가기
            Shortcut_img = new Image { Name = "Shortcut_img" };
            SelectPath = new TextBox { Name = "SelectPath" };
            FullPath = new Label { Name = "FullPath" };
            // Record_ShortCut reads the content as text on every key change.
            FullPath.Content = "";
            Folder_Icon = MakeButton("Folder_Icon", Folder_Click);
            Exe = MakeButton("Exe", Exe_Click);

            StackPanel shortcutPanel = new StackPanel();
            shortcutPanel.Children.Add(Shortcut_img);
            shortcutPanel.Children.Add(SelectPath);
            shortcutPanel.Children.Add(FullPath);
            shortcutPanel.Children.Add(Folder_Icon);
            shortcutPanel.Children.Add(Exe);

            //스마트키
            SmartKey_img = new Image { Name = "SmartKey_img" };
            TextWord = new TextBox { Name = "TextWord" };
            Lock = MakeButton("Lock", Lock_Click);
            Save = MakeButton("Save", Save_Click);
            Load = MakeButton("Load", Load_Click);

            StackPanel smartPanel = new StackPanel();
            smartPanel.Children.Add(SmartKey_img);
            smartPanel.Children.Add(TextWord);
            smartPanel.Children.Add(Lock);
            smartPanel.Children.Add(Save);
            smartPanel.Children.Add(Load);

            //불러오기
            Gridfun1 = new Grid { Name = "Gridfun1" };
            Gridfun2 = new Grid { Name = "Gridfun2" };
            LoadTitle = new Label { Name = "LoadTitle" };
            LoadPanelV = new ListBox { Name = "LoadPanelV" };
            LoadPanelV.DisplayMemberPath = "Item_Desp";
            LoadPanelV.SelectionChanged += LoadPanelV_SelectionChanged;
            LoadOK = MakeButton("LoadOK", LoadOK_Click);
            LoadCancel = MakeButton("LoadCancel", LoadCancel_Click);

            //키보드
            E_Key_Img = new Image { Name = "E_Key_Img" };
            Escape = MakeButton("Escape", Escape_Click);
            F1_D = MakeButton("F1_D", Escape_Click);
            F2_D = MakeButton("F2_D", Escape_Click);
            F3_D = MakeButton("F3_D", Escape_Click);
            F4_D = MakeButton("F4_D", Escape_Click);
            F5_D = MakeButton("F5_D", Escape_Click);
            F6_D = MakeButton("F6_D", Escape_Click);
            F7_D = MakeButton("F7_D", Escape_Click);
            F8_D = MakeButton("F8_D", Escape_Click);
            F9_D = MakeButton("F9_D", Escape_Click);
            F10_D = MakeButton("F10_D", Escape_Click);
            F11_D = MakeButton("F11_D", Escape_Click);
            F12_D = MakeButton("F12_D", Escape_Click);
            Oem3 = MakeButton("Oem3", Escape_Click);
            D1 = MakeButton("D1", Escape_Click);
            D2 = MakeButton("D2", Escape_Click);
            D3 = MakeButton("D3", Escape_Click);
            D4 = MakeButton("D4", Escape_Click);
            D5 = MakeButton("D5", Escape_Click);
            D6 = MakeButton("D6", Escape_Click);
            D7 = MakeButton("D7", Escape_Click);
            D8 = MakeButton("D8", Escape_Click);
            D9 = MakeButton("D9", Escape_Click);
            D0 = MakeButton("D0", Escape_Click);
            OemMinus = MakeButton("OemMinus", Escape_Click);
            OemPlus = MakeButton("OemPlus", Escape_Click);
            Back = MakeButton("Back", Escape_Click);
            Tab = MakeButton("Tab", Escape_Click);
            Q = MakeButton("Q", Escape_Click);
            W = MakeButton("W", Escape_Click);
            E = MakeButton("E", Escape_Click);
            R = MakeButton("R", Escape_Click);
            T = MakeButton("T", Escape_Click);
            Y = MakeButton("Y", Escape_Click);
            U = MakeButton("U", Escape_Click);
            I = MakeButton("I", Escape_Click);
            O = MakeButton("O", Escape_Click);
            P = MakeButton("P", Escape_Click);
            OemOpenBrackets = MakeButton("OemOpenBrackets", Escape_Click);
            Oem6 = MakeButton("Oem6", Escape_Click);
            Oem5 = MakeButton("Oem5", Escape_Click);
            Capital = MakeButton("Capital", Escape_Click);
            A = MakeButton("A", Escape_Click);
            S = MakeButton("S", Escape_Click);
            D = MakeButton("D", Escape_Click);
            F = MakeButton("F", Escape_Click);
            G = MakeButton("G", Escape_Click);
            H = MakeButton("H", Escape_Click);
            J = MakeButton("J", Escape_Click);
            K = MakeButton("K", Escape_Click);
            L = MakeButton("L", Escape_Click);
            Oem1 = MakeButton("Oem1", Escape_Click);
            OemQuotes = MakeButton("OemQuotes", Escape_Click);
            Return = MakeButton("Return", Escape_Click);
            LeftShift = MakeButton("LeftShift", Escape_Click);
            Z = MakeButton("Z", Escape_Click);
            X = MakeButton("X", Escape_Click);
            C = MakeButton("C", Escape_Click);
            V = MakeButton("V", Escape_Click);
            B = MakeButton("B", Escape_Click);
            N = MakeButton("N", Escape_Click);
            M = MakeButton("M", Escape_Click);
            OemComma = MakeButton("OemComma", Escape_Click);
            OemPeriod = MakeButton("OemPeriod", Escape_Click);
            OemQuestion = MakeButton("OemQuestion", Escape_Click);
            RightShift = MakeButton("RightShift", Escape_Click);
            LeftCtrl = MakeButton("LeftCtrl", Escape_Click);
            LWin = MakeButton("LWin", Escape_Click);
            LeftAlt = MakeButton("LeftAlt", Escape_Click);
            Space = MakeButton("Space", Escape_Click);
            RightAlt = MakeButton("RightAlt", Escape_Click);
            RWin = MakeButton("RWin", Escape_Click);
            RightCtrl = MakeButton("RightCtrl", Escape_Click);
            Snapshot = MakeButton("Snapshot", Escape_Click);
            Scroll = MakeButton("Scroll", Escape_Click);
            Pause = MakeButton("Pause", Escape_Click);
            Insert = MakeButton("Insert", Escape_Click);
            Home = MakeButton("Home", Escape_Click);
            PageUp = MakeButton("PageUp", Escape_Click);
            Delete = MakeButton("Delete", Escape_Click);
            End = MakeButton("End", Escape_Click);
            Next = MakeButton("Next", Escape_Click);
            Left_D = MakeButton("Left_D", Escape_Click);
            Up_D = MakeButton("Up_D", Escape_Click);
            Down_D = MakeButton("Down_D", Escape_Click);
            Right_D = MakeButton("Right_D", Escape_Click);
            NumLock = MakeButton("NumLock", Escape_Click);
            NumPad7 = MakeButton("NumPad7", Escape_Click);
            NumPad4 = MakeButton("NumPad4", Escape_Click);
            NumPad1 = MakeButton("NumPad1", Escape_Click);
            Divid = MakeButton("Divid", Escape_Click);
            NumPad8 = MakeButton("NumPad8", Escape_Click);
            NumPad5 = MakeButton("NumPad5", Escape_Click);
            NumPad2 = MakeButton("NumPad2", Escape_Click);
            NumPad0 = MakeButton("NumPad0", Escape_Click);
            Multiply = MakeButton("Multiply", Escape_Click);
            NumPad9 = MakeButton("NumPad9", Escape_Click);
            NumPad6 = MakeButton("NumPad6", Escape_Click);
            NumPad3 = MakeButton("NumPad3", Escape_Click);
            Decimal = MakeButton("Decimal", Escape_Click);
            Subtract = MakeButton("Subtract", Escape_Click);
            Add = MakeButton("Add", Escape_Click);
            NumPadReturn = MakeButton("NumPadReturn", Escape_Click);

            WrapPanel keyboard = new WrapPanel();
            foreach (Button key in new[]
            {
                Escape, F1_D, F2_D, F3_D, F4_D, F5_D, F6_D, F7_D, F8_D, F9_D, F10_D, F11_D, F12_D,
                Oem3, D1, D2, D3, D4, D5, D6, D7, D8, D9, D0, OemMinus, OemPlus, Back,
                Tab, Q, W, E, R, T, Y, U, I, O, P, OemOpenBrackets, Oem6, Oem5,
                Capital, A, S, D, F, G, H, J, K, L, Oem1, OemQuotes, Return,
                LeftShift, Z, X, C, V, B, N, M, OemComma, OemPeriod, OemQuestion, RightShift,
                LeftCtrl, LWin, LeftAlt, Space, RightAlt, RWin, RightCtrl,
                Snapshot, Scroll, Pause, Insert, Home, PageUp, Delete, End, Next,
                Left_D, Up_D, Down_D, Right_D,
                NumLock, NumPad7, NumPad4, NumPad1, Divid, NumPad8, NumPad5, NumPad2, NumPad0,
                Multiply, NumPad9, NumPad6, NumPad3, Decimal, Subtract, Add, NumPadReturn
            })
                keyboard.Children.Add(key);
            foreach (Button key in keyboard.Children)
                RegisterName(key.Name, key);

            //배치
            title_bar.Background = win_back;
            title_bar.Children.Add(glogo);
            title_bar.Children.Add(Com);
            title_bar.Children.Add(title);

            StackPanel modeButtons = new StackPanel();
            modeButtons.Children.Add(MarcoKey);
            modeButtons.Children.Add(SniperKey);
            modeButtons.Children.Add(ShortCut);
            modeButtons.Children.Add(SmartK);
            modeButtons.Children.Add(DisablePage);
            Grid3.Child = modeButtons;

            G4.Children.Add(Grid5);
            G4.Children.Add(functionKeys);
            G4.Children.Add(recordPanel);
            G4.Children.Add(pageLabels);
            G4.Children.Add(border);
            G4.Children.Add(mouseSpeedPanel);
            G4.Children.Add(keySpeedPanel);
            G4.Children.Add(shortcutPanel);
            G4.Children.Add(smartPanel);
            G4.Children.Add(Gridfun1);
            G4.Children.Add(Gridfun2);
            G4.Children.Add(LoadTitle);
            G4.Children.Add(LoadPanelV);
            G4.Children.Add(LoadOK);
            G4.Children.Add(LoadCancel);
            G4.Children.Add(E_Key_Img);
            G4.Children.Add(keyboard);

            grid.Children.Add(title_bar);
            grid.Children.Add(Grid3);
            grid.Children.Add(G4);

            Main_Board.Child = grid;
            Content = Main_Board;
        }

        /// <summary>
        /// The view of one testList row, a KBBtnStyle_Sel: four slots side by side, each showing
        /// the key, delay or pointer view that its _K, _T or _M value makes visible, and after
        /// each the arrow of its Arrow value. Every element carries its slot's tag (the index of
        /// its step in the key's actions) and tip, and the click handler of its name.
        /// </summary>
        private DataTemplate Step_Template()
        {
            // Twelve handlers per slot, in a fixed order that the indices below depend on: 0 to 2
            // for the key view (rectangle, image, label), 3 to 6 for the delay view (rectangle,
            // image, text box, label), 7 to 10 for the pointer view (rectangle, image, X label, Y
            // label), and 11 for the arrow.
            MouseButtonEventHandler[][] down =
            {
                new MouseButtonEventHandler[] { R0_K_MouseLeftButtonDown, Imageg0_K_MouseLeftButtonDown, Label0_K_MouseLeftButtonDown,
                    R0_T_MouseLeftButtonDown, Image0_T_MouseLeftButtonDown, Text0_T_MouseLeftButtonDown, Label0_T_MouseLeftButtonDown,
                    R0_M_MouseLeftButtonDown, Image0_M_MouseLeftButtonDown, Label0_X_MouseLeftButtonDown, Label0_Y_MouseLeftButtonDown,
                    arrow_0_MouseLeftButtonDown },
                new MouseButtonEventHandler[] { R1_K_MouseLeftButtonDown, Imageg1_K_MouseLeftButtonDown, Label1_K_MouseLeftButtonDown,
                    R1_T_MouseLeftButtonDown, Image1_T_MouseLeftButtonDown, Text1_T_MouseLeftButtonDown, Label1_T_MouseLeftButtonDown,
                    R1_M_MouseLeftButtonDown, Image1_M_MouseLeftButtonDown, Label1_X_MouseLeftButtonDown, Label1_Y_MouseLeftButtonDown,
                    arrow_1_MouseLeftButtonDown },
                new MouseButtonEventHandler[] { R2_K_MouseLeftButtonDown, Image2_K_MouseLeftButtonDown, Label2_K_MouseLeftButtonDown,
                    R2_T_MouseLeftButtonDown, Image2_T_MouseLeftButtonDown, Text2_T_MouseLeftButtonDown, Label2_T_MouseLeftButtonDown,
                    R2_M_MouseLeftButtonDown, Image2_M_MouseLeftButtonDown, Label2_X_MouseLeftButtonDown, Label2_Y_MouseLeftButtonDown,
                    arrow_2_MouseLeftButtonDown },
                new MouseButtonEventHandler[] { R3_K_MouseLeftButtonDown, Image3_K_MouseLeftButtonDown, Label3_K_MouseLeftButtonDown,
                    R3_T_MouseLeftButtonDown, Image3_T_MouseLeftButtonDown, Text3_T_MouseLeftButtonDown, Label3_T_MouseLeftButtonDown,
                    R3_M_MouseLeftButtonDown, Image3_M_MouseLeftButtonDown, Label3_X_MouseLeftButtonDown, Label3_Y_MouseLeftButtonDown,
                    arrow_3_MouseLeftButtonDown }
            };
            // The per-slot handlers of the editable delay box, indexed by slot like down.
            KeyEventHandler[] text_key = { Text0_T_KeyDown, Text1_T_KeyDown, Text2_T_KeyDown, Text3_T_KeyDown };
            RoutedEventHandler[] text_lost = { Text0_T_LostFocus, Text1_T_LostFocus, Text2_T_LostFocus, Text3_T_LostFocus };
            RoutedEventHandler[] text_got = { Text0_T_GotFocus, Text1_T_GotFocus, Text2_T_GotFocus, Text3_T_GotFocus };
            // The key image names of slots 0 and 1 do not follow the Image{n}_K form of slots 2
            // and 3, so all four are listed rather than built from n.
            string[] key_image = { "Imageg0_K", "Imageg1_K", "Image2_K", "Image3_K" };

            // Children alternate slot, arrow, slot, arrow, so a row ends with the arrow of slot 3.
            FrameworkElementFactory row = new FrameworkElementFactory(typeof(StackPanel));
            row.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            for (int n = 0; n < 4; n++)
            {
                // The key, delay and pointer views share this one fixed 110 by 36 cell; only their
                // visibility bindings decide which of them shows.
                FrameworkElementFactory slot = new FrameworkElementFactory(typeof(Grid));
                slot.SetValue(WidthProperty, 110.0);
                slot.SetValue(HeightProperty, 36.0);

                //키
                FrameworkElementFactory key_view = Step_View(n, "K", down[n][0], key_image[n], "KB_IMG", down[n][1]);
                key_view.AppendChild(Step_Label(n, "Label" + n + "_K", "KBBtnStyle" + n + "_KB", down[n][2], VerticalAlignment.Center));
                slot.AppendChild(key_view);

                //시간
                FrameworkElementFactory time_view = Step_View(n, "T", down[n][3], "Image" + n + "_T", "TI_IMG", down[n][4]);
                // The two-way binding writes edits back to KBBtnStyle{n}_Time, the same path the
                // delay label below displays; _Time_Enable and _TL decide whether the box or the
                // label is visible.
                FrameworkElementFactory text = Step_Element(typeof(TextBox), "Text" + n + "_T", n, down[n][5]);
                text.SetBinding(TextBox.TextProperty, new Binding("KBBtnStyle" + n + "_Time") { Mode = BindingMode.TwoWay });
                text.SetBinding(VisibilityProperty, new Binding("KBBtnStyle" + n + "_Time_Enable"));
                // The left margin of 28 clears the 22-wide image, which sits 4 in from the left
                // edge and so ends at 26.
                text.SetValue(MarginProperty, new Thickness(28, 6, 6, 6));
                text.AddHandler(KeyDownEvent, text_key[n]);
                text.AddHandler(LostFocusEvent, text_lost[n]);
                text.AddHandler(GotFocusEvent, text_got[n]);
                time_view.AppendChild(text);
                FrameworkElementFactory time_label = Step_Label(n, "Label" + n + "_T", "KBBtnStyle" + n + "_Time", down[n][6], VerticalAlignment.Center);
                time_label.SetBinding(VisibilityProperty, new Binding("KBBtnStyle" + n + "_TL"));
                time_view.AppendChild(time_label);
                slot.AppendChild(time_view);

                //마우스
                FrameworkElementFactory mouse_view = Step_View(n, "M", down[n][7], "Image" + n + "_M", "MS_IMG", down[n][8]);
                // X sits at the top of the pointer view and Y at the bottom, both in the same text
                // column.
                mouse_view.AppendChild(Step_Label(n, "Label" + n + "_X", "KBBtnStyle" + n + "_X", down[n][9], VerticalAlignment.Top));
                mouse_view.AppendChild(Step_Label(n, "Label" + n + "_Y", "KBBtnStyle" + n + "_Y", down[n][10], VerticalAlignment.Bottom));
                slot.AppendChild(mouse_view);
                row.AppendChild(slot);

                // The arrow after each slot is 12 wide and shown by the row's Arrow{n} value.
                FrameworkElementFactory arrow = Step_Element(typeof(Image), "arrow_" + n, n, down[n][11]);
                arrow.SetBinding(VisibilityProperty, new Binding("Arrow" + n));
                arrow.SetValue(WidthProperty, 12.0);
                row.AppendChild(arrow);
            }

            // Typed to KBBtnStyle_Sel, so every binding path above resolves against that row
            // item's properties.
            DataTemplate template = new DataTemplate(typeof(KBBtnStyle_Sel));
            template.VisualTree = row;
            return template;
        }

        /// <summary>
        /// An element of slot n with its name, tag, tip and click handler.
        /// </summary>
        private static FrameworkElementFactory Step_Element(System.Type type, string name, int n, MouseButtonEventHandler down)
        {
            // Every element of a slot gets the same tag{n} and tip{n} bindings, so a handler can
            // read the step from the sender's Tag whichever part of the slot was clicked.
            FrameworkElementFactory element = new FrameworkElementFactory(type, name);
            element.SetBinding(TagProperty, new Binding("tag" + n));
            element.SetBinding(ToolTipProperty, new Binding("tip" + n));
            element.AddHandler(MouseLeftButtonDownEvent, down);
            return element;
        }

        /// <summary>
        /// The key ("K"), delay ("T") or pointer ("M") view of slot n: shown by its
        /// KBBtnStyle{n}_{kind} value, a framed rectangle with the theme's image on the left.
        /// </summary>
        private static FrameworkElementFactory Step_View(int n, string kind, MouseButtonEventHandler rect_down,
                                                         string image_name, string image_path, MouseButtonEventHandler image_down)
        {
            // No converter is set, so the KBBtnStyle{n}_{kind} property must itself supply a
            // Visibility value.
            FrameworkElementFactory view = new FrameworkElementFactory(typeof(Grid));
            view.SetBinding(VisibilityProperty, new Binding("KBBtnStyle" + n + "_" + kind));

            // The rectangle is added first so that the image and the labels appended later draw
            // over it.
            FrameworkElementFactory rect = Step_Element(typeof(Rectangle), "R" + n + "_" + kind, n, rect_down);
            rect.SetValue(Shape.FillProperty, Brushes.WhiteSmoke);
            rect.SetValue(Shape.StrokeProperty, Brushes.Gray);
            rect.SetValue(Rectangle.RadiusXProperty, 3.0);
            rect.SetValue(Rectangle.RadiusYProperty, 3.0);
            view.AppendChild(rect);

            // image_path names the row property that supplies the picture: KB_IMG, TI_IMG or
            // MS_IMG for the three kinds.
            FrameworkElementFactory image = Step_Element(typeof(Image), image_name, n, image_down);
            image.SetBinding(Image.SourceProperty, new Binding(image_path));
            image.SetValue(WidthProperty, 22.0);
            image.SetValue(HeightProperty, 22.0);
            image.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Left);
            image.SetValue(MarginProperty, new Thickness(4, 0, 0, 0));
            view.AppendChild(image);
            return view;
        }

        /// <summary>
        /// A label of slot n showing the row's value at path, right of the image.
        /// </summary>
        private static FrameworkElementFactory Step_Label(int n, string name, string path, MouseButtonEventHandler down, VerticalAlignment align)
        {
            // Zero padding plus a left margin of 30 keeps the text just right of the image, which
            // ends at 26.
            FrameworkElementFactory label = Step_Element(typeof(Label), name, n, down);
            label.SetBinding(ContentProperty, new Binding(path));
            label.SetValue(PaddingProperty, new Thickness(0));
            label.SetValue(MarginProperty, new Thickness(30, 1, 2, 1));
            label.SetValue(VerticalAlignmentProperty, align);
            return label;
        }
        #endregion
    }
}
