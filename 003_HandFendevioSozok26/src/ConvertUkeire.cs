/*
 * Copies chosen assets into the S084F11 table through the shared WSELTB1 selection work.
 * MakeConvertDefultDataS084F fills the work with kind 5 rows, one per asset, and marks those
 * already present in S084F11. PostS084F then adds rows for newly selected assets and removes rows
 * for deselected ones.
 */
using System.Data;
using Hand.Fendevio.Lambda;

namespace Hand.Fendevio.Sozok26
{
    /// <summary>
    /// 他の表からの転記
    /// </summary>
    public static class ConvertUkeire
    {
        /// <summary>転記の選択ワーク（WSELTB1）の区分</summary>
        public const int KubunS084F = 5;

        /// <summary>
        /// 特例施業対象山林の転記の初期データ：全財産を WSELTB1（C1=5）に並べ、既に S084F11 にある財産（C3）を選択済みにする。
        /// </summary>
        public static void MakeConvertDefultDataS084F(DataManager dm_)
        {
            CalculateDefault.MakeWorkTable_WSELTB1(dm_, "S084F1", 0, KubunS084F);
        }

        /// <summary>
        /// 転記：WSELTB1（C1=5）で選択した財産が S084F11 になければ行（C1 行番号、C3 財産番号、C4 財産の表示）を足し、
        /// 選択を外した財産の行を消す。
        /// </summary>
        public static void PostS084F(DataManager dm_)
        {
            DataTable t = dm_.T.Tables["S084F11"];
            // Processed in VIEWIDX order, so new rows get C1 numbers in list order; selected
            // assets already present are left unchanged.
            foreach (DataRow s in dm_.T.Tables["WSELTB1"].Select("C1=" + KubunS084F.ToString(), "VIEWIDX"))
            {
                int asset = CalculateDefault.Int(s, "C3");
                DataRow[] rows = t.Select("C3=" + asset.ToString());
                if (CalculateDefault.Bool(s, "C4") && rows.Length == 0)
                {
                    DataRow n = t.NewRow();
                    CalculateDefault.Set(n, "C1", CalculateDefault.Next(t, "C1"));
                    CalculateDefault.Set(n, "C3", asset);
                    // The display text is the one captured in the work, not read again from
                    // SZAIRI1.
                    CalculateDefault.Set(n, "C4", s["C5"]);
                    CalculateDefault.Set(n, "VIEWIDX", CalculateDefault.Next(t, "VIEWIDX"));
                    t.Rows.Add(n);
                }
                else if (!CalculateDefault.Bool(s, "C4"))
                {
                    foreach (DataRow r in rows)
                    {
                        t.Rows.Remove(r);
                    }
                }
            }
            // Set even when nothing changed.
            dm_.Modified = true;
        }
    }
}
