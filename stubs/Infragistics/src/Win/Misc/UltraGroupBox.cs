// Stand-in for Infragistics' UltraGroupBox, written for this project: the Windows Forms GroupBox.
namespace Infragistics.Win.Misc
{
    public class UltraGroupBox : System.Windows.Forms.GroupBox
    {
    }
}
