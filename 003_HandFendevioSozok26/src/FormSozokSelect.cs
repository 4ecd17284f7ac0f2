/*
 * Lists KSOZK11 rows so the user can pick a person; choosing a row stores its C2 in IsC2. The Copy
 * and Paste buttons pass the dialog id and the selected row's C2 to the EventCopy and EventPaste
 * handlers supplied by the caller. Paste starts disabled and is enabled by the first copy made in
 * this dialog.
 */
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok26.FormSelect;

namespace Hand.Fendevio.Sozok26
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     添付書類（KZDIRS・KZTPS1・KZTPS2・KZDIRZ・KZTPZ1・KZTPZ2）の人の一覧（KSOZK11）。
    ///     OK は選んだ人の番号 C2 を IsC2 に返す。コピーは選んだ人の書類を覚え、
    ///     貼付けは選んだ人に書き込む（EventCopy / EventPaste、FormMain が CalculateCommon を渡す）。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormSozokSelect : FormListBase
    {
        public delegate void ExecCopy(DataManager D_, string id_, int C2_);
        public delegate void ExecPaste(DataManager D_, string id_, int C2_);

        public ExecCopy EventCopy;
        public ExecPaste EventPaste;

        /// <summary>
        /// Dialog id passed unchanged to both handlers, so a copy and a paste made in the same
        /// dialog refer to the same document set.
        /// </summary>
        private readonly string IsID;
        private readonly System.Windows.Forms.Button buttonPaste;

        public int IsC2 { get; private set; }

        public FormSozokSelect(DataManager dm_, string id_, int index_)
            : base(dm_, "KSOZK11", string.Empty, index_, "添付書類の対象者の選択（" + id_ + "）")
        {
            IsID = id_;
            AddButton("コピー", delegate
            {
                // Nothing happens without a selected row or a handler, and Paste then stays
                // disabled.
                if (SelectedRow == null || EventCopy == null) return;
                EventCopy(D, IsID, IntOf(SelectedRow, "C2"));
                buttonPaste.Enabled = true;
            });
            buttonPaste = AddButton("貼付け", delegate
            {
                if (SelectedRow == null || EventPaste == null) return;
                EventPaste(D, IsID, IntOf(SelectedRow, "C2"));
                // The data is marked modified only after the paste handler returns.
                D.Modified = true;
            });
            buttonPaste.Enabled = false;
        }

        protected override void OnSelect(DataRow row_)
        {
            // OnSelect: the chosen row's C2 becomes the result read by the caller after the dialog
            // closes.
            IsC2 = IntOf(row_, "C2");
        }
    }
}
