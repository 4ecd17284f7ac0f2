/*
 * Declares input screens keyed by person number C2, plus the decedent screen keyed by both C1 and
 * C2. The first three switch IsGridRowEdit off before configuring their table. The other six pass
 * KSOZK11 as an extra argument to SettingOwnTable, and four of those supply a Windows Forms
 * TabControl.
 */
using System;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26
{
    /// <summary>計算対象者入力（確定申告）: KSOZK11 の人 C2 の行</summary>
    public class Table_KSOZK1 : FormMDIBaseSozokNeedCheck
    {
        public Table_KSOZK1(DataManager D, Int32 C2_)
            : base(D)
        {
            // The flag is set first, so it already holds while SettingOwnTable runs.
            IsGridRowEdit = false;
            SettingOwnTable("KSOZK1", "C2", C2_, null);
        }
    }

    /// <summary>計算対象者入力（確定以外）: KSOZK11 の人 C2 の行</summary>
    public class Table_KSOZK2 : FormMDIBaseSozokNeedCheck
    {
        public Table_KSOZK2(DataManager D, Int32 C2_)
            : base(D)
        {
            IsGridRowEdit = false;
            // Uses the same screen id, KSOZK1, as Table_KSOZK1, so the two classes differ only in
            // their type name.
            SettingOwnTable("KSOZK1", "C2", C2_, null);
        }
    }

    /// <summary>被相続人入力: KZYUZO1 の C1, C2 の行</summary>
    public class Table_KZYUZO : FormMDIBaseSozokNeedCheck
    {
        public Table_KZYUZO(DataManager D, Int32 C1_, Int32 C2_)
            : base(D)
        {
            IsGridRowEdit = false;
            // SettingTable takes key column C2 and a row filter on C1; for example, C1_ of 3 gives
            // "C1=3". SettingKeyList receives the same filter together with VIEWIDX and C2.
            SettingTable("KZYUZO1", "C2", C2_, "C1=" + C1_.ToString(), null);
            SettingKeyList("KZYUZO", "KZYUZO1", "C1=" + C1_.ToString(), "VIEWIDX", "C2");
        }
    }

    public class Table_KZDIRS : FormMDIBaseSozok5
    {
        /// <summary>
        /// KSOZK11 is the extra argument that this screen and the five below all pass.
        /// </summary>
        public Table_KZDIRS(DataManager D, Int32 C2_) : base(D) { SettingOwnTable("KZDIRS", "C2", C2_, null, "KSOZK11"); }
    }

    public class Table_KZDIRZ : FormMDIBaseSozok5
    {
        public Table_KZDIRZ(DataManager D, Int32 C2_) : base(D) { SettingOwnTable("KZDIRZ", "C2", C2_, null, "KSOZK11"); }
    }

    public class Table_KZTPS1 : FormMDIBaseSozok5
    {
        public TabControl tabControl1 = new TabControl();
        public Table_KZTPS1(DataManager D, Int32 C2_) : base(D) { SettingOwnTable("KZTPS1", "C2", C2_, tabControl1, "KSOZK11"); }
    }

    public class Table_KZTPS2 : FormMDIBaseSozok5
    {
        public TabControl tabControl1 = new TabControl();
        public Table_KZTPS2(DataManager D, Int32 C2_) : base(D) { SettingOwnTable("KZTPS2", "C2", C2_, tabControl1, "KSOZK11"); }
    }

    public class Table_KZTPZ1 : FormMDIBaseSozok5
    {
        public TabControl tabControl1 = new TabControl();
        public Table_KZTPZ1(DataManager D, Int32 C2_) : base(D) { SettingOwnTable("KZTPZ1", "C2", C2_, tabControl1, "KSOZK11"); }
    }

    public class Table_KZTPZ2 : FormMDIBaseSozok5
    {
        public TabControl tabControl1 = new TabControl();
        public Table_KZTPZ2(DataManager D, Int32 C2_) : base(D) { SettingOwnTable("KZTPZ2", "C2", C2_, tabControl1, "KSOZK11"); }
    }
}
