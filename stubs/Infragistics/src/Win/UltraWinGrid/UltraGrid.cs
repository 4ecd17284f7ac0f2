// Stand-in for Infragistics' UltraGrid, written for this project: the Windows Forms DataGridView.
namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGrid : System.Windows.Forms.DataGridView
    {
    }
}
