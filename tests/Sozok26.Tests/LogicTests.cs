/*
 * Checks the land rate lookups in SozokCommonCls and the table-writing logic built on DataManager.
 * LandRateTests passes district names and measurements on both sides of each class boundary, plus
 * districts that match no row and give 0 or an empty class. LogicTests uses the full
 * DenshiMaster.DBD schema and follows the work table round trip: a MakeWorkTable call copies data
 * into a W-prefixed table, the test edits it, and a POST or Make call writes it back. It also
 * covers forced calculation that sums detail rows into an asset, and copy and paste of one
 * person's rows.
 */
using System.Data;
using System.Linq;
using Hand.Fendevio.Lambda;
using Hand.Fendevio.Sozok26;
using Xunit;

namespace Sozok26.Tests
{
    /// <summary>土地評価の補正率（job 16）：各表の区分の境目と、知らない地区の結果</summary>
    public class LandRateTests
    {
        /// <summary>
        /// Pairs such as 5.99 and 6, or 47.99 and 48, sit on a class boundary and show that the
        /// lower bound belongs to the upper class. The padded 普通住宅地区 case shows that surrounding
        /// spaces, full-width included, are ignored. 市街地農地 gives 0.
        /// </summary>
        [Theory]
        [InlineData("ビル街地区", 5.99, 0.80)]
        [InlineData("ビル街地区", 6, 0.84)]
        [InlineData("ビル街地区", 44, 1.00)]
        [InlineData("ビル街地区", 100, 0.95)]
        [InlineData("高度商業地区", 47.99, 1.00)]
        [InlineData("高度商業地区", 48, 0.99)]
        [InlineData("繁華街地区", 80, 0.80)]
        [InlineData("普通商業・併用住宅地区", 83.99, 0.81)]
        [InlineData("普通住宅地区", 9.99, 0.97)]
        [InlineData("普通住宅地区", 10, 1.00)]
        [InlineData("普通住宅地区", 100, 0.80)]
        [InlineData("中小工場地区", 88, 0.90)]
        [InlineData("大工場地区", 19.99, 0.99)]
        [InlineData("大工場地区", 20, 1.00)]
        [InlineData("　普通住宅地区 ", 10, 1.00)]
        [InlineData("市街地農地", 10, 0)]
        public void 奥行価格補正率(string district, double depth, double expected)
        {
            // InlineData cannot hold decimal constants, so values arrive as double and are cast.
            // Decimal equality ignores trailing zeros, so 0.80 cast to 0.8m still matches.
            Assert.Equal((decimal)expected, SozokCommonCls.奥行価格補正率(district, (decimal)depth));
        }

        /// <summary>
        /// kind picks a column of rates: for ビル街地区, 0 gives 0.07, 1 gives 0.03 and 2 gives 0, the
        /// same as a district with no row.
        /// </summary>
        [Theory]
        [InlineData("ビル街地区", 0, 0.07)]
        [InlineData("ビル街地区", 1, 0.03)]
        [InlineData("ビル街地区", 2, 0)]
        [InlineData("繁華街地区", 1, 0.05)]
        [InlineData("普通商業・併用住宅地区", 0, 0.08)]
        [InlineData("大工場地区", 0, 0.02)]
        [InlineData("不明", 0, 0)]
        public void 側方路線影響加算率(string district, byte kind, double expected)
        {
            Assert.Equal((decimal)expected, SozokCommonCls.側方路線影響加算率(district, kind));
        }

        /// <summary>
        /// This rate depends only on the district, and an empty string gives 0.
        /// </summary>
        [Theory]
        [InlineData("ビル街地区", 0.03)]
        [InlineData("高度商業地区", 0.07)]
        [InlineData("普通商業・併用住宅地区", 0.05)]
        [InlineData("大工場地区", 0.02)]
        [InlineData("", 0)]
        public void 二方路線影響加算率(string district, double expected)
        {
            Assert.Equal((decimal)expected, SozokCommonCls.二方路線影響加算率(district));
        }

        /// <summary>
        /// The area class letter comes from per-district area thresholds. For 高度商業地区, 1000 already
        /// counts as B. For 大工場地区, 9000 is still C and anything above it gets an empty class, as
        /// ビル街地区 does for the area shown.
        /// </summary>
        [Theory]
        [InlineData("高度商業地区", 999.99, "A")]
        [InlineData("高度商業地区", 1000, "B")]
        [InlineData("高度商業地区", 1500, "C")]
        [InlineData("普通住宅地区", 499.99, "A")]
        [InlineData("普通住宅地区", 750, "C")]
        [InlineData("大工場地区", 9000, "C")]
        [InlineData("大工場地区", 9000.01, "")]
        [InlineData("ビル街地区", 100, "")]
        public void 地積区分(string district, double area, string expected)
        {
            Assert.Equal(expected, SozokCommonCls.地積区分(district, (decimal)area));
        }

        /// <summary>
        /// Below 10 the A class of 普通商業・併用住宅地区 gives 0, and at 10 it gives 0.99. Class D and an
        /// unmatched district both give 0.
        /// </summary>
        [Theory]
        [InlineData("普通商業・併用住宅地区", "A", 9.99, 0)]
        [InlineData("普通商業・併用住宅地区", "A", 10, 0.99)]
        [InlineData("中小工場地区", "B", 65, 0.75)]
        [InlineData("繁華街地区", "C", 10, 1.00)]
        [InlineData("普通住宅地区", "A", 64.99, 0.70)]
        [InlineData("普通住宅地区", "C", 65, 0.70)]
        [InlineData("普通住宅地区", "D", 30, 0)]
        [InlineData("不明", "A", 30, 0)]
        public void 不整形地補正率(string district, string areaClass, double shadow, double expected)
        {
            Assert.Equal((decimal)expected, SozokCommonCls.不整形地補正率(district, areaClass, (decimal)shadow));
        }

        /// <summary>
        /// For ビル街地区, 7.99 is below the first class and gives 0. For 繁華街地区, 3.99 already gives
        /// 0.90, and 4 reaches 1.00.
        /// </summary>
        [Theory]
        [InlineData("ビル街地区", 7.99, 0)]
        [InlineData("ビル街地区", 8, 0.95)]
        [InlineData("ビル街地区", 28, 1.00)]
        [InlineData("繁華街地区", 3.99, 0.90)]
        [InlineData("繁華街地区", 4, 1.00)]
        [InlineData("中小工場地区", 9.99, 0.95)]
        [InlineData("大工場地区", 21.99, 0.98)]
        [InlineData("不明", 4, 0)]
        public void 間口狭小補正率(string district, double frontage, double expected)
        {
            Assert.Equal((decimal)expected, SozokCommonCls.間口狭小補正率(district, (decimal)frontage));
        }

        /// <summary>
        /// For 繁華街地区, 2.99 still gives 1.00 and 3 starts the 0.99 class.
        /// </summary>
        [Theory]
        [InlineData("ビル街地区", 10, 1.00)]
        [InlineData("繁華街地区", 2.99, 1.00)]
        [InlineData("繁華街地区", 3, 0.99)]
        [InlineData("普通住宅地区", 2, 0.98)]
        [InlineData("普通住宅地区", 6, 0.90)]
        [InlineData("中小工場地区", 8, 0.90)]
        [InlineData("不明", 5, 0)]
        public void 奥行長大補正率(string district, double ratio, double expected)
        {
            Assert.Equal((decimal)expected, SozokCommonCls.奥行長大補正率(district, (decimal)ratio));
        }

        /// <summary>
        /// direction takes 0 to 3; 4 gives 0. Under direction 0, a share of 0.09 gives 0 and 0.1
        /// gives 0.96.
        /// </summary>
        [Theory]
        [InlineData(0, 0.09, 0)]
        [InlineData(0, 0.1, 0.96)]
        [InlineData(1, 0.9, 0.65)]
        [InlineData(2, 0.35, 0.86)]
        [InlineData(3, 0.2, 0.88)]
        [InlineData(4, 0.5, 0)]
        public void がけ地補正率(byte direction, double share, double expected)
        {
            Assert.Equal((decimal)expected, SozokCommonCls.がけ地補正率(direction, (decimal)share));
        }

        /// <summary>
        /// Both functions take the same profit: the first returns the rate and the second the
        /// deduction. Their brackets change just above 100000000 and 500000000, so 100000001 gives
        /// 0.2 and 20000000, and 0 gives 0 for both.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 0)]
        [InlineData(100000000, 0.3, 10000000)]
        [InlineData(100000001, 0.2, 20000000)]
        [InlineData(500000000, 0.1, 50000000)]
        [InlineData(500000001, 0.05, 75000000)]
        public void 企業者報酬計算要素(double profit, double rate, double deduction)
        {
            Assert.Equal((decimal)rate, SozokCommonCls.企業者報酬計算要素１((decimal)profit));
            Assert.Equal((decimal)deduction, SozokCommonCls.企業者報酬計算要素２((decimal)profit));
        }
    }

    /// <summary>ワークテーブルと書き込み、選択の作成、計算</summary>
    public class LogicTests
    {
        /// <summary>
        /// The full DBD schema is used so that every table named in these tests exists.
        /// </summary>
        private static DataManager NewData()
        {
            return new DataManager(new DenshiMaster.DBD());
        }

        /// <summary>
        /// Adds one company through the add path: mode 0 prepares a blank work row, the name goes
        /// into C3, and S082A0_POST with mode 0 copies it into S082A01.
        /// </summary>
        private static void AddCompany(DataManager dm, string name)
        {
            CalculateDefault.MakeWorkTable_S082A01(dm, 0, 0);
            dm.T.Tables["WS082A01"].Rows[0]["C3"] = name;
            CalculateDefaultToTable.S082A0_POST(dm, 0, 0, 0);
        }

        /// <summary>
        /// Reads C3 in VIEWIDX order, the display order that the move modes change.
        /// </summary>
        private static string[] Order(DataManager dm)
        {
            return dm.T.Tables["S082A01"].Select("", "VIEWIDX").Select(r => (string)r["C3"]).ToArray();
        }

        [Fact]
        public void S082A0_POST_AddsChangesDeletesAndMoves()
        {
            DataManager dm = NewData();
            AddCompany(dm, "甲");
            AddCompany(dm, "乙");
            AddCompany(dm, "丙");
            Assert.Equal(new[] { "甲", "乙", "丙" }, Order(dm));
            // C21 numbers are given out in the order companies are added, and later calls name a
            // row by its C21.
            Assert.Equal(new[] { 1, 2, 3 }, dm.T.Tables["S082A01"].Select("", "VIEWIDX").Select(r => (int)r["C21"]).ToArray());
            Assert.True(dm.Modified);

            // 変更：C21=2 の写しを直して戻す（並び順は変わらない）
            CalculateDefault.MakeWorkTable_S082A01(dm, 1, 2);
            // Mode 1 with C21=2 copies that company into the work table.
            DataRow work = dm.T.Tables["WS082A01"].Rows[0];
            Assert.Equal("乙", work["C3"]);
            work["C3"] = "乙２";
            CalculateDefaultToTable.S082A0_POST(dm, 1, 2, 0);
            Assert.Equal(new[] { "甲", "乙２", "丙" }, Order(dm));

            // 上へ・下へ：隣と入れ替え、端では動かない
            CalculateDefaultToTable.S082A0_POST(dm, 3, 3, 0);
            // The third argument is the C21 of the row to move: mode 3 moves it up past its
            // neighbour and mode 4 moves it down.
            Assert.Equal(new[] { "甲", "丙", "乙２" }, Order(dm));
            CalculateDefaultToTable.S082A0_POST(dm, 4, 1, 0);
            Assert.Equal(new[] { "丙", "甲", "乙２" }, Order(dm));
            CalculateDefaultToTable.S082A0_POST(dm, 3, 3, 0);
            Assert.Equal(new[] { "丙", "甲", "乙２" }, Order(dm));
            CalculateDefaultToTable.S082A0_POST(dm, 4, 2, 0);
            Assert.Equal(new[] { "丙", "甲", "乙２" }, Order(dm));

            // 削除
            CalculateDefaultToTable.S082A0_POST(dm, 2, 1, 0);
            // Deleting C21=1 removes 甲's row from the table, not only from the order.
            Assert.Equal(new[] { "丙", "乙２" }, Order(dm));
            Assert.Equal(2, dm.T.Tables["S082A01"].Rows.Count);

            // 削除した番号は再利用せず、新しい会社は最後に並ぶ
            AddCompany(dm, "丁");
            Assert.Equal(new[] { "丙", "乙２", "丁" }, Order(dm));
            Assert.Equal(4, (int)dm.T.Tables["S082A01"].Select("C3='丁'")[0]["C21"]);
        }

        [Fact]
        public void S082A0_POST_ChangeOfMissingRowChangesNothing()
        {
            DataManager dm = NewData();
            AddCompany(dm, "甲");
            // No row has C21=9, so the work table stays empty, and posting that empty table as a
            // change leaves S082A01 as it was.
            CalculateDefault.MakeWorkTable_S082A01(dm, 1, 9);
            Assert.Equal(0, dm.T.Tables["WS082A01"].Rows.Count);
            CalculateDefaultToTable.S082A0_POST(dm, 1, 9, 0);
            Assert.Equal(new[] { "甲" }, Order(dm));
        }

        [Fact]
        public void S082A0_POST_KeepsOneFuhyoRowPerCompanyOfThatFuhyo()
        {
            // 第8の2表付表1 は S082F11 に行があるときだけ開くので、付表１の会社の行を置く
            DataManager dm = NewData();
            AddCompany(dm, "甲");
            // C57 and C11 are set on the work copy so that the change post creates the S082F11 row
            // with C1=1.
            CalculateDefault.MakeWorkTable_S082A01(dm, 1, 1);
            dm.T.Tables["WS082A01"].Rows[0]["C57"] = "付表１";
            dm.T.Tables["WS082A01"].Rows[0]["C11"] = 1;
            CalculateDefaultToTable.S082A0_POST(dm, 1, 1, 0);
            // The move that follows must not add a second S082F11 row, and S082F21 stays empty.
            // The later delete removes the S082F11 row too.
            CalculateDefaultToTable.S082A0_POST(dm, 3, 1, 0);
            Assert.Equal(1, (int)Assert.Single(dm.T.Tables["S082F11"].Select())["C1"]);
            Assert.Empty(dm.T.Tables["S082F21"].Select());
            CalculateDefaultToTable.S082A0_POST(dm, 2, 1, 0);
            Assert.Empty(dm.T.Tables["S082F11"].Select());
        }

        /// <summary>
        /// Assets are added straight to SZAIRI1, with the same number in C1 and VIEWIDX.
        /// </summary>
        private static void AddAsset(DataManager dm, int no, string name)
        {
            DataRow r = dm.T.Tables["SZAIRI1"].NewRow();
            r["C1"] = no;
            r["VIEWIDX"] = no;
            r["C4"] = name;
            dm.T.Tables["SZAIRI1"].Rows.Add(r);
        }

        /// <summary>
        /// WSELTB1 has a row per asset, with the asset number in C3 and the chosen flag in C4. A
        /// number with no row throws at [0].
        /// </summary>
        private static void Choose(DataManager dm, int asset, bool on)
        {
            dm.T.Tables["WSELTB1"].Select("C3=" + asset)[0]["C4"] = on;
        }

        [Fact]
        public void F11MakeButtonClick_NumbersChosenAssetsAndRemovesUnchosen()
        {
            DataManager dm = NewData();
            AddAsset(dm, 10, "宅地A");
            AddAsset(dm, 11, "宅地B");
            // The work table lists every SZAIRI1 asset, two here, for the S11F21 form.
            CalculateDefault.MakeWorkTable_WSELTB1(dm, "S11F21", 0, 1);
            Assert.Equal(2, dm.T.Tables["WSELTB1"].Rows.Count);
            Choose(dm, 11, true);

            // Making asset 11 gives it C211=1 and C201=1, adds its key to SELECT1 under C1=1, and
            // adds one SZAKYO1 row with C2=11.
            Assert.Equal(1, CalculateCommon.F11MakeButtonClick(dm, SozokCommonCls.ZaisanSelectFormType.第11表付表2の1の2));
            // FormMain opens the new record by "C211=No AND C201=1" and by the SELECT1 key list
            Assert.Equal(11, (int)dm.T.Tables["SZAIRI1"].Select("C211=1 AND C201=1").Single()["C1"]);
            Assert.Equal(11, (int)dm.T.Tables["SELECT1"].Select("C1=1").Single()["C3"]);
            Assert.Single(dm.T.Tables["SZAKYO1"].Select("C2=11"));

            Choose(dm, 10, true);
            // After 11 is unchosen, its C201 returns to 0 and SELECT1 under C1=1 keeps only asset
            // 10.
            Assert.Equal(2, CalculateCommon.F11MakeButtonClick(dm, SozokCommonCls.ZaisanSelectFormType.第11表付表2の1の2));
            Choose(dm, 11, false);
            Assert.Equal(0, CalculateCommon.F11MakeButtonClick(dm, SozokCommonCls.ZaisanSelectFormType.第11表付表2の1の2));
            Assert.Equal(0, (int)dm.T.Tables["SZAIRI1"].Select("C1=11")[0]["C201"]);
            Assert.Equal(10, (int)dm.T.Tables["SELECT1"].Select("C1=1").Single()["C3"]);

            // A rebuilt work table shows what is already made
            CalculateDefault.MakeWorkTable_WSELTB1(dm, "S11F21", 0, 1);
            // The rebuilt flags come from the made records: 10 is on and 11 is off.
            Assert.True((bool)dm.T.Tables["WSELTB1"].Select("C3=10")[0]["C4"]);
            Assert.False((bool)dm.T.Tables["WSELTB1"].Select("C3=11")[0]["C4"]);
        }

        [Fact]
        public void 一の宅地等_GroupIsMadeAndRebuiltWithItsHead()
        {
            DataManager dm = NewData();
            AddAsset(dm, 1, "宅地A");
            AddAsset(dm, 2, "宅地B");
            AddAsset(dm, 3, "宅地C");
            // The S11F23 list is built with 2 as its last argument. Choosing assets 2 and 3 makes
            // group 1, whose head IsS11F231Row reports as asset 2.
            CalculateDefault.MakeWorkTable_WSELTB1(dm, "S11F23", 0, 2);
            Choose(dm, 2, true);
            Choose(dm, 3, true);
            Assert.Equal(1, CalculateCommon.F11MakeButtonClick(dm, SozokCommonCls.ZaisanSelectFormType.第11表付表2の3));
            Assert.Equal(2, CalculateCommon.IsS11F231Row(dm, 1, true).C1);

            // やり直し：財産 3 の属する一の宅地等を、財産 1 と 3 で作り直す（代表 3）
            CalculateDefault.MakeWorkTable_WSELTB1(dm, 3, 2);
            // This overload takes asset 3 instead of a table name and marks the current members of
            // its group, 2 and 3, as chosen.
            Assert.Equal(new[] { 2, 3 }, dm.T.Tables["WSELTB1"].Select("C4=true", "C3").Select(r => (int)r["C3"]).ToArray());
            Choose(dm, 2, false);
            Choose(dm, 1, true);
            // F23MakeButtonClick rebuilds group 1 from the new choices with 3 as head, and the
            // SELECT1 key under C1=2, C2=1 follows the head.
            CalculateCommon.F23MakeButtonClick(dm, 3, 1);
            Assert.Equal(new[] { 1, 3 }, dm.T.Tables["S11F231"].Select("C232=1", "C1").Select(r => (int)r["C1"]).ToArray());
            Assert.Equal(3, CalculateCommon.IsS11F231Row(dm, 1, true).C1);
            Assert.Equal(3, (int)dm.T.Tables["SELECT1"].Select("C1=2 AND C2=1").Single()["C3"]);
        }

        [Fact]
        public void ForcedCalculation_SumsAcquirerRowsIntoTheAsset()
        {
            DataManager dm = NewData();
            // CalculateMain.Calculate is attached as the handler, so a forced run with
            // AllCalculate set runs the full calculation.
            dm.Calculate += CalculateMain.Calculate;
            AddAsset(dm, 5, "宅地");
            AddAsset(dm, 6, "家屋");
            DataTable kyo = dm.T.Tables["SZAKYO1"];
            // Two SZAKYO1 rows for asset 5 add up on the asset: C214 120.5 + 80 = 200.5 and C216
            // 100 + 50 = 150.
            foreach (decimal[] v in new[] { new[] { 120.5m, 100m }, new[] { 80m, 50m } })
            {
                DataRow r = kyo.NewRow();
                r["C2"] = 5;
                r["C214"] = v[0];
                r["C216"] = v[1];
                kyo.Rows.Add(r);
            }
            // A single KSOZK11 row gives the first entry of the 取得者項目 list.
            DataRow heir = dm.T.Tables["KSOZK11"].NewRow();
            heir["C2"] = 3;
            heir["C3"] = "相続花子";
            dm.T.Tables["KSOZK11"].Rows.Add(heir);
            dm.AllCalculate = true;
            dm.ForcedInvokeCalculate();
            Assert.Equal("相続花子", dm[CalculateMain.取得者項目].L[null][0, 0]);
            DataRow z = dm.T.Tables["SZAIRI1"].Select("C1=5")[0];
            Assert.Equal(200.5m, (decimal)z["C214"]);
            Assert.Equal(150m, (decimal)z["C216"]);
            // 明細のない財産は変えない
            Assert.Equal(0m, (decimal)dm.T.Tables["SZAIRI1"].Select("C1=6")[0]["C216"]);
        }

        [Fact]
        public void CopyAndPasteReplaceThePersonsRows()
        {
            DataManager dm = NewData();
            DataTable t = dm.T.Tables["KZDIRS1"];
            DataRow src = t.NewRow();
            src["C2"] = 1;
            src["C3"] = "書類";
            t.Rows.Add(src);
            DataRow old = t.NewRow();
            old["C2"] = 2;
            old["C3"] = "古い";
            t.Rows.Add(old);

            // Pasting before anything is copied leaves person 2's rows unchanged.
            CalculateCommon.ExecPaste(dm, "KZDIRS", 2);
            Assert.Equal("古い", t.Select("C2=2")[0]["C3"]);
            // The copy takes person 1's rows under the KZDIRS key. Pasting under another key adds
            // nothing to KZTPS11, while pasting under KZDIRS replaces person 2's rows with one
            // copy and leaves person 1's row alone.
            CalculateCommon.ExecCopy(dm, "KZDIRS", 1);
            CalculateCommon.ExecPaste(dm, "KZTPS1", 2);
            Assert.Empty(dm.T.Tables["KZTPS11"].Select("C2=2"));
            CalculateCommon.ExecPaste(dm, "KZDIRS", 2);
            Assert.Equal(new object[] { "書類" }, t.Select("C2=2").Select(r => r["C3"]).ToArray());
            Assert.Single(t.Select("C2=1"));
        }
    }
}
