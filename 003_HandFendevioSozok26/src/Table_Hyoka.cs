/*
 * Declares thin input-screen classes. Each constructor passes a screen id, a key column (C1 or
 * C2), the caller's key value and an optional tab control to the base SettingOwnTable.
 * Table_HHZ000 and Table_Z00000 also call AddGridPages with further table names and expose the
 * base SelectedTab as IsSelectTab.
 */
using System;
using Hand.Fendevio.Lambda;
using Infragistics.Win.UltraWinTabControl;

namespace Hand.Fendevio.Sozok26
{
    /// <summary>［特定納税猶予分］取得財産（土地等の明細）: HTOTI11 の C1 の行</summary>
    public class Table_HTOTI1 : FormMDIBaseSozok5
    {
        /// <summary>
        /// Field initializers run before the base constructor, so this control already exists when
        /// the constructor body passes it to SettingOwnTable.
        /// </summary>
        public UltraTabControl ultraTabControl1 = new UltraTabControl();
        public Table_HTOTI1(DataManager D, Int32 C1_) : base(D) { SettingOwnTable("HTOTI1", "C1", C1_, ultraTabControl1); }
    }

    /// <summary>［特定納税猶予分］取得財産（その他の財産の明細）</summary>
    public class Table_HSYAK1 : FormMDIBaseSozok5
    {
        /// <summary>
        /// Passing null as the last argument gives this screen no tab control.
        /// </summary>
        public Table_HSYAK1(DataManager D, Int32 C1_) : base(D) { SettingOwnTable("HSYAK1", "C1", C1_, null); }
    }

    /// <summary>［特定納税猶予分］特例農地等の明細</summary>
    public class Table_HNOUTI : FormMDIBaseSozok5
    {
        public Table_HNOUTI(DataManager D, Int32 C1_) : base(D) { SettingOwnTable("HNOUTI", "C1", C1_, null); }
    }

    /// <summary>［特定納税猶予分］取得財産の明細（特定非上場株式等）</summary>
    public class Table_HEIGYO : FormMDIBaseSozok5
    {
        public Table_HEIGYO(DataManager D, Int32 C1_) : base(D) { SettingOwnTable("HEIGYO", "C1", C1_, null); }
    }

    /// <summary>［特定納税猶予分・一般分］判定（取引相場のない株式）: HHZ0001 と HHZ0KN1 の会社 C1 の行</summary>
    public class Table_HHZ000 : FormMDIBaseSozok5
    {
        public UltraTabControl ultraTabControl1 = new UltraTabControl();
        public Table_HHZ000(DataManager D, Int32 C1_)
            : base(D)
        {
            // The HHZ0KN1 pages are added only after this screen's own table and tab control have
            // been handed to the base.
            SettingOwnTable("HHZ000", "C1", C1_, ultraTabControl1);
            // 取引相場のない株式（HHZ0KN）の帳票の行（C21～C29 は印刷する表）
            AddGridPages("HHZ0KN1");
        }

        /// <summary>選択中のタブ（ヘルプの頁とメニューの選択に使う）</summary>
        public int IsSelectTab { get { return SelectedTab; } }
    }

    /// <summary>［特例・法定相続分を超えない財産］判定</summary>
    public class Table_HTEIKI : FormMDIBaseSozok5
    {
        public Table_HTEIKI(DataManager D, Int32 C1_) : base(D) { SettingOwnTable("HTEIKI", "C1", C1_, null); }
    }

    /// <summary>贈与税 第１表～第１１・１１の２表: Z000001・KSA0101・KSA0102 の人 C2 の行</summary>
    public class Table_Z00000 : FormMDIBaseSozok5
    {
        private UltraTabControl ultraTabControl1 = new UltraTabControl();
        public Table_Z00000(DataManager D, Int32 C2_)
            : base(D)
        {
            // This screen is keyed by the person number C2, unlike the C1-keyed screens above.
            // KSA0101 is added before KSA0102.
            SettingOwnTable("Z00000", "C2", C2_, ultraTabControl1);
            // 贈与税の申告書（KSA010）の行と、その明細（C5 行番号）
            AddGridPages("KSA0101");
            AddGridPages("KSA0102");
        }

        /// <summary>選択中のタブ（ヘルプの頁に使う）</summary>
        public int IsSelectTab { get { return SelectedTab; } }
    }

    /// <summary>出国・帰国: KSB0101 の人 C2 の行</summary>
    public class Table_KSB010 : FormMDIBaseSozok5
    {
        public Table_KSB010(DataManager D, Int32 C2_) : base(D) { SettingOwnTable("KSB010", "C2", C2_, null); }
    }
}
