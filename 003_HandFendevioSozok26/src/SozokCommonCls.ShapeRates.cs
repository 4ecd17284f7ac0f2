/*
 * Three static lookup functions turn a district string plus one or two numeric inputs into a
 * decimal rate, each from a hard-coded table of half-open bands. Each trims its district argument
 * with SuperTrim, switches on the exact trimmed text, and inside the matching case walks an
 * if/else-if ladder to pick one rate. The methods share no state and need no call order, so each
 * can be called on its own. A district with no case, an unmatched second key, or a swallowed
 * exception leaves the starting 0m in place, so callers get 0 back as the "no rate" result.
 */
using System.Drawing.Text;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTabbedMdi;
using Infragistics.Win.UltraWinTree;
using System.Management;
using Hand.Fendevio.Shared.Sozoku;

namespace Hand.Fendevio.Sozok26
{
    /// <summary>
    ///祖鬼Ⅱ26/Sozok.cs
    ///</summary>
    public partial class SozokCommonCls
    {
        #region 共通メソッド
        /// <summary>
        /// 地積と地積区分と影割合を元に補正率を求める
        /// </summary>
        public static decimal 不整形地補正率(string Tikukubun_, string Tisekikubun_, decimal kagewariai_)
        {
            // Starts at 0m so that any path that assigns nothing returns 0: an unmatched district,
            // a Tisekikubun_ other than "A", "B" or "C", or an exception caught below.
            decimal retHoseiritu = 0m;
            try
            {
                // Only the district is trimmed; Tisekikubun_ is compared as passed, so " A" or "a"
                // matches no inner case and yields 0.
                string toc_ = SozokuUtility.SuperTrim(Tikukubun_);
                // String switch cases are exact, case-sensitive matches, so the trimmed text must
                // equal one of the literals below character for character.
                switch (toc_)
                {
                    // These six district strings fall through to one shared block, so they all
                    // read the same A/B/C tables. Changing a value here changes it for all six
                    // districts at once.
                    case "ビル街地区":
                    case "高度商業地区":
                    case "繁華街地区":
                    case "普通商業・併用住宅地区":
                    case "中小工場地区":
                    case "大工場地区":
                        {
                            // A null Tisekikubun_ matches no case and leaves the rate at 0. The A,
                            // B and C tables all use the same band edges (10, 15, …, 65) and
                            // differ only in the rates.
                            switch (Tisekikubun_)
                            {
                                // Bands are half-open, [low, high), tested from the bottom up. The
                                // first test catches everything below 10, so each later
                                // lower-bound check always holds when it is reached. Example:
                                // kagewariai_ = 37 fails <10 and each earlier band, then hits 35 ≤
                                // 37 < 40 and returns 0.92.
                                case "A":
                                    {
                                        // Values under 10, including negatives, return an explicit
                                        // 0.00. This is the same value as the no-match result, so
                                        // a caller cannot tell "below the first band" apart from
                                        // "unknown district or class".
                                        if(kagewariai_ < 10)
                                        {
                                            retHoseiritu = 0.00m;
                                        }
                                        else if (kagewariai_ >= 10 && kagewariai_ < 15)
                                        {
                                            // A value of exactly 10 lands here, because the lower
                                            // edge is inclusive, giving 0.99.
                                            retHoseiritu = 0.99m;
                                        }
                                        else if (kagewariai_ >= 15 && kagewariai_ < 20)
                                        {
                                            retHoseiritu = 0.98m;
                                        }
                                        else if (kagewariai_ >= 20 && kagewariai_ < 25)
                                        {
                                            retHoseiritu = 0.97m;
                                        }
                                        else if (kagewariai_ >= 25 && kagewariai_ < 30)
                                        {
                                            retHoseiritu = 0.96m;
                                        }
                                        else if (kagewariai_ >= 30 && kagewariai_ < 35)
                                        {
                                            retHoseiritu = 0.94m;
                                        }
                                        else if (kagewariai_ >= 35 && kagewariai_ < 40)
                                        {
                                            retHoseiritu = 0.92m;
                                        }
                                        else if (kagewariai_ >= 40 && kagewariai_ < 45)
                                        {
                                            retHoseiritu = 0.90m;
                                        }
                                        else if (kagewariai_ >= 45 && kagewariai_ < 50)
                                        {
                                            retHoseiritu = 0.87m;
                                        }
                                        else if (kagewariai_ >= 50 && kagewariai_ < 55)
                                        {
                                            retHoseiritu = 0.84m;
                                        }
                                        else if (kagewariai_ >= 55 && kagewariai_ < 60)
                                        {
                                            retHoseiritu = 0.80m;
                                        }
                                        else if (kagewariai_ >= 60 && kagewariai_ < 65)
                                        {
                                            retHoseiritu = 0.76m;
                                        }
                                        else if (kagewariai_ >= 65)
                                        {
                                            // This open-ended top band caps the table: 65, 80 and
                                            // 100 all return 0.70 for class A in these districts.
                                            retHoseiritu = 0.70m;
                                        }
                                    }
                                    break;
                                // The B table falls more slowly than A. Neighbouring bands can
                                // share a rate: 10–15 and 15–20 both give 0.99, and 20–25 and
                                // 25–30 both give 0.98.
                                case "B":
                                    {
                                        if (kagewariai_ < 10)
                                        {
                                            retHoseiritu = 0.00m;
                                        }
                                        else if (kagewariai_ >= 10 && kagewariai_ < 15)
                                        {
                                            retHoseiritu = 0.99m;
                                        }
                                        else if (kagewariai_ >= 15 && kagewariai_ < 20)
                                        {
                                            retHoseiritu = 0.99m;
                                        }
                                        else if (kagewariai_ >= 20 && kagewariai_ < 25)
                                        {
                                            retHoseiritu = 0.98m;
                                        }
                                        else if (kagewariai_ >= 25 && kagewariai_ < 30)
                                        {
                                            retHoseiritu = 0.98m;
                                        }
                                        else if (kagewariai_ >= 30 && kagewariai_ < 35)
                                        {
                                            retHoseiritu = 0.97m;
                                        }
                                        else if (kagewariai_ >= 35 && kagewariai_ < 40)
                                        {
                                            retHoseiritu = 0.95m;
                                        }
                                        else if (kagewariai_ >= 40 && kagewariai_ < 45)
                                        {
                                            retHoseiritu = 0.93m;
                                        }
                                        else if (kagewariai_ >= 45 && kagewariai_ < 50)
                                        {
                                            retHoseiritu = 0.91m;
                                        }
                                        else if (kagewariai_ >= 50 && kagewariai_ < 55)
                                        {
                                            retHoseiritu = 0.89m;
                                        }
                                        else if (kagewariai_ >= 55 && kagewariai_ < 60)
                                        {
                                            retHoseiritu = 0.87m;
                                        }
                                        else if (kagewariai_ >= 60 && kagewariai_ < 65)
                                        {
                                            retHoseiritu = 0.84m;
                                        }
                                        else if (kagewariai_ >= 65)
                                        {
                                            retHoseiritu = 0.75m;
                                        }
                                    }
                                    break;
                                // The C table has the gentlest slope. Its top band (≥65) returns
                                // 0.80, against 0.70 for A and 0.75 for B.
                                case "C":
                                    {
                                        if (kagewariai_ < 10)
                                        {
                                            retHoseiritu = 0.00m;
                                        }
                                        else if (kagewariai_ >= 10 && kagewariai_ < 15)
                                        {
                                            // The 10–15 band here returns 1.00, a higher value
                                            // than the 0.99 of the next band. So for class C a
                                            // shade value of 12 gives 1.00 while 17 gives 0.99.
                                            retHoseiritu = 1.00m;
                                        }
                                        else if (kagewariai_ >= 15 && kagewariai_ < 20)
                                        {
                                            retHoseiritu = 0.99m;
                                        }
                                        else if (kagewariai_ >= 20 && kagewariai_ < 25)
                                        {
                                            retHoseiritu = 0.99m;
                                        }
                                        else if (kagewariai_ >= 25 && kagewariai_ < 30)
                                        {
                                            retHoseiritu = 0.99m;
                                        }
                                        else if (kagewariai_ >= 30 && kagewariai_ < 35)
                                        {
                                            retHoseiritu = 0.98m;
                                        }
                                        else if (kagewariai_ >= 35 && kagewariai_ < 40)
                                        {
                                            retHoseiritu = 0.98m;
                                        }
                                        else if (kagewariai_ >= 40 && kagewariai_ < 45)
                                        {
                                            retHoseiritu = 0.97m;
                                        }
                                        else if (kagewariai_ >= 45 && kagewariai_ < 50)
                                        {
                                            retHoseiritu = 0.95m;
                                        }
                                        else if (kagewariai_ >= 50 && kagewariai_ < 55)
                                        {
                                            retHoseiritu = 0.93m;
                                        }
                                        else if (kagewariai_ >= 55 && kagewariai_ < 60)
                                        {
                                            retHoseiritu = 0.90m;
                                        }
                                        else if (kagewariai_ >= 60 && kagewariai_ < 65)
                                        {
                                            retHoseiritu = 0.86m;
                                        }
                                        else if (kagewariai_ >= 65)
                                        {
                                            retHoseiritu = 0.80m;
                                        }
                                    }
                                    break;
                            }
                        }
                        break;
                    // 普通住宅地区 has its own three tables with the same band edges as the
                    // commercial/industrial group but lower rates. For example, class A at 37
                    // gives 0.88 here against 0.92 there.
                    case "普通住宅地区":
                        {
                            switch (Tisekikubun_)
                            {
                                // Class A for this district runs from 0.98 at 10–15 down to 0.60
                                // at 65 and above. Values below 10 again return an explicit 0.00.
                                case "A":
                                    {
                                        if (kagewariai_ < 10)
                                        {
                                            retHoseiritu = 0.00m;
                                        }
                                        else if (kagewariai_ >= 10 && kagewariai_ < 15)
                                        {
                                            retHoseiritu = 0.98m;
                                        }
                                        else if (kagewariai_ >= 15 && kagewariai_ < 20)
                                        {
                                            retHoseiritu = 0.96m;
                                        }
                                        else if (kagewariai_ >= 20 && kagewariai_ < 25)
                                        {
                                            retHoseiritu = 0.94m;
                                        }
                                        else if (kagewariai_ >= 25 && kagewariai_ < 30)
                                        {
                                            retHoseiritu = 0.92m;
                                        }
                                        else if (kagewariai_ >= 30 && kagewariai_ < 35)
                                        {
                                            retHoseiritu = 0.90m;
                                        }
                                        else if (kagewariai_ >= 35 && kagewariai_ < 40)
                                        {
                                            retHoseiritu = 0.88m;
                                        }
                                        else if (kagewariai_ >= 40 && kagewariai_ < 45)
                                        {
                                            retHoseiritu = 0.85m;
                                        }
                                        else if (kagewariai_ >= 45 && kagewariai_ < 50)
                                        {
                                            retHoseiritu = 0.82m;
                                        }
                                        else if (kagewariai_ >= 50 && kagewariai_ < 55)
                                        {
                                            retHoseiritu = 0.79m;
                                        }
                                        else if (kagewariai_ >= 55 && kagewariai_ < 60)
                                        {
                                            retHoseiritu = 0.75m;
                                        }
                                        else if (kagewariai_ >= 60 && kagewariai_ < 65)
                                        {
                                            retHoseiritu = 0.70m;
                                        }
                                        else if (kagewariai_ >= 65)
                                        {
                                            retHoseiritu = 0.60m;
                                        }
                                    }
                                    break;
                                // Class B example: kagewariai_ = 52 passes each lower test until
                                // 50 ≤ 52 < 55 and yields 0.82.
                                case "B":
                                    {
                                        if (kagewariai_ < 10)
                                        {
                                            retHoseiritu = 0.00m;
                                        }
                                        else if (kagewariai_ >= 10 && kagewariai_ < 15)
                                        {
                                            retHoseiritu = 0.99m;
                                        }
                                        else if (kagewariai_ >= 15 && kagewariai_ < 20)
                                        {
                                            retHoseiritu = 0.98m;
                                        }
                                        else if (kagewariai_ >= 20 && kagewariai_ < 25)
                                        {
                                            retHoseiritu = 0.97m;
                                        }
                                        else if (kagewariai_ >= 25 && kagewariai_ < 30)
                                        {
                                            retHoseiritu = 0.95m;
                                        }
                                        else if (kagewariai_ >= 30 && kagewariai_ < 35)
                                        {
                                            retHoseiritu = 0.93m;
                                        }
                                        else if (kagewariai_ >= 35 && kagewariai_ < 40)
                                        {
                                            retHoseiritu = 0.91m;
                                        }
                                        else if (kagewariai_ >= 40 && kagewariai_ < 45)
                                        {
                                            retHoseiritu = 0.88m;
                                        }
                                        else if (kagewariai_ >= 45 && kagewariai_ < 50)
                                        {
                                            retHoseiritu = 0.85m;
                                        }
                                        else if (kagewariai_ >= 50 && kagewariai_ < 55)
                                        {
                                            retHoseiritu = 0.82m;
                                        }
                                        else if (kagewariai_ >= 55 && kagewariai_ < 60)
                                        {
                                            retHoseiritu = 0.78m;
                                        }
                                        else if (kagewariai_ >= 60 && kagewariai_ < 65)
                                        {
                                            retHoseiritu = 0.73m;
                                        }
                                        else if (kagewariai_ >= 65)
                                        {
                                            retHoseiritu = 0.65m;
                                        }
                                    }
                                    break;
                                // Class C here begins at 0.99, not at the 1.00 used by the
                                // commercial class C table. Its top band (≥65) gives 0.70.
                                case "C":
                                    {
                                        if (kagewariai_ < 10)
                                        {
                                            retHoseiritu = 0.00m;
                                        }
                                        else if (kagewariai_ >= 10 && kagewariai_ < 15)
                                        {
                                            retHoseiritu = 0.99m;
                                        }
                                        else if (kagewariai_ >= 15 && kagewariai_ < 20)
                                        {
                                            retHoseiritu = 0.99m;
                                        }
                                        else if (kagewariai_ >= 20 && kagewariai_ < 25)
                                        {
                                            retHoseiritu = 0.98m;
                                        }
                                        else if (kagewariai_ >= 25 && kagewariai_ < 30)
                                        {
                                            retHoseiritu = 0.97m;
                                        }
                                        else if (kagewariai_ >= 30 && kagewariai_ < 35)
                                        {
                                            retHoseiritu = 0.96m;
                                        }
                                        else if (kagewariai_ >= 35 && kagewariai_ < 40)
                                        {
                                            retHoseiritu = 0.94m;
                                        }
                                        else if (kagewariai_ >= 40 && kagewariai_ < 45)
                                        {
                                            retHoseiritu = 0.92m;
                                        }
                                        else if (kagewariai_ >= 45 && kagewariai_ < 50)
                                        {
                                            retHoseiritu = 0.90m;
                                        }
                                        else if (kagewariai_ >= 50 && kagewariai_ < 55)
                                        {
                                            retHoseiritu = 0.87m;
                                        }
                                        else if (kagewariai_ >= 55 && kagewariai_ < 60)
                                        {
                                            retHoseiritu = 0.83m;
                                        }
                                        else if (kagewariai_ >= 60 && kagewariai_ < 65)
                                        {
                                            retHoseiritu = 0.78m;
                                        }
                                        else if (kagewariai_ >= 65)
                                        {
                                            retHoseiritu = 0.70m;
                                        }
                                    }
                                    break;
                            }
                        }
                        break;
                    // Any trimmed district not listed above ends up here and leaves the rate at
                    // 0m. Two other district labels share rows only in the other two methods, so
                    // adding a district means editing each method separately.
                    default:
                        break;
                }
            }
            catch
            {
            }
            // The empty catch drops any exception, for example one thrown by SuperTrim, and
            // returns whatever the rate held at that point, which is 0m when the throw happens
            // before the switch.
            return retHoseiritu;
        }
        /// <summary>
        /// 間口狭小補正率を求める
        /// </summary>
        public static decimal 間口狭小補正率(string Tikukubun_, decimal MagutiKyori_)
        {
            // As in the other two methods, 0m is the result when no branch assigns a rate, for
            // example when the trimmed district matches no case.
            decimal retHoseiritu = 0m;
            try
            {
                // The rate depends only on the trimmed district and MagutiKyori_. Each district
                // has its own ladder, and most end in an open-ended band returning 1.00.
                string toc_ = SozokuUtility.SuperTrim(Tikukubun_);
                switch (toc_)
                {
                    // This ladder has no branch below 8. A MagutiKyori_ of 5 matches none of the
                    // tests, so the rate stays at the initial 0m, unlike the other districts,
                    // whose first band covers everything under 4.
                    case "ビル街地区":
                        // Bands are half-open: 8 ≤ x < 10 gives 0.95, and exactly 10 moves on to
                        // the next band (0.97). Anything from 28 upward gives 1.00.
                        if (MagutiKyori_ >= 8 && MagutiKyori_ < 10)
                        {
                            retHoseiritu = 0.95m;
                        }
                        else if (MagutiKyori_ >= 10 && MagutiKyori_ < 16)
                        {
                            retHoseiritu = 0.97m;
                        }
                        else if (MagutiKyori_ >= 16 && MagutiKyori_ < 22)
                        {
                            retHoseiritu = 0.98m;
                        }
                        else if (MagutiKyori_ >= 22 && MagutiKyori_ < 28)
                        {
                            retHoseiritu = 0.99m;
                        }
                        else if (MagutiKyori_ >= 28)
                        {
                            retHoseiritu = 1.00m;
                        }
                        break;
                    // Four bands with edges at 4, 6 and 8. Example: MagutiKyori_ = 5.5 fails <4
                    // and hits 4 ≤ 5.5 < 6, returning 0.94; any value of 8 or more returns 1.00.
                    case "高度商業地区":
                        if (MagutiKyori_ < 4)
                        {
                            retHoseiritu = 0.85m;
                        }
                        else if (MagutiKyori_ >= 4 && MagutiKyori_ < 6)
                        {
                            retHoseiritu = 0.94m;
                        }
                        else if (MagutiKyori_ >= 6 && MagutiKyori_ < 8)
                        {
                            retHoseiritu = 0.97m;
                        }
                        else if (MagutiKyori_ >= 8)
                        {
                            retHoseiritu = 1.00m;
                        }
                        break;
                    // Only two outcomes: under 4 gives 0.90, and everything else, including very
                    // large values, gives 1.00 through the plain else.
                    case "繁華街地区":
                        if (MagutiKyori_ < 4)
                        {
                            retHoseiritu = 0.90m;
                        }
                        else
                        {
                            retHoseiritu = 1.00m;
                        }
                        break;
                    // Three bands. Under 4 gives 0.90, 4 up to but not including 6 gives 0.97, and
                    // 6 or more gives 1.00.
                    case "普通商業・併用住宅地区":
                        if (MagutiKyori_ < 4)
                        {
                            retHoseiritu = 0.90m;
                        }
                        else if (MagutiKyori_ >= 4 && MagutiKyori_ < 6)
                        {
                            retHoseiritu = 0.97m;
                        }
                        else if (MagutiKyori_ >= 6)
                        {
                            retHoseiritu = 1.00m;
                        }
                        break;
                    // Same edges as 高度商業地区 (4, 6, 8) and the same values except the lowest band,
                    // which is 0.90 here instead of 0.85.
                    case "普通住宅地区":
                        if (MagutiKyori_ < 4)
                        {
                            retHoseiritu = 0.90m;
                        }
                        else if (MagutiKyori_ >= 4 && MagutiKyori_ < 6)
                        {
                            retHoseiritu = 0.94m;
                        }
                        else if (MagutiKyori_ >= 6 && MagutiKyori_ < 8)
                        {
                            retHoseiritu = 0.97m;
                        }
                        else if (MagutiKyori_ >= 8)
                        {
                            retHoseiritu = 1.00m;
                        }
                        break;
                    // Five bands with edges 4, 6, 8 and 10, stepping 0.80, 0.85, 0.90, 0.95 and
                    // then 1.00 from 10 upward. Example: 7.5 falls in 6 ≤ x < 8 and returns 0.90.
                    case "中小工場地区":
                        if (MagutiKyori_ < 4)
                        {
                            retHoseiritu = 0.80m;
                        }
                        else if (MagutiKyori_ >= 4 && MagutiKyori_ < 6)
                        {
                            retHoseiritu = 0.85m;
                        }
                        else if (MagutiKyori_ >= 6 && MagutiKyori_ < 8)
                        {
                            retHoseiritu = 0.90m;
                        }
                        else if (MagutiKyori_ >= 8 && MagutiKyori_ < 10)
                        {
                            retHoseiritu = 0.95m;
                        }
                        else if (MagutiKyori_ >= 10)
                        {
                            retHoseiritu = 1.00m;
                        }
                        break;
                    // Uses the same first four bands as 中小工場地区 but splits the range above 10
                    // further. 10–16 gives 0.97, 16–22 gives 0.98, 22–28 gives 0.99, and only 28
                    // or more reaches 1.00. So 12 returns 1.00 for 中小工場地区 but 0.97 here.
                    case "大工場地区":
                        if (MagutiKyori_ < 4)
                        {
                            retHoseiritu = 0.80m;
                        }
                        else if (MagutiKyori_ >= 4 && MagutiKyori_ < 6)
                        {
                            retHoseiritu = 0.85m;
                        }
                        else if (MagutiKyori_ >= 6 && MagutiKyori_ < 8)
                        {
                            retHoseiritu = 0.90m;
                        }
                        else if (MagutiKyori_ >= 8 && MagutiKyori_ < 10)
                        {
                            retHoseiritu = 0.95m;
                        }
                        else if (MagutiKyori_ >= 10 && MagutiKyori_ < 16)
                        {
                            retHoseiritu = 0.97m;
                        }
                        else if (MagutiKyori_ >= 16 && MagutiKyori_ < 22)
                        {
                            retHoseiritu = 0.98m;
                        }
                        else if (MagutiKyori_ >= 22 && MagutiKyori_ < 28)
                        {
                            retHoseiritu = 0.99m;
                        }
                        else if (MagutiKyori_ >= 28)
                        {
                            retHoseiritu = 1.00m;
                        }
                        break;
                    // Unlisted districts, 普通商業 variants spelled differently included, return 0m.
                    // Since exact matching is used after trimming only, a full-width or half-width
                    // variant of a character counts as a different district.
                    default:
                        break;
                }
            }
            catch
            {
            }
            // Exceptions are swallowed by the empty catch above, and the caller receives the
            // current rate, normally the initial 0m.
            return retHoseiritu;
        }
        /// <summary>
        /// 奥行長大補正率を求める
        /// </summary>
        public static decimal 奥行長大補正率(string Tikukubun_, decimal Kyori_)
        {
            // The initial 0m only survives for an unlisted district or an exception. Every listed
            // district assigns a rate on every path, because each ladder covers the whole number
            // line.
            decimal retHoseiritu = 0m;
            try
            {
                // Kyori_ is used without any scaling. Each band edge below is compared directly
                // against it, so callers must pass it in the same units as the table edges.
                string toc_ = SozokuUtility.SuperTrim(Tikukubun_);
                switch (toc_)
                {
                    // For this district the rate is fixed at 1.00 and Kyori_ is not read at all.
                    case "ビル街地区":
                        retHoseiritu = 1.00m;
                        break;
                    // These three district strings share one ladder by falling through to the same
                    // block.
                    case "高度商業地区":
                    case "繁華街地区":
                    case "普通商業・併用住宅地区":
                        // Values under 3, including zero and negatives, return 1.00 rather than 0.
                        // Unlike the other two methods, small inputs here mean the full rate.
                        if (Kyori_ < 3)
                        {
                            retHoseiritu = 1.00m;
                        }
                        else if (Kyori_ >= 3 && Kyori_ < 4)
                        {
                            retHoseiritu = 0.99m;
                        }
                        else if (Kyori_ >= 4 && Kyori_ < 5)
                        {
                            retHoseiritu = 0.98m;
                        }
                        else if (Kyori_ >= 5 && Kyori_ < 6)
                        {
                            retHoseiritu = 0.96m;
                        }
                        else if (Kyori_ >= 6 && Kyori_ < 7)
                        {
                            retHoseiritu = 0.94m;
                        }
                        else if (Kyori_ >= 7 && Kyori_ < 8)
                        {
                            retHoseiritu = 0.92m;
                        }
                        else if (Kyori_ >= 8)
                        {
                            retHoseiritu = 0.90m;
                        }
                        break;
                    // This district's ladder starts lower and falls faster: the first reduced band
                    // begins at 2 instead of 3, and the 0.90 floor is reached at 6 instead of 8.
                    // Example: Kyori_ = 4.5 falls in 4 ≤ x < 5 and returns 0.94, against 0.98 for
                    // the commercial group.
                    case "普通住宅地区":
                        if (Kyori_ < 2)
                        {
                            retHoseiritu = 1.00m;
                        }
                        else if (Kyori_ >= 2 && Kyori_ < 3)
                        {
                            retHoseiritu = 0.98m;
                        }
                        else if (Kyori_ >= 3 && Kyori_ < 4)
                        {
                            retHoseiritu = 0.96m;
                        }
                        else if (Kyori_ >= 4 && Kyori_ < 5)
                        {
                            retHoseiritu = 0.94m;
                        }
                        else if (Kyori_ >= 5 && Kyori_ < 6)
                        {
                            retHoseiritu = 0.92m;
                        }
                        else if (Kyori_ >= 6)
                        {
                            retHoseiritu = 0.90m;
                        }
                        break;
                    // This ladder repeats the commercial-group table band for band (edges 3–8,
                    // rates 1.00 down to 0.90) but is written out separately. A change to one copy
                    // does not change the other.
                    case "中小工場地区":
                        if (Kyori_ < 3)
                        {
                            retHoseiritu = 1.00m;
                        }
                        else if (Kyori_ >= 3 && Kyori_ < 4)
                        {
                            retHoseiritu = 0.99m;
                        }
                        else if (Kyori_ >= 4 && Kyori_ < 5)
                        {
                            retHoseiritu = 0.98m;
                        }
                        else if (Kyori_ >= 5 && Kyori_ < 6)
                        {
                            retHoseiritu = 0.96m;
                        }
                        else if (Kyori_ >= 6 && Kyori_ < 7)
                        {
                            retHoseiritu = 0.94m;
                        }
                        else if (Kyori_ >= 7 && Kyori_ < 8)
                        {
                            retHoseiritu = 0.92m;
                        }
                        else if (Kyori_ >= 8)
                        {
                            retHoseiritu = 0.90m;
                        }
                        break;
                    // Like ビル街地区, this district always gets 1.00 whatever Kyori_ is.
                    case "大工場地区":
                        retHoseiritu = 1.00m;
                        break;
                    // Any other trimmed district keeps the 0m start value. Because 1.00 is the
                    // normal "no reduction" result here, a 0 return signals an unknown district,
                    // not a rate.
                    default:
                        break;
                }
            }
            catch
            {
            }
            // The empty catch returns the current rate on any exception. Since SuperTrim is the
            // only call that runs before a rate is set, a throw there yields 0m.
            return retHoseiritu;
        }
        #endregion



    }
}
