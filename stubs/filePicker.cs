// Stand-in for the folder chooser library (picker.filePicker), which is not available. It asks
// for a folder with the Windows Forms folder dialog.
namespace picker
{
    public class filePicker
    {
        /// <summary>
        /// Shows the folder dialog and returns the chosen folder's full path, or "" when the user
        /// cancels.
        /// </summary>
        public string SelectFolder()
        {
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    return dialog.SelectedPath;
            }
            return "";
        }
    }
}
