/*
 * Base dialog for sub-forms that edit rows of a work table. A subclass calls SettingWork with the
 * table, filter, sort, list prefix, new-row initializer and read-only columns; DBReDraw passes
 * these to a WorkTableEditor docked above a bottom button panel. OK commits the grid, records
 * IsChange, asks OnOK, and only then sets the OK result; any other close restores the remembered
 * rows. Buttons from AddButton follow OK and Cancel, and the list-edit button raises
 * ButtonChangeClick for the column under the cursor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26.FormSub
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     サブフォーム（MakeSubMdiBase がダイアログとして開く画面）の共通部分：作業表の行を
    ///     WorkTableEditor で編集し、OK で確定（OnOK が false なら閉じない）、キャンセルで元に戻す。
    ///     「項目の編集」はカーソルの列のリストを ButtonChangeClick で FormMain に編集させる。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormSubEditBase : FormMDIBaseSozokSubForm
    {
        public delegate void Event_ButtonChangeClick(string FildName_, List<string> NotDeleteItem, FormMDIBase Base_);
        public event Event_ButtonChangeClick ButtonChangeClick;

        /// <summary>
        /// Grid filling the form; protected so subclasses can commit it before their own button
        /// actions.
        /// </summary>
        protected WorkTableEditor editor;
        protected FlowLayoutPanel panelButtons;
        protected Button buttonOK;
        protected Button buttonCancel;

        /// <summary>
        /// Settings stored by Setting and handed to the editor again on every DBReDraw.
        /// </summary>
        private string workTable, workFilter, workSort, listPrefix;
        /// <summary>
        /// Table outside D.T; when set it takes precedence over the workTable name.
        /// </summary>
        private System.Data.DataTable workTableObject;
        private Action<System.Data.DataRow> initNewRow;
        private string[] readOnlyColumns;

        /// <summary>OK で閉じたとき、作業表が変わっていたか</summary>
        public bool IsChange { get; protected set; }

        public FormSubEditBase(DataManager D)
            : base(D)
        {
            InitializeSub();
        }

        private void InitializeSub()
        {
            SuspendLayout();
            AutoScroll = false;
            editor = new WorkTableEditor();
            panelButtons = new FlowLayoutPanel();
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Height = 38;
            panelButtons.Padding = new Padding(4);
            buttonOK = new Button();
            buttonOK.Text = "OK";
            buttonOK.Click += delegate { ExecOK(); };
            buttonCancel = new Button();
            buttonCancel.Text = "キャンセル";
            // Cancel only sets the result; the rollback happens in OnFormClosing.
            buttonCancel.Click += delegate { DialogResult = DialogResult.Cancel; };
            panelButtons.Controls.Add(buttonOK);
            panelButtons.Controls.Add(buttonCancel);
            Controls.Add(editor);
            Controls.Add(panelButtons);
            // Bringing the editor to the front makes it dock last, so its Fill takes the area left
            // by the bottom-docked panel.
            editor.BringToFront();
            CancelButton = buttonCancel;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            ClientSize = new Size(760, 420);
            ResumeLayout(false);
        }

        /// <summary>
        ///     編集する作業表を決める。listPrefix_ が null でなければ「項目の編集」を置く。
        ///     initNewRow_ が null でなければ行の追加・削除ができる。
        /// </summary>
        protected void SettingWork(string table_, string filter_, string sort_, string listPrefix_, Action<System.Data.DataRow> initNewRow_, params string[] readOnly_)
        {
            Setting(null, table_, filter_, sort_, listPrefix_, initNewRow_, readOnly_);
        }

        /// <summary>T にない表（画面が作る項目の表など）を編集する</summary>
        protected void SettingWork(System.Data.DataTable table_, string filter_, string sort_, string listPrefix_, Action<System.Data.DataRow> initNewRow_, params string[] readOnly_)
        {
            Setting(table_, null, filter_, sort_, listPrefix_, initNewRow_, readOnly_);
        }

        private void Setting(System.Data.DataTable object_, string table_, string filter_, string sort_, string listPrefix_, Action<System.Data.DataRow> initNewRow_, string[] readOnly_)
        {
            workTableObject = object_;
            workTable = table_;
            workFilter = filter_;
            workSort = sort_;
            listPrefix = listPrefix_;
            initNewRow = initNewRow_;
            readOnlyColumns = readOnly_;
            // The name check keeps a repeated SettingWork call from adding a second list-edit
            // button.
            if (listPrefix_ != null && !panelButtons.Controls.ContainsKey("buttonListEdit"))
            {
                Button b = AddButton("項目の編集", delegate { ExecListEdit(); });
                b.Name = "buttonListEdit";
            }
            // Dropping the editor's remembered values makes the next Bind remember the rows
            // selected by the new settings.
            editor.Reset();
            // Before the handle exists, binding is left to a later DBReDraw.
            if (D != null && IsHandleCreated) DBReDraw();
        }

        /// <summary>ボタンを OK・キャンセルの後に置く</summary>
        protected Button AddButton(string text_, EventHandler click_)
        {
            Button b = new Button();
            b.Text = text_;
            b.AutoSize = true;
            b.Click += click_;
            panelButtons.Controls.Add(b);
            return b;
        }

        public override void DBReDraw()
        {
            base.DBReDraw();
            // The object table is used first, then a lookup by name in D.T; with neither, nothing
            // is bound.
            System.Data.DataTable table = workTableObject ?? (workTable != null && D != null ? D.T.Tables[workTable] : null);
            if (table != null && editor != null)
            {
                editor.Bind(D, table, workFilter, workSort, listPrefix, initNewRow, readOnlyColumns);
            }
        }

        protected override void TargetReflesh()
        {
            // Only repaints the grid; the rows and columns are not rebuilt.
            if (editor != null) editor.Invalidate();
        }

        private void ExecOK()
        {
            // Committing first stores the value still being typed, so the comparison with the
            // remembered rows includes it.
            editor.Commit();
            IsChange = editor.IsChanged;
            // When OnOK returns false, the dialog stays open and D.Modified is untouched, but
            // IsChange already holds the new value.
            if (!OnOK()) return;
            if (IsChange) D.Modified = true;
            DialogResult = DialogResult.OK;
        }

        /// <summary>OK の処理（false を返すと閉じない）</summary>
        protected virtual bool OnOK()
        {
            return true;
        }

        /// <summary>OK 以外で閉じるときは作業表を元に戻す</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Any close without OK, whether by the Cancel button, Escape or the window's close
            // box, puts the filtered rows back and clears IsChange.
            if (DialogResult != DialogResult.OK)
            {
                editor.Restore();
                IsChange = false;
            }
            base.OnFormClosing(e);
        }

        /// <summary>カーソルの列のリストを編集させ、コンボを作り直す</summary>
        private void ExecListEdit()
        {
            string column = editor.CurrentColumnName;
            // Does nothing without a current cell or a subscriber.
            if (column == null || ButtonChangeClick == null) return;
            // Commit first so ValuesOf includes the value being typed.
            editor.Commit();
            ButtonChangeClick(editor.FieldName(column), editor.ValuesOf(column), this);
            // Rebind rebuilds the combo columns, since the handler may have changed the lists.
            editor.Rebind();
        }
    }
}
