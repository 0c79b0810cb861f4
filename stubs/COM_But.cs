// Stand-in for the title bar's shared button control (Comm_BUT.COM_But), whose library is not
// available. The window only places it in the title bar and calls none of its members.
namespace Comm_BUT
{
    public class COM_But : System.Windows.Controls.UserControl
    {
    }
}
