using System.IO;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SmartKey
{
    /// <summary>
    /// The icon that Windows shows for the file at path, as an image for WPF.
    /// </summary>
    public class FileToImageIconConverter
    {
        private string path;

        public FileToImageIconConverter(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// null when no file is at path, as for a program removed since it was chosen.
        /// </summary>
        public ImageSource Icon
        {
            get
            {
                if (!File.Exists(path)) return null;
                using (System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(path))
                {
                    return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                }
            }
        }
    }
}
