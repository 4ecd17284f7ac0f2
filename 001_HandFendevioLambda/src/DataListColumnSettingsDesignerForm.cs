/*
 * Builds a dialog with a property grid filling the form and an OK button docked at the bottom;
 * assigning DataListColumnSettings1 puts that component in the grid, so edits act on its Columns
 * list directly.
 */
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    /// <summary>
    /// DataListColumnSettings の列設定を表示・編集するダイアログ。
    /// </summary>
    public class DataListColumnSettingsDesignerForm : Form
    {
        private readonly PropertyGrid propertyGrid1 = new PropertyGrid();
        private DataListColumnSettings dataListColumnSettings1;

        public DataListColumnSettingsDesignerForm()
        {
            Text = "DataListColumnSettings デザイナー";
            Width = 480;
            Height = 420;
            propertyGrid1.Dock = DockStyle.Fill;
            Button ok = new Button();
            ok.Text = "OK";
            ok.Dock = DockStyle.Bottom;
            ok.DialogResult = DialogResult.OK;
            Controls.Add(propertyGrid1);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public DataListColumnSettings DataListColumnSettings1
        {
            get { return dataListColumnSettings1; }
            set
            {
                dataListColumnSettings1 = value;
                // The grid edits the assigned object itself, so closing the dialog, with OK or
                // not, does not undo changes.
                propertyGrid1.SelectedObject = value;
            }
        }
    }
}
