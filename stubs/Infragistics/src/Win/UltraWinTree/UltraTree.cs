// Stand-in for Infragistics' UltraTree, written for this project: a Windows Forms TreeView whose
// BeforeSelect event can be cancelled.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTree
{
    public delegate void BeforeSelectEventHandler(object sender, BeforeSelectEventArgs e);

    public class BeforeSelectEventArgs : System.ComponentModel.CancelEventArgs
    {
    }

    public class UltraTree : TreeView
    {
        public new event BeforeSelectEventHandler BeforeSelect;

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            base.OnBeforeSelect(e);
            if (e.Cancel || BeforeSelect == null) return;
            BeforeSelectEventArgs args = new BeforeSelectEventArgs();
            BeforeSelect(this, args);
            e.Cancel = args.Cancel;
        }
    }
}
