/*
 * Base list dialog for company and corporation tables, keyed by C21 with C20 as a second value. No
 * button changes the table itself. Each raises an event with the form id and, except for New, the
 * selected row's C21 and C20, then reloads the list. OK is hidden and Cancel reads as close. Two
 * subclasses fix the table name and caption.
 */
using System;
using System.Data;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok26.FormSelect;

namespace Hand.Fendevio.Sozok26
{
    /// ------------------------------------------------------------------------
    /// <summary>
    ///     会社・法人の一覧（S082A01 / S085A01、行のキー C21・C20）の基本クラス。
    ///     新規・変更・削除・上へ・下へは行を変えず、イベントで FormMain に渡す
    ///     （FormMain が作業表を作り、登録画面を出し、_POST で書き込む）。その後一覧を読み直す。
    /// </summary>
    /// ------------------------------------------------------------------------
    public class FormKaisyaSelectBase : FormListBase
    {
        public delegate void Event_ButtonNewClick(string FormName_);
        public delegate void Event_ButtonChangeClick(string FormName_, int C21_, int C20_);
        public delegate void Event_ButtonDeleteClick(string FormName_, int C21_, int C20_);
        public delegate void Event_ButtonUpClick(string FormName_, int C21_, int C20_);
        public delegate void Event_ButtonDownClick(string FormName_, int C21_, int C20_);

        public event Event_ButtonNewClick ButtonNewClick;
        public event Event_ButtonChangeClick ButtonChangeClick;
        public event Event_ButtonDeleteClick ButtonDeleteClick;
        public event Event_ButtonUpClick ButtonUpClick;
        public event Event_ButtonDownClick ButtonDownClick;

        protected readonly string IsID;

        /// <param name="check_">作成のもとになる行があるか（「この帳票を作成する」を選べる）</param>
        /// <param name="enable_">帳票を作成する設定か</param>
        protected FormKaisyaSelectBase(DataManager dm_, string table_, string id_, bool check_, bool enable_, string caption_)
            : base(dm_, table_, string.Empty, 0, caption_)
        {
            IsID = id_;
            // C21 is given to the base as the key column, the same value Raise passes as C21_.
            IsKeyColumn = "C21";
            if (id_ != "TEZ000")
            {
                // The param docs above describe the two flags: check_ is whether a source row
                // exists, enable_ is whether the form is to be made.
                CheckMake(id_, enable_, check_);
            }
            AddButton("新規", delegate
            {
                // The count before raising detects whether the handler added a row. If the
                // reloaded list has more rows, the last grid row is selected and checkMake is
                // enabled; for example, 2 rows before and 3 after selects index 2.
                int before = Table.Select().Length;
                if (ButtonNewClick != null) ButtonNewClick(IsID);
                Reload();
                if (Table.Select().Length > before)
                {
                    SelectIndex(grid.Rows.Count - 1);
                    if (checkMake != null) checkMake.Enabled = true;
                }
            });
            AddButton("変更", delegate { Raise(ButtonChangeClick); });
            AddButton("削除", delegate
            {
                // Deleting needs a selected row and a confirmation; Raise checks the selection
                // again.
                if (SelectedRow != null && ConfirmDelete()) Raise(ButtonDeleteClick);
            });
            AddButton("上へ", delegate { Raise(ButtonUpClick); });
            AddButton("下へ", delegate { Raise(ButtonDownClick); });
            // 一覧は選んで返すものではないので、閉じるだけ
            buttonOK.Visible = false;
            buttonCancel.Text = "閉じる";
        }

        /// <summary>選んだ行のキーでイベントを出し、一覧を読み直す（行は同じキーを選び直す）</summary>
        private void Raise(Delegate handler_)
        {
            // The keys are read before the handler runs, since Reload replaces the rows.
            DataRow row = SelectedRow;
            if (row == null || handler_ == null) return;
            // DynamicInvoke fits all four event types, which share this (string, int, int) shape.
            handler_.DynamicInvoke(IsID, IntOf(row, "C21"), IntOf(row, "C20"));
            // The list is reloaded even when the handler made no change.
            Reload();
        }
    }

    /// <summary>認定承継会社の一覧（S082A01）</summary>
    public class FormSyokeKaisyaSelect : FormKaisyaSelectBase
    {
        public FormSyokeKaisyaSelect(DataManager dm_, string id_, bool check_, bool enable_)
            : base(dm_, "S082A01", id_, check_, enable_, "認定承継会社の選択")
        {
        }
    }

    /// <summary>認定医療法人の一覧（S085A01）</summary>
    public class FormNinteiIryoHojinSelect : FormKaisyaSelectBase
    {
        public FormNinteiIryoHojinSelect(DataManager dm_, string id_, bool check_, bool enable_)
            : base(dm_, "S085A01", id_, check_, enable_, "認定医療法人の選択")
        {
        }
    }
}
