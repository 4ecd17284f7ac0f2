/*
 * Declares the screens for the 認定承継会社 and 認定医療法人 forms and the summary table; every constructor
 * passes a null key column and key 0 to SettingOwnTable. The establishment screens, the merger
 * screens and Table_TEZ000 derive from FormMDIBaseSozokNeedCheck1. The split, organization-change
 * and share-transfer screens derive from FormMDIBaseSozok.
 */
using Hand.Fendevio.Lambda;
using Infragistics.Win.UltraWinTabControl;

namespace Hand.Fendevio.Sozok26
{
    /// <summary>認定承継会社の設立（第8の2表）: S082001 の全行</summary>
    public class Table_S08200 : FormMDIBaseSozokNeedCheck1
    {
        public Table_S08200(DataManager D) : base(D) { SettingOwnTable("S08200", null, 0, null); }
    }

    /// <summary>認定承継会社の合併</summary>
    public class Table_S082S0 : FormMDIBaseSozokNeedCheck1
    {
        public Table_S082S0(DataManager D) : base(D) { SettingOwnTable("S082S0", null, 0, null); }
    }

    /// <summary>認定承継会社の分割（付表3 第1号様式）</summary>
    public class Table_S082F1 : FormMDIBaseSozok
    {
        public Table_S082F1(DataManager D) : base(D) { SettingOwnTable("S082F1", null, 0, null); }
    }

    /// <summary>認定承継会社の組織変更（付表3 第2号様式）</summary>
    public class Table_S082F2 : FormMDIBaseSozok
    {
        public Table_S082F2(DataManager D) : base(D) { SettingOwnTable("S082F2", null, 0, null); }
    }

    /// <summary>認定承継会社の株式移転（付表3 第3号様式）</summary>
    public class Table_S082F3 : FormMDIBaseSozok
    {
        public Table_S082F3(DataManager D) : base(D) { SettingOwnTable("S082F3", null, 0, null); }
    }

    /// <summary>認定医療法人の設立（第8の4表）</summary>
    public class Table_S08500 : FormMDIBaseSozokNeedCheck1
    {
        public Table_S08500(DataManager D) : base(D) { SettingOwnTable("S08500", null, 0, null); }
    }

    /// <summary>認定医療法人の合併</summary>
    public class Table_S085S0 : FormMDIBaseSozokNeedCheck1
    {
        public Table_S085S0(DataManager D) : base(D) { SettingOwnTable("S085S0", null, 0, null); }
    }

    /// <summary>認定医療法人の分割</summary>
    public class Table_S085F1 : FormMDIBaseSozok
    {
        public Table_S085F1(DataManager D) : base(D) { SettingOwnTable("S085F1", null, 0, null); }
    }

    /// <summary>総括表: TEZ0001 の全行</summary>
    public class Table_TEZ000 : FormMDIBaseSozokNeedCheck1
    {
        private UltraTabControl ultraTabControl1 = new UltraTabControl();
        /// <summary>
        /// This is the only screen in the file that supplies a tab control, and IsSelectTab exposes
        /// the base SelectedTab for it.
        /// </summary>
        public Table_TEZ000(DataManager D) : base(D) { SettingOwnTable("TEZ000", null, 0, ultraTabControl1); }

        /// <summary>選択中のタブ（ヘルプの頁とメニューの選択に使う）</summary>
        public int IsSelectTab { get { return SelectedTab; } }
    }
}
