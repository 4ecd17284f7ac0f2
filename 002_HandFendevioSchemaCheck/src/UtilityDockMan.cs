/*
 * Shows or hides the error-list pane in a dock manager. When opening and none exists, it creates
 * one and docks it at the bottom.
 */
using System.Windows.Forms;
using Infragistics.Win.UltraWinDock;

namespace Hand.Fendevio.SchemaCheck
{
    public static class UtilityDockMan
    {
        /// <summary>
        /// エラー一覧ペイン（UCSchemaError）を強制的に開く（無ければ下端にドッキングして作る）か閉じる。
        /// </summary>
        public static void SchemaCheckPaneForceOpenClose(UltraDockManager dockManager_, bool open_)
        {
            DockableControlPane pane = null;
            foreach (DockableControlPane p in dockManager_.ControlPanes)
            {
                // Uses the first pane whose control is a UCSchemaError, so repeated opens reuse
                // that pane.
                if (p.Control is UCSchemaError) { pane = p; break; }
            }
            if (open_)
            {
                if (pane == null)
                {
                    UCSchemaError uc = new UCSchemaError();
                    dockManager_.DockControls(new Control[] { uc }, DockedLocation.DockedBottom);
                    pane = dockManager_.ControlPanes[uc];
                }
                pane.Show();
            }
            else if (pane != null)
            {
                // Closing when no such pane exists does nothing.
                pane.Close();
            }
        }
    }
}
