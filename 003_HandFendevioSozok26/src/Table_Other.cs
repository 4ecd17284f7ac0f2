/*
 * Declares screens that each pass a null key column and key 0 to SettingOwnTable. The heirs screen
 * and the 第7表 screen also supply a container control. Table_S12000, Table_CRZ310 and Table_CRZ160
 * surface the base CurrentC1 under their own property names, and Table_S12000 also wraps
 * GridMoveFirst.
 */
using System;
using System.Windows.Forms;
using Hand.Fendevio.Lambda;
using Infragistics.Win.UltraWinTabControl;

namespace Hand.Fendevio.Sozok26
{
    /// <summary>相続人: S030S01 の全行</summary>
    public class Table_S030S0 : FormMDIBaseSozok5
    {
        /// <summary>
        /// A SplitContainer is passed where the other screens pass a tab control.
        /// </summary>
        public SplitContainer splitContainer1 = new SplitContainer();
        public Table_S030S0(DataManager D) : base(D) { SettingOwnTable("S030S0", null, 0, splitContainer1); }
    }

    /// <summary>第5表付表: S050F01 の全行（相続税の総額はツールバーの「相続税の総額」で入力する）</summary>
    public class Table_S050F0 : FormMDIBaseSozok
    {
        public Table_S050F0(DataManager D) : base(D) { SettingOwnTable("S050F0", null, 0, null); }
    }

    /// <summary>第7表: S070001 の全行</summary>
    public class Table_S07000 : FormMDIBaseSozok5
    {
        public UltraTabControl ultraTabControl1 = new UltraTabControl();
        public Table_S07000(DataManager D) : base(D) { SettingOwnTable("S07000", null, 0, ultraTabControl1); }
    }

    /// <summary>特例施業対象山林: S084F11 の全行（転記で書き込まれる）</summary>
    public class Table_S084F1 : FormMDIBaseSozok
    {
        public Table_S084F1(DataManager D) : base(D) { SettingOwnTable("S084F1", null, 0, null); }
    }

    /// <summary>特例農地: S120001 の全行</summary>
    public class Table_S12000 : FormMDIBaseSozokNeedCheck1
    {
        /// <summary>
        /// Derives from FormMDIBaseSozokNeedCheck1, as Table_HKIHON does, while the ISANBU and CRZ
        /// screens use FormMDIBaseSozok.
        /// </summary>
        public Table_S12000(DataManager D) : base(D) { SettingOwnTable("S12000", null, 0, null); }

        /// <summary>選択中の行の番号（C1）。行がなければ 0。</summary>
        public Int32 IsNo { get { return CurrentC1(); } }

        /// <summary>最初の入力セルへ移動します。</summary>
        public void MoveFirst()
        {
            GridMoveFirst();
        }
    }

    /// <summary>遺産分割: ISANBU1 の全行（テキストの入出力）</summary>
    public class Table_ISANBU : FormMDIBaseSozok
    {
        public Table_ISANBU(DataManager D) : base(D) { SettingOwnTable("ISANBU", null, 0, null); }
    }

    /// <summary>小規模宅地（受入）: CRZ3101 の全行</summary>
    public class Table_CRZ310 : FormMDIBaseSozok
    {
        public Table_CRZ310(DataManager D) : base(D) { SettingOwnTable("CRZ310", null, 0, null); }

        /// <summary>受入の対象とする行の番号（選択中の行の C1）</summary>
        public Int32 IsCode { get { return CurrentC1(); } }
    }

    /// <summary>小規模宅地（受入）: CRZ1601 の全行</summary>
    public class Table_CRZ160 : FormMDIBaseSozok
    {
        /// <summary>
        /// Matches Table_CRZ310 apart from the screen id, including an IsCode that reads the base
        /// CurrentC1 at each access.
        /// </summary>
        public Table_CRZ160(DataManager D) : base(D) { SettingOwnTable("CRZ160", null, 0, null); }

        /// <summary>受入の対象とする行の番号（選択中の行の C1）</summary>
        public Int32 IsCode { get { return CurrentC1(); } }
    }

    /// <summary>評価の基本情報: HKIHON1 の全行</summary>
    public class Table_HKIHON : FormMDIBaseSozokNeedCheck1
    {
        public Table_HKIHON(DataManager D) : base(D) { SettingOwnTable("HKIHON", null, 0, null); }
    }
}
