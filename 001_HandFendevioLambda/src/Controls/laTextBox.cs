/*
 * Input controls that either act as a RowList's cell editor (when Owner is set) or stand alone,
 * bound to one DataItem; the InputKeys helpers hold the key routing and value commit they share.
 * With an Owner, move keys are claimed as input keys, so OnKeyDown hands them to the RowList
 * through EditorKeyDown, and leaving the control asks the RowList to commit. Without one, leaving
 * writes Text into the item's S. The Insert key flips the overwrite mode shared by all forms, and
 * laTextBox reads that flag as characters are typed.
 */
using System.Windows.Forms;

namespace Hand.Fendevio.Lambda.Controls
{
    // 入力コントロール（RowList のエディタ、または項目に直接結び付いた入力欄）
    public interface IInputCompo
    {
        Cell Cell { get; set; }
        DataItem DataItem { get; set; }
        int CurrentRecordNum { get; set; }
        bool IsInput { get; set; }
        // 入力中の値をデータに書き込む
        void LeaveCell();
    }

    // エディタのキー処理の共通部分
    internal static class InputKeys
    {
        // セル移動のキー（Tab / Enter / 上下）
        internal static bool IsMoveKey(Keys key_)
        {
            // Masking with KeyCode drops the modifier bits, so Shift+Tab or Ctrl+Enter still count
            // as move keys.
            Keys k = key_ & Keys.KeyCode;
            return k == Keys.Tab || k == Keys.Return || k == Keys.Up || k == Keys.Down;
        }

        // RowList のエディタならキーを RowList に渡す。Insert は上書きモードを切り替える。
        internal static void KeyDown(Control c_, RowList owner_, KeyEventArgs e_)
        {
            // Insert is checked before the owner, so it toggles overwrite mode for a stand-alone
            // control too; marking it Handled keeps the base control from acting on it.
            if (e_.KeyCode == Keys.Insert)
            {
                FormMDIBase.ToggleOverWrite(c_.FindForm() as FormMDIBase);
                e_.Handled = true;
            }
            else if (owner_ != null)
            {
                owner_.EditorKeyDown(e_);
            }
        }

        /// <summary>
        /// A RowList owner commits the editor itself; otherwise the text goes through S, which
        /// raises the calculate event. That write happens only when the text differs and the box is
        /// not read-only.
        /// </summary>
        internal static void LeaveCell(Control c_, RowList owner_, DataItem item_)
        {
            if (owner_ != null)
            {
                owner_.CommitEditor();
            }
            else if (item_ != null && !(c_ is TextBox && ((TextBox)c_).ReadOnly) && item_.S != c_.Text)
            {
                item_.S = c_.Text;
            }
        }
    }

    public class laTextBox : TextBox, IInputCompo
    {
        public Cell Cell { get; set; }
        public DataItem DataItem { get; set; }
        public int CurrentRecordNum { get; set; }
        public bool IsInput { get; set; }
        internal RowList Owner { get; set; }

        public void LeaveCell()
        {
            InputKeys.LeaveCell(this, Owner, DataItem);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Claiming move keys as input keys stops Tab, Enter and the arrows from being taken
            // for dialog navigation before OnKeyDown sees them; this applies only when a RowList
            // hosts the control.
            return (Owner != null && InputKeys.IsMoveKey(keyData)) || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            InputKeys.KeyDown(this, Owner, e);
            // A key the helper marked Handled (Insert, or one the RowList consumed) never reaches
            // the TextBox's own handling.
            if (!e.Handled) base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // 上書きモードでは次の1文字を置き換える
            if (FormMDIBase.IsOverWrite && !ReadOnly && !char.IsControl(e.KeyChar) && SelectionLength == 0 && SelectionStart < TextLength)
            {
                // Selecting the next character makes the typed one replace it, e.g. text "abc",
                // caret at 1, typing "x" gives "axc"; at the end of the text or with a selection,
                // normal insertion is kept.
                SelectionLength = 1;
            }
            base.OnKeyPress(e);
        }

        protected override void OnLeave(System.EventArgs e)
        {
            base.OnLeave(e);
            // The write comes after base.OnLeave, so Leave event handlers run before the value is
            // stored.
            LeaveCell();
        }
    }

    public class laComboBox : ComboBox, IInputCompo
    {
        public Cell Cell { get; set; }
        public DataItem DataItem { get; set; }
        public int CurrentRecordNum { get; set; }
        public bool IsInput { get; set; }
        // true なら候補を選んでもすぐには書き込まず、セルを離れるときに書き込む
        public bool IsNoChangeBeforeCalc { get; set; }
        internal RowList Owner { get; set; }
        /// <summary>
        /// While true, committed selections are not written to the data.
        /// </summary>
        internal bool Filling { get; set; }

        public void LeaveCell()
        {
            InputKeys.LeaveCell(this, Owner, DataItem);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return (Owner != null && InputKeys.IsMoveKey(keyData)) || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // 一覧を開いている間の上下は候補の選択
            if (!(DroppedDown && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)))
            {
                InputKeys.KeyDown(this, Owner, e);
            }
            if (!e.Handled) base.OnKeyDown(e);
        }

        protected override void OnSelectionChangeCommitted(System.EventArgs e)
        {
            base.OnSelectionChangeCommitted(e);
            // A committed pick is copied into Text and written at once, so the calculation follows
            // the choice without waiting for focus to leave; SelectedIndex -1 means nothing was
            // chosen and is ignored.
            if (!IsNoChangeBeforeCalc && !Filling && SelectedIndex >= 0)
            {
                Text = (string)Items[SelectedIndex];
                LeaveCell();
            }
        }

        protected override void OnLeave(System.EventArgs e)
        {
            base.OnLeave(e);
            LeaveCell();
        }
    }
}
