using System;
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26
{
    /// <summary>
    ///     第11表付表2の3（一の宅地等）: 財産 C1 を代表とする一の宅地等（S11F231 の同じ C232）の行。
    ///     記録は SELECT1 の C1=2 を移動する。
    /// </summary>
    public class Table_S11F23 : FormMDIBaseSozokNeedCheck
    {
        public Table_S11F23(DataManager D, Int32 C1_)
            : base(D)
        {
            SettingTable("S11F231", "C232", C1_, null, null);
            SettingKeyList("S11F23", "SELECT1", "C1=2", "C4", "C3");
        }

        /// <summary>代表の財産番号（S11F231.C1）</summary>
        public Int32 IsC1 { get { return IsKey; } }

        /// <summary>一の宅地等の番号: 財産 IsC1 の行（代表 C231=1 を優先）の C232</summary>
        public Int32 IsC232
        {
            get
            {
                DataRow[] rows = D.T.Tables["S11F231"].Select("C1=" + IsKey.ToString(), "C231 DESC");
                return rows.Length == 0 ? 0 : Convert.ToInt32(rows[0]["C232"]);
            }
        }

        protected override int GridKeyValue
        {
            get { return IsC232; }
        }
    }

    /// <summary>第11表付表4（特定計画山林）: S11F401 の財産番号 C1 の行。記録は SELECT1 の C1=3 を移動する。</summary>
    public class Table_S11F40 : FormMDIBaseSozokNeedCheck
    {
        public Table_S11F40(DataManager D, Int32 C1_)
            : base(D)
        {
            SettingTable("S11F401", "C1", C1_, null, null);
            SettingKeyList("S11F40", "SELECT1", "C1=3", "C4", "C3");
        }
    }
}
