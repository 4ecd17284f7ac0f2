/*
 * Edits a two-column list in a grid and hands it back through ListData. The caller sets ListData
 * and the flags before showing the dialog; OnLoad applies IsReadOnly, CanDelete and CanSort to the
 * grid and buttons; after an OK result, reading ListData rebuilds the array from the grid rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda
{
    // 項目のリスト（string[行, 2]: 表示文字列, コード）の編集画面。追加・削除（CanDelete、NotDeleteItems は削除不可）・
    // 上下移動（CanSort）。IsReadOnly なら見るだけ。OK で ListData に編集結果が入る。
    public class FormListEdit : Form
    {
        private readonly DataGridView grid = new DataGridView();
        private readonly Button buttonAdd = new Button();
        private readonly Button buttonDelete = new Button();
        private readonly Button buttonUp = new Button();
        private readonly Button buttonDown = new Button();
        private readonly Button buttonOK = new Button();

        public FormListEdit(DataManager dm_, string fieldName_)
        {
            Text = "リストの編集 " + fieldName_;
            Width = 480;
            Height = 420;
            StartPosition = FormStartPosition.CenterParent;
            NotDeleteItems = new List<string>();
            grid.Dock = DockStyle.Fill;
            // Built-in adding and deleting are off, so every change goes through the buttons,
            // where NotDeleteItems is checked.
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.Columns.Add("C0", "名称");
            grid.Columns.Add("C1", "コード");
            grid.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Right;
            buttons.Width = 100;
            buttons.FlowDirection = FlowDirection.TopDown;
            Button cancel = new Button();
            // The new row gets empty strings and becomes current, so typing starts in its name
            // cell.
            AddButton(buttons, buttonAdd, "追加", (s, e) => { grid.Rows.Add("", ""); grid.CurrentCell = grid.Rows[grid.Rows.Count - 1].Cells[0]; });
            AddButton(buttons, buttonDelete, "削除", (s, e) => DeleteRow());
            AddButton(buttons, buttonUp, "上へ", (s, e) => MoveRow(-1));
            AddButton(buttons, buttonDown, "下へ", (s, e) => MoveRow(1));
            // OK and Cancel get no click handler; their DialogResult closes the modal dialog.
            AddButton(buttons, buttonOK, "OK", null);
            AddButton(buttons, cancel, "キャンセル", null);
            buttonOK.DialogResult = DialogResult.OK;
            cancel.DialogResult = DialogResult.Cancel;
            CancelButton = cancel;
            Controls.Add(grid);
            Controls.Add(buttons);
        }

        private static void AddButton(Control panel_, Button b_, string text_, EventHandler click_)
        {
            b_.Text = text_;
            b_.Width = 90;
            if (click_ != null) b_.Click += click_;
            panel_.Controls.Add(b_);
        }

        public bool IsReadOnly { get; set; }
        public bool CanDelete { get; set; }
        public bool CanSort { get; set; }
        // 削除できない項目（表示文字列）
        public List<string> NotDeleteItems { get; set; }
        public MessageManager MessageMan { get; set; }

        public string[,] ListData
        {
            get
            {
                string[,] list = new string[grid.Rows.Count, 2];
                for (int i = 0; i < grid.Rows.Count; i++)
                {
                    // Empty cells come back as empty strings, so the array holds no null.
                    list[i, 0] = Convert.ToString(grid.Rows[i].Cells[0].Value) ?? string.Empty;
                    list[i, 1] = Convert.ToString(grid.Rows[i].Cells[1].Value) ?? string.Empty;
                }
                return list;
            }
            set
            {
                grid.Rows.Clear();
                for (int i = 0; value != null && i < value.GetLength(0); i++)
                {
                    // A one-column source gets empty codes; a null value leaves the grid empty.
                    grid.Rows.Add(value[i, 0], value.GetLength(1) > 1 ? value[i, 1] : string.Empty);
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The flags are read only here, so they must be set before the form is shown; later
            // changes do not reach the controls.
            grid.ReadOnly = IsReadOnly;
            buttonAdd.Enabled = !IsReadOnly;
            buttonDelete.Enabled = !IsReadOnly && CanDelete;
            buttonUp.Enabled = buttonDown.Enabled = !IsReadOnly && CanSort;
            // In read-only mode OK is disabled, so the dialog can only close with Cancel.
            buttonOK.Enabled = !IsReadOnly;
        }

        // 選んだ行を削除する。削除できない項目なら LAMBDAE001 を出して残す。
        public void DeleteRow()
        {
            if (grid.CurrentRow == null) return;
            string text = Convert.ToString(grid.CurrentRow.Cells[0].Value);
            // Matching is exact and case-sensitive on the name column; without a MessageMan the
            // row is kept with no message.
            if (NotDeleteItems != null && NotDeleteItems.Contains(text))
            {
                if (MessageMan != null) MessageMan.MessageShow("LAMBDAE001");
                return;
            }
            grid.Rows.Remove(grid.CurrentRow);
        }

        private void MoveRow(int delta_)
        {
            if (grid.CurrentRow == null) return;
            int i = grid.CurrentRow.Index;
            int j = i + delta_;
            // Moves past either end, such as Up on row 0, are ignored.
            if (j < 0 || j >= grid.Rows.Count) return;
            DataGridViewRow r = grid.Rows[i];
            // The row object itself is removed and reinserted, keeping its cell values, and the
            // current cell follows it.
            grid.Rows.RemoveAt(i);
            grid.Rows.Insert(j, r);
            grid.CurrentCell = grid.Rows[j].Cells[0];
        }
    }
}
