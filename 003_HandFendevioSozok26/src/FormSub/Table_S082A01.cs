/*
 * Three dialogs built on FormSubEditBase. Two edit all WS082A01 or WS085A01 work rows in VIEWIDX
 * order, with a list prefix and a read-only C21, and allow no adding or deleting. The third shows
 * the WSELTB1 rows of kubun ConvertUkeire.KubunS084F; its OK button, relabelled 転記, calls
 * ConvertUkeire.PostS084F and then CalculateDefault.WSELTB1_Clear.
 */
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26.FormSub
{
    /// <summary>認定承継会社の登録：ワーク行（WS082A01）を編集する。OK の後 FormMain が S082A0_POST で書き込む。</summary>
    public class Table_S082A01 : FormSubEditBase
    {
        public Table_S082A01(DataManager D)
            : base(D)
        {
            // An empty filter shows every row of the work table.
            SettingWork("WS082A01", string.Empty, "VIEWIDX", "S082A0", null, "C21");
        }
    }

    /// <summary>認定医療法人の登録：ワーク行（WS085A01）を編集する。OK の後 FormMain が S085A0_POST で書き込む。</summary>
    public class Table_S085A01 : FormSubEditBase
    {
        public Table_S085A01(DataManager D)
            : base(D)
        {
            SettingWork("WS085A01", string.Empty, "VIEWIDX", "S085A0", null, "C21");
        }
    }

    /// <summary>
    ///     特例施業対象山林の転記：財産（WSELTB1 の区分 5、ConvertUkeire が作る）に選択を付け、
    ///     OK で ConvertUkeire.PostS084F が S084F11 に転記する。
    /// </summary>
    public class Table_S084F1S : FormSubEditBase
    {
        public Table_S084F1S(DataManager D)
            : base(D)
        {
            buttonOK.Text = "転記";
            // Rows cannot be added or deleted, and C1, C2, C3 and C5 cannot be edited, so only the
            // remaining columns such as a selection can change.
            SettingWork("WSELTB1", "C1=" + ConvertUkeire.KubunS084F.ToString(), "VIEWIDX", null, null, "C1", "C2", "C3", "C5");
        }

        protected override bool OnOK()
        {
            // OnOK runs after ExecOK has committed the grid, and runs even when nothing changed.
            // The post happens before WSELTB1_Clear.
            ConvertUkeire.PostS084F(D);
            CalculateDefault.WSELTB1_Clear(D);
            return true;
        }
    }
}
