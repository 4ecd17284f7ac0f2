/*
 * Two list dialogs built on FormListBase's add, delete and move helpers: one over Z000001 and one
 * over KSB0101. The Z000001 list raises Before_Click before each change so listeners can act while
 * the data is still unchanged, passing 1 for delete and 0 for add and move. The KSB0101 list
 * changes rows without any notice. Both keep the C1 and C2 of the selected row.
 */
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26.FormSelect
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     贈与税の申告（Z000001）の一覧。追加・削除・上へ・下へで行を変える前に
    ///     Before_Click を出す（削除は出国・帰国の画面にも関わるので条件 1）。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormZSozokSelect : FormListBase
    {
        /// <summary>
        /// The argument is 0 for add and move, and 1 for delete.
        /// </summary>
        public delegate void Event_Before_Click(int Jyoken_);
        public event Event_Before_Click Before_Click;

        public int IsSelectC1 { get; private set; }
        public int IsSelectC2 { get; private set; }

        public FormZSozokSelect(DataManager dm_, int index_)
            : base(dm_, "Z000001", string.Empty, index_, "贈与税の申告の選択")
        {
            // Table_Z00000 は人番号 C2 の KSA0101・KSA0102 の行も表示する
            IsLinkedTables = new[] { "KSA0101", "KSA0102" };
            AddButton("追加", delegate { Raise(0); AddRow(); });
            AddButton("削除", delegate
            {
                DataRow row = SelectedRow;
                // Nothing is raised when no row is selected or the user declines, so listeners
                // hear of a delete only when it goes ahead.
                if (row == null || !ConfirmDelete()) return;
                // The event is raised before DeleteRow, so handlers still see the row.
                Raise(1);
                DeleteRow(row);
            });
            // The move buttons do nothing without a selection; as with add, the event comes before
            // the change.
            AddButton("上へ", delegate { if (SelectedRow != null) { Raise(0); MoveRow(SelectedRow, -1); } });
            AddButton("下へ", delegate { if (SelectedRow != null) { Raise(0); MoveRow(SelectedRow, 1); } });
        }

        private void Raise(int jyoken_)
        {
            if (Before_Click != null) Before_Click(jyoken_);
        }

        protected override void OnSelect(DataRow row_)
        {
            // Both values stay 0 until the list reports a selection.
            IsSelectC1 = IntOf(row_, "C1");
            IsSelectC2 = IntOf(row_, "C2");
        }
    }

    /// ------------------------------------------------------------------------
    /// <summary>
    ///     出国・帰国（KSB0101）の一覧。追加・削除・上へ・下へで行を変える。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormBSozokSelect : FormListBase
    {
        public int IsSelectC1 { get; private set; }
        public int IsSelectC2 { get; private set; }

        public FormBSozokSelect(DataManager dm_, int index_)
            : base(dm_, "KSB0101", string.Empty, index_, "出国・帰国の選択")
        {
            AddButton("追加", delegate { AddRow(); });
            AddButton("削除", delegate { if (SelectedRow != null && ConfirmDelete()) DeleteRow(SelectedRow); });
            AddButton("上へ", delegate { if (SelectedRow != null) MoveRow(SelectedRow, -1); });
            AddButton("下へ", delegate { if (SelectedRow != null) MoveRow(SelectedRow, 1); });
        }

        protected override void OnSelect(DataRow row_)
        {
            IsSelectC1 = IntOf(row_, "C1");
            IsSelectC2 = IntOf(row_, "C2");
        }
    }
}
