// Stand-in for Infragistics' UltraTabControl, written for this project: the Windows Forms TabControl.
namespace Infragistics.Win.UltraWinTabControl
{
    public class UltraTabControl : System.Windows.Forms.TabControl
    {
    }
}
