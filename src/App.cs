using System;
using System.Windows;
using System.Windows.Media;

namespace SmartKey
{
    /// <summary>
    /// The start: one App holding the brushes that the window finds by key, running one
    /// MainWindow.
    /// </summary>
    public class App : Application
    {
        // Written by GetAppCentVer from the registry: the colour number and the background.
        public static int skin_color, backgroung;

        [STAThread]
        public static void Main()
        {
            App app = new App();
            // The theme brushes: F*FG and F*BK colour the selected colour button, and
            // ComboBoxItemHighlightBrush0 to 3 the colour selector for Blue, Red, Green and
            // Orange. D_BG is the white background and B_BG the dark one.
            string[] keys = { "FBlueFG", "FBlueBK", "FGreenFG", "FGreenBK", "FOrgFG", "FOrgBK", "FRedFG", "FRedBK",
                              "ComboBoxItemHighlightBrush0", "ComboBoxItemHighlightBrush1", "ComboBoxItemHighlightBrush2", "ComboBoxItemHighlightBrush3",
                              "D_BG", "B_BG" };
            string[] colors = { "#FFFFFF", "#1E78D2", "#FFFFFF", "#2E9E4F", "#FFFFFF", "#F08C1E", "#FFFFFF", "#D23232",
                                "#1E78D2", "#D23232", "#2E9E4F", "#F08C1E",
                                "#FFFFFF", "#2D2D30" };
            for (int i = 0; i < keys.Length; i++)
            {
                app.Resources.Add(keys[i], new SolidColorBrush((Color)ColorConverter.ConvertFromString(colors[i])));
            }
            app.Run(new MainWindow());
        }
    }
}
