/*
 * Lists the SELECT1 rows of one form kind (filter on C1), sorted and keyed by C2, and returns the
 * chosen C2 as text in IsNo. New asks the owner through ButtonNewClick to create a row. It then
 * reloads, selects the returned number, enables making and fires Recalculation. Toggling the make
 * checkbox also fires Recalculation. For S11F21 and S11F40, an extra button returns "-99" without
 * a row.
 */
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26.FormSelect
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     第11表付表（S11F21・S11F23・S11F40）の一覧：SELECT1 の帳票区分 C1 の行（No は C2）。
    ///     OK は選んだ行の No を IsNo に、「財産の明細」は "-99" を返す（S11F21・S11F40）。
    ///     新規は ButtonNewClick（選択画面）が作った No の行を選ぶ。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormZaisanSelect : FormListBase
    {
        public delegate void Event_Recalculation(string IsID_);
        public delegate string Event_ButtonNewClick(string IsID_, int IsC1_, bool NoSelect_);

        public event Event_Recalculation Recalculation;
        public event Event_ButtonNewClick ButtonNewClick;

        private readonly string IsID;
        private readonly int IsC1;

        public string IsNo { get; private set; }

        /// <param name="enable_">作成のもとになる行があるか（「この帳票を作成する」を選べる）</param>
        /// <param name="check_">帳票を作成する設定か</param>
        public FormZaisanSelect(DataManager dm_, string id_, int C1_, bool enable_, bool check_, int index_)
            : base(dm_, "SELECT1", "C1=" + C1_.ToString(), index_, "財産の選択（" + id_ + "）")
        {
            IsID = id_;
            IsC1 = C1_;
            // IsNo stays empty until a row is selected or a button sets it, so the caller can tell
            // that nothing was chosen.
            IsNo = string.Empty;
            IsSortColumn = "C2";
            // Keying by C2 is what lets SelectKey find the row named by the number ButtonNewClick
            // returns.
            IsKeyColumn = "C2";
            CheckMake(id_, check_, enable_);
            AddButton("新規", delegate { ExecNew(); });
            if (id_ == "S11F21" || id_ == "S11F40")
            {
                AddButton("財産の明細", delegate
                {
                    IsNo = "-99";
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                });
            }
        }

        private void ExecNew()
        {
            if (ButtonNewClick == null) return;
            // The owner returns the new number as text; null or empty means nothing was created.
            string no = ButtonNewClick(IsID, IsC1, false);
            // The list reloads even when nothing was returned, so it shows whatever the handler
            // changed.
            Reload();
            if (!string.IsNullOrEmpty(no))
            {
                int n;
                // A non-numeric return skips the selection but still enables making and
                // recalculates.
                if (int.TryParse(no, out n)) SelectKey(n);
                // 行ができたので帳票を作成できる
                if (!checkMake.Enabled)
                {
                    // If the checkbox was disabled because there were no rows, the new row enables
                    // it and also checks it.
                    checkMake.Enabled = true;
                    checkMake.Checked = true;
                }
                if (Recalculation != null) Recalculation(IsID);
            }
        }

        protected override void OnMakeChanged()
        {
            if (Recalculation != null) Recalculation(IsID);
        }

        protected override void OnSelect(DataRow row_)
        {
            // The number comes from C2 as text, e.g. 3 becomes "3".
            IsNo = IntOf(row_, "C2").ToString();
        }
    }
}
