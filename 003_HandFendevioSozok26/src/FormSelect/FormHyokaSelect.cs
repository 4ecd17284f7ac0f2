/*
 * Lists the rows of an evaluation screen's table by key C1 and lets the user add, delete and
 * reorder them. It raises events so the main form closes dependent screens first and recalculates
 * under the screen ID afterwards.
 */
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26.FormSelect
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     評価明細書（HTOTI1・HSYAK1・HNOUTI・HEIGYO・HHZ000・HTEIKI）の一覧。
    ///     画面の表（ID + "1"、キー C1）の行を選び、追加・削除・上へ・下へで行を変える。
    ///     削除の前に警告の画面と評価の集計画面（36）を閉じさせ、変えたら再計算を立てさせる。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormHyokaSelect : FormListBase
    {
        public delegate void Event_Recalculation(string IsID_);
        public delegate void Event_Hantei_FormClose(int Case_);
        public delegate void Event_Before();

        public event Event_Recalculation Recalculation;
        public event Event_Hantei_FormClose Hantei_FormClose;
        public event Event_Before onEvent_Before;

        /// <summary>
        /// Screen ID without the "1" table suffix; it is what Recalculation receives.
        /// </summary>
        private readonly string IsID;

        /// <summary>
        /// Set only when OK picks a row; 0 when that row's C1 is empty or not an integer.
        /// </summary>
        public int IsC1 { get; private set; }

        /// <param name="C1_">評価明細書の区分（1 HTOTI1 … 6 HTEIKI）</param>
        public FormHyokaSelect(DataManager D_, string id_, int C1_, int index_)
            : base(D_, id_ + "1", string.Empty, index_, "評価明細書の選択（" + id_ + "）")
        {
            IsID = id_;
            IsKeyColumn = "C1";
            // Table_HHZ000 は会社 C1 の HHZ0KN1 の行も表示する
            if (id_ == "HHZ000") IsLinkedTables = new[] { "HHZ0KN1" };
            AddButton("追加", delegate { AddRow(); Changed(); });
            AddButton("削除", delegate
            {
                DataRow row = SelectedRow;
                // Requires a selection and a confirmed delete. onEvent_Before and the close event
                // run before the row is removed, so dependent screens close while the data is
                // still there.
                if (row == null || !ConfirmDelete()) return;
                if (onEvent_Before != null) onEvent_Before();
                if (Hantei_FormClose != null) Hantei_FormClose(36);
                DeleteRow(row);
                Changed();
            });
            AddButton("上へ", delegate { Move(-1); });
            AddButton("下へ", delegate { Move(1); });
        }

        private void Move(int dir_)
        {
            DataRow row = SelectedRow;
            if (row == null) return;
            // The close event is raised even when the row is already at the edge; recalculation is
            // requested only when MoveRow actually moved it.
            if (Hantei_FormClose != null) Hantei_FormClose(36);
            if (MoveRow(row, dir_)) Changed();
        }

        private void Changed()
        {
            if (Recalculation != null) Recalculation(IsID);
        }

        protected override void OnSelect(DataRow row_)
        {
            IsC1 = IntOf(row_, "C1");
        }
    }
}
