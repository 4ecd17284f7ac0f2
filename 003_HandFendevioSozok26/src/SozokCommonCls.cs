/*
 * Looks up land-valuation adjustment figures from fixed tables keyed by a district category
 * string: a depth price correction rate from a depth, side-road and two-road addition rates, and
 * an A/B/C area class from an area. Each public static method trims the district name with
 * SuperTrim, switches on the exact trimmed text, and walks a chain of ranges or small codes to
 * pick a constant. The methods share no state and can be called in any order. A district name that
 * matches no case yields 0 for the rates and an empty string for the class, and three of the four
 * methods discard any exception and return that default.
 */
using Hand.Fendevio.Shared.Sozoku;
namespace Hand.Fendevio.Sozok26
{
    public partial class SozokCommonCls
    {
        // 画地補正用メソッド=========================================================
        /// <summary>
        /// 奥行価格補正を算出する
        /// </summary>
        /// <returns>奥行価格補正</returns>
        public static decimal 奥行価格補正率(string Tikukubun_, decimal Okuiki_)
        {
            // Starts at 0 so that a district name matching no case, or a swallowed exception,
            // returns 0 rather than a usable rate; callers that multiply by this value get 0 in
            // that case.
            decimal result = new decimal(0);
            // Any exception raised inside this block, including one from SuperTrim, is caught by
            // the empty catch below and the method returns whatever result holds at that moment.
            try
            {
                // Matching is exact on the trimmed text, so the district name must carry the same
                // characters as the case labels, including the middle dot in 普通商業・併用住宅地区; any
                // other spelling falls through every case.
                switch (SozokuUtility.SuperTrim(Tikukubun_))
                {
                    // Each district's chain tests ranges that include the lower bound and exclude
                    // the upper one, so a boundary depth belongs to the higher bucket: an Okuiki_
                    // of exactly 6 gets 0.84, not 0.80.
                    case "ビル街地区":
                        // The first bucket has no lower bound, so zero and negative depths are
                        // also given this bucket's rate rather than being rejected.
                        if (Okuiki_ < 6)
                        {
                            result = 0.80m;
                        }
                        else if (Okuiki_ >= 6 && Okuiki_ < 8)
                        {
                            result = 0.84m;
                        }
                        else if (Okuiki_ >= 8 && Okuiki_ < 10)
                        {
                            result = 0.88m;
                        }
                        else if (Okuiki_ >= 10 && Okuiki_ < 12)
                        {
                            result = 0.90m;
                        }
                        else if (Okuiki_ >= 12 && Okuiki_ < 14)
                        {
                            result = 0.91m;
                        }
                        else if (Okuiki_ >= 14 && Okuiki_ < 16)
                        {
                            result = 0.92m;
                        }
                        else if (Okuiki_ >= 16 && Okuiki_ < 20)
                        {
                            result = 0.93m;
                        }
                        else if (Okuiki_ >= 20 && Okuiki_ < 24)
                        {
                            result = 0.94m;
                        }
                        else if (Okuiki_ >= 24 && Okuiki_ < 28)
                        {
                            result = 0.95m;
                        }
                        else if (Okuiki_ >= 28 && Okuiki_ < 32)
                        {
                            result = 0.96m;
                        }
                        else if (Okuiki_ >= 32 && Okuiki_ < 36)
                        {
                            result = 0.97m;
                        }
                        else if (Okuiki_ >= 36 && Okuiki_ < 40)
                        {
                            result = 0.98m;
                        }
                        else if (Okuiki_ >= 40 && Okuiki_ < 44)
                        {
                            result = 0.99m;
                        }
                        else if (Okuiki_ >= 44 && Okuiki_ < 92)
                        {
                            // The rate climbs to 1.00 for depths from 44 up to just under 92, then
                            // falls again for deeper lots; for example, an Okuiki_ of 50 fails
                            // each earlier test and lands here.
                            result = 1.00m;
                        }
                        else if (Okuiki_ >= 92 && Okuiki_ < 96)
                        {
                            result = 0.99m;
                        }
                        else if (Okuiki_ >= 96 && Okuiki_ < 100)
                        {
                            result = 0.97m;
                        }
                        else if (Okuiki_ >= 100)
                        {
                            // The last test has no upper bound, so every depth of 100 or more
                            // keeps 0.95. Together with the unbounded first bucket, every depth
                            // gets a rate in this district.
                            result = 0.95m;
                        }
                        // Leaving the switch goes straight to the return; no further adjustment is
                        // applied to the chosen constant.
                        break;
                    // This district starts higher than ビル街地区 (0.90 below 4) and keeps 1.00 over 14
                    // to under 48, then steps down by about 0.01 to 0.02 for each further 4 units
                    // of depth.
                    case "高度商業地区":
                        if (Okuiki_ < 4)
                        {
                            result = 0.90m;
                        }
                        else if (Okuiki_ >= 4 && Okuiki_ < 6)
                        {
                            result = 0.92m;
                        }
                        else if (Okuiki_ >= 6 && Okuiki_ < 8)
                        {
                            result = 0.94m;
                        }
                        else if (Okuiki_ >= 8 && Okuiki_ < 10)
                        {
                            result = 0.96m;
                        }
                        else if (Okuiki_ >= 10 && Okuiki_ < 12)
                        {
                            result = 0.98m;
                        }
                        else if (Okuiki_ >= 12 && Okuiki_ < 14)
                        {
                            result = 0.99m;
                        }
                        else if (Okuiki_ >= 14 && Okuiki_ < 48)
                        {
                            // The >= 14 part repeats what the failed earlier tests already
                            // guarantee. It states the interval for readers and is harmless if the
                            // order of tests is kept; reordering the branches would change which
                            // bucket a depth falls into.
                            result = 1.00m;
                        }
                        else if (Okuiki_ >= 48 && Okuiki_ < 52)
                        {
                            result = 0.99m;
                        }
                        else if (Okuiki_ >= 52 && Okuiki_ < 56)
                        {
                            result = 0.98m;
                        }
                        else if (Okuiki_ >= 56 && Okuiki_ < 60)
                        {
                            result = 0.97m;
                        }
                        else if (Okuiki_ >= 60 && Okuiki_ < 64)
                        {
                            result = 0.96m;
                        }
                        else if (Okuiki_ >= 64 && Okuiki_ < 68)
                        {
                            result = 0.95m;
                        }
                        else if (Okuiki_ >= 68 && Okuiki_ < 72)
                        {
                            result = 0.94m;
                        }
                        else if (Okuiki_ >= 72 && Okuiki_ < 76)
                        {
                            result = 0.93m;
                        }
                        else if (Okuiki_ >= 76 && Okuiki_ < 80)
                        {
                            result = 0.92m;
                        }
                        else if (Okuiki_ >= 80 && Okuiki_ < 84)
                        {
                            // From 80 onward the steps widen to 0.02 per 4 units, so an Okuiki_ of
                            // 85 gives 0.88 and 95 gives 0.84.
                            result = 0.90m;
                        }
                        else if (Okuiki_ >= 84 && Okuiki_ < 88)
                        {
                            result = 0.88m;
                        }
                        else if (Okuiki_ >= 88 && Okuiki_ < 92)
                        {
                            result = 0.86m;
                        }
                        else if (Okuiki_ >= 92 && Okuiki_ < 96)
                        {
                            result = 0.84m;
                        }
                        else if (Okuiki_ >= 96 && Okuiki_ < 100)
                        {
                            result = 0.82m;
                        }
                        else if (Okuiki_ >= 100)
                        {
                            // Every depth of 100 or more takes the floor value 0.80.
                            result = 0.80m;
                        }
                        break;
                    // The rising part of this table matches 普通商業・併用住宅地区 below 12, but the plateau
                    // at 1.00 ends sooner, at 28 rather than 32.
                    case "繁華街地区":
                        if (Okuiki_ < 4)
                        {
                            result = 0.90m;
                        }
                        else if (Okuiki_ >= 4 && Okuiki_ < 6)
                        {
                            result = 0.92m;
                        }
                        else if (Okuiki_ >= 6 && Okuiki_ < 8)
                        {
                            result = 0.95m;
                        }
                        else if (Okuiki_ >= 8 && Okuiki_ < 10)
                        {
                            result = 0.97m;
                        }
                        else if (Okuiki_ >= 10 && Okuiki_ < 12)
                        {
                            result = 0.99m;
                        }
                        else if (Okuiki_ >= 12 && Okuiki_ < 28)
                        {
                            // A depth of 20 fails the five earlier tests and gets 1.00 here; 28
                            // already falls to 0.98 in the next branch.
                            result = 1.00m;
                        }
                        else if (Okuiki_ >= 28 && Okuiki_ < 32)
                        {
                            result = 0.98m;
                        }
                        else if (Okuiki_ >= 32 && Okuiki_ < 36)
                        {
                            result = 0.96m;
                        }
                        else if (Okuiki_ >= 36 && Okuiki_ < 40)
                        {
                            result = 0.94m;
                        }
                        else if (Okuiki_ >= 40 && Okuiki_ < 44)
                        {
                            result = 0.92m;
                        }
                        else if (Okuiki_ >= 44 && Okuiki_ < 48)
                        {
                            result = 0.90m;
                        }
                        else if (Okuiki_ >= 48 && Okuiki_ < 52)
                        {
                            result = 0.88m;
                        }
                        else if (Okuiki_ >= 52 && Okuiki_ < 56)
                        {
                            result = 0.87m;
                        }
                        else if (Okuiki_ >= 56 && Okuiki_ < 60)
                        {
                            result = 0.86m;
                        }
                        else if (Okuiki_ >= 60 && Okuiki_ < 64)
                        {
                            result = 0.85m;
                        }
                        else if (Okuiki_ >= 64 && Okuiki_ < 68)
                        {
                            result = 0.84m;
                        }
                        else if (Okuiki_ >= 68 && Okuiki_ < 72)
                        {
                            result = 0.83m;
                        }
                        else if (Okuiki_ >= 72 && Okuiki_ < 76)
                        {
                            result = 0.82m;
                        }
                        else if (Okuiki_ >= 76 && Okuiki_ < 80)
                        {
                            result = 0.81m;
                        }
                        else if (Okuiki_ >= 80)
                        {
                            // The floor of 0.80 is reached at 80 here, earlier than in the other
                            // commercial tables, and holds for any greater depth.
                            result = 0.80m;
                        }
                        break;
                    // The case label must match the trimmed input exactly, including the middle
                    // dot; the same label appears in the three other methods.
                    case "普通商業・併用住宅地区":
                        if (Okuiki_ < 4)
                        {
                            result = 0.90m;
                        }
                        else if (Okuiki_ >= 4 && Okuiki_ < 6)
                        {
                            result = 0.92m;
                        }
                        else if (Okuiki_ >= 6 && Okuiki_ < 8)
                        {
                            result = 0.95m;
                        }
                        else if (Okuiki_ >= 8 && Okuiki_ < 10)
                        {
                            result = 0.97m;
                        }
                        else if (Okuiki_ >= 10 && Okuiki_ < 12)
                        {
                            result = 0.99m;
                        }
                        else if (Okuiki_ >= 12 && Okuiki_ < 32)
                        {
                            // The plateau covers 12 to just under 32, so a depth of 31.9 still
                            // gets 1.00 while 32 gets 0.98.
                            result = 1.00m;
                        }
                        else if (Okuiki_ >= 32 && Okuiki_ < 36)
                        {
                            result = 0.98m;
                        }
                        else if (Okuiki_ >= 36 && Okuiki_ < 40)
                        {
                            result = 0.96m;
                        }
                        else if (Okuiki_ >= 40 && Okuiki_ < 44)
                        {
                            result = 0.94m;
                        }
                        else if (Okuiki_ >= 44 && Okuiki_ < 48)
                        {
                            result = 0.92m;
                        }
                        else if (Okuiki_ >= 48 && Okuiki_ < 52)
                        {
                            result = 0.90m;
                        }
                        else if (Okuiki_ >= 52 && Okuiki_ < 56)
                        {
                            result = 0.88m;
                        }
                        else if (Okuiki_ >= 56 && Okuiki_ < 60)
                        {
                            result = 0.87m;
                        }
                        else if (Okuiki_ >= 60 && Okuiki_ < 64)
                        {
                            result = 0.86m;
                        }
                        else if (Okuiki_ >= 64 && Okuiki_ < 68)
                        {
                            result = 0.85m;
                        }
                        else if (Okuiki_ >= 68 && Okuiki_ < 72)
                        {
                            result = 0.84m;
                        }
                        else if (Okuiki_ >= 72 && Okuiki_ < 76)
                        {
                            result = 0.83m;
                        }
                        else if (Okuiki_ >= 76 && Okuiki_ < 80)
                        {
                            result = 0.82m;
                        }
                        else if (Okuiki_ >= 80 && Okuiki_ < 84)
                        {
                            result = 0.81m;
                        }
                        else if (Okuiki_ >= 84)
                        {
                            // This district reaches its 0.80 floor at 84, so a depth of 90 or 200
                            // returns 0.80.
                            result = 0.80m;
                        }
                        break;
                    // The plateau is reached sooner here than in the commercial tables (at 10) and
                    // begins to fall after 24, first in 0.01 and 0.02 steps and then over wider
                    // ranges beyond 72.
                    case "普通住宅地区":
                        if (Okuiki_ < 4)
                        {
                            result = 0.90m;
                        }
                        else if (Okuiki_ >= 4 && Okuiki_ < 6)
                        {
                            result = 0.92m;
                        }
                        else if (Okuiki_ >= 6 && Okuiki_ < 8)
                        {
                            result = 0.95m;
                        }
                        else if (Okuiki_ >= 8 && Okuiki_ < 10)
                        {
                            result = 0.97m;
                        }
                        else if (Okuiki_ >= 10 && Okuiki_ < 24)
                        {
                            // Example: an Okuiki_ of 15 fails the tests for below 4, 4 to 6, 6 to
                            // 8 and 8 to 10, and gets 1.00; an Okuiki_ of 25 would go on to 0.99.
                            result = 1.00m;
                        }
                        else if (Okuiki_ >= 24 && Okuiki_ < 28)
                        {
                            result = 0.99m;
                        }
                        else if (Okuiki_ >= 28 && Okuiki_ < 32)
                        {
                            result = 0.98m;
                        }
                        else if (Okuiki_ >= 32 && Okuiki_ < 36)
                        {
                            result = 0.96m;
                        }
                        else if (Okuiki_ >= 36 && Okuiki_ < 40)
                        {
                            result = 0.94m;
                        }
                        else if (Okuiki_ >= 40 && Okuiki_ < 44)
                        {
                            result = 0.92m;
                        }
                        else if (Okuiki_ >= 44 && Okuiki_ < 48)
                        {
                            result = 0.91m;
                        }
                        else if (Okuiki_ >= 48 && Okuiki_ < 52)
                        {
                            result = 0.90m;
                        }
                        else if (Okuiki_ >= 52 && Okuiki_ < 56)
                        {
                            result = 0.88m;
                        }
                        else if (Okuiki_ >= 56 && Okuiki_ < 60)
                        {
                            result = 0.87m;
                        }
                        else if (Okuiki_ >= 60 && Okuiki_ < 64)
                        {
                            result = 0.86m;
                        }
                        else if (Okuiki_ >= 64 && Okuiki_ < 68)
                        {
                            result = 0.85m;
                        }
                        else if (Okuiki_ >= 68 && Okuiki_ < 72)
                        {
                            result = 0.84m;
                        }
                        else if (Okuiki_ >= 72 && Okuiki_ < 80)
                        {
                            // From 72 the buckets widen from 4 units to 8 and then 12 units, so 72
                            // through just under 80 share 0.83, and 88 through just under 100
                            // share 0.81.
                            result = 0.83m;
                        }
                        else if (Okuiki_ >= 80 && Okuiki_ < 88)
                        {
                            result = 0.82m;
                        }
                        else if (Okuiki_ >= 88 && Okuiki_ < 100)
                        {
                            result = 0.81m;
                        }
                        else if (Okuiki_ >= 100)
                        {
                            // Depths of 100 or more take 0.80.
                            result = 0.80m;
                        }
                        break;
                    // The shallow-depth rates (0.85 below 4) are the same as in 大工場地区 up to 20;
                    // the two tables differ only after 60.
                    case "中小工場地区":
                        if (Okuiki_ < 4)
                        {
                            result = 0.85m;
                        }
                        else if (Okuiki_ >= 4 && Okuiki_ < 6)
                        {
                            result = 0.90m;
                        }
                        else if (Okuiki_ >= 6 && Okuiki_ < 8)
                        {
                            result = 0.93m;
                        }
                        else if (Okuiki_ >= 8 && Okuiki_ < 10)
                        {
                            result = 0.95m;
                        }
                        else if (Okuiki_ >= 10 && Okuiki_ < 12)
                        {
                            result = 0.96m;
                        }
                        else if (Okuiki_ >= 12 && Okuiki_ < 14)
                        {
                            result = 0.97m;
                        }
                        else if (Okuiki_ >= 14 && Okuiki_ < 16)
                        {
                            result = 0.98m;
                        }
                        else if (Okuiki_ >= 16 && Okuiki_ < 20)
                        {
                            result = 0.99m;
                        }
                        else if (Okuiki_ >= 20 && Okuiki_ < 60)
                        {
                            // The plateau from 20 to just under 60 is the widest here apart from
                            // 大工場地区, which never leaves 1.00 once it reaches 20.
                            result = 1.00m;
                        }
                        else if (Okuiki_ >= 60 && Okuiki_ < 64)
                        {
                            result = 0.99m;
                        }
                        else if (Okuiki_ >= 64 && Okuiki_ < 68)
                        {
                            result = 0.98m;
                        }
                        else if (Okuiki_ >= 68 && Okuiki_ < 72)
                        {
                            result = 0.97m;
                        }
                        else if (Okuiki_ >= 72 && Okuiki_ < 80)
                        {
                            result = 0.96m;
                        }
                        else if (Okuiki_ >= 80 && Okuiki_ < 88)
                        {
                            result = 0.93m;
                        }
                        else if (Okuiki_ >= 88)
                        {
                            // Depths of 88 or more end at 0.90, a higher floor than the 0.80 used
                            // by the commercial and residential tables.
                            result = 0.90m;
                        }
                        break;
                    // Same rates as 中小工場地区 below 20, but with no decrease for deep lots.
                    case "大工場地区":
                        if (Okuiki_ < 4)
                        {
                            result = 0.85m;
                        }
                        else if (Okuiki_ >= 4 && Okuiki_ < 6)
                        {
                            result = 0.90m;
                        }
                        else if (Okuiki_ >= 6 && Okuiki_ < 8)
                        {
                            result = 0.93m;
                        }
                        else if (Okuiki_ >= 8 && Okuiki_ < 10)
                        {
                            result = 0.95m;
                        }
                        else if (Okuiki_ >= 10 && Okuiki_ < 12)
                        {
                            result = 0.96m;
                        }
                        else if (Okuiki_ >= 12 && Okuiki_ < 14)
                        {
                            result = 0.97m;
                        }
                        else if (Okuiki_ >= 14 && Okuiki_ < 16)
                        {
                            result = 0.98m;
                        }
                        else if (Okuiki_ >= 16 && Okuiki_ < 20)
                        {
                            result = 0.99m;
                        }
                        else if (Okuiki_ >= 20)
                        {
                            // Any depth of 20 or more returns 1.00, so this table never falls
                            // after reaching full value.
                            result = 1.00m;
                        }
                        break;
                }
            }
            catch
            {

            }
            // Reached after a matched district, an unmatched district (0) or a swallowed
            // exception; callers cannot tell a failed lookup from a deliberate 0.
            return result;
        }

        /// <summary>
        /// 側方路線影響加算率を算出する
        /// </summary>
        public static decimal 側方路線影響加算率(string Tikukubun_, byte TotiKubun_)
        {
            // Starts at 0, which is also the value returned for an unmatched district or for a
            // TotiKubun_ other than 0 or 1.
            decimal result = new decimal(0);
            // As in 奥行価格補正率, any exception inside the try is discarded by the empty catch and the
            // current result is returned.
            try
            {
                // Districts that share a rate use stacked case labels below, so changing one
                // label's rate means splitting that shared group.
                switch (SozokuUtility.SuperTrim(Tikukubun_))
                {
                    case "ビル街地区":
                        // Within each district only TotiKubun_ 0 and 1 carry a rate. For each
                        // district the rate for 1 is lower than the rate for 0, here 0.03 against
                        // 0.07.
                        switch (TotiKubun_)
                        {
                            case 0:
                                result = 0.07m;
                                break;
                            case 1:
                                result = 0.03m;
                                break;
                            // Any other byte value leaves result at 0, so an unexpected code
                            // silently adds nothing instead of failing.
                            default:
                                break;
                        }
                        break;
                    // The two labels fall through to one block, so 高度商業地区 and 繁華街地区 always get the
                    // same side-road rate (0.10 or 0.05).
                    case "高度商業地区":
                    case "繁華街地区":
                        switch (TotiKubun_)
                        {
                            case 0:
                                result = 0.10m;
                                break;
                            case 1:
                                result = 0.05m;
                                break;
                            default:
                                break;
                        }
                        break;
                    // Example: TotiKubun_ 1 for this district skips case 0 and sets 0.04;
                    // TotiKubun_ 2 hits default and returns 0.
                    case "普通商業・併用住宅地区":
                        switch (TotiKubun_)
                        {
                            case 0:
                                result = 0.08m;
                                break;
                            case 1:
                                result = 0.04m;
                                break;
                            default:
                                break;
                        }
                        break;
                    // 普通住宅地区 and 中小工場地区 share 0.03 and 0.02 here, though their depth tables in
                    // 奥行価格補正率 differ.
                    case "普通住宅地区":
                    case "中小工場地区":
                        switch (TotiKubun_)
                        {
                            case 0:
                                result = 0.03m;
                                break;
                            case 1:
                                result = 0.02m;
                                break;
                            default:
                                break;
                        }
                        break;
                    // This district gives the smallest rates in this method, 0.02 for code 0 and
                    // 0.01 for code 1.
                    case "大工場地区":
                        switch (TotiKubun_)
                        {
                            case 0:
                                result = 0.02m;
                                break;
                            case 1:
                                result = 0.01m;
                                break;
                            default:
                                break;
                        }
                        break;
                }
            }
            catch
            {

            }
            // Returns the rate chosen above, or 0 for an unmatched district, an unhandled code, or
            // a swallowed exception.
            return result;

        }

        /// <summary>
        /// ニ方路線影響加算率を算出する
        /// </summary>
        public static decimal 二方路線影響加算率(string Tikukubun_)
        {
            // Starts at 0, which is returned when the trimmed district name matches none of the
            // labels.
            decimal result = new decimal(0);
            // Unlike the other three methods this switch has no try/catch, so an exception thrown
            // by SuperTrim reaches the caller instead of turning into 0.
            switch (SozokuUtility.SuperTrim(Tikukubun_))
            {
                // The rate depends only on the district; there is no land-type code here, unlike
                // 側方路線影響加算率.
                case "ビル街地区":
                    result = 0.03m;
                    break;
                // Stacked labels give 高度商業地区 and 繁華街地区 the same 0.07, the highest rate in this
                // method.
                case "高度商業地区":
                case "繁華街地区":
                    result = 0.07m;
                    break;
                case "普通商業・併用住宅地区":
                    result = 0.05m;
                    break;
                // All three labels fall through to 0.02, including both factory districts and
                // 普通住宅地区.
                case "普通住宅地区":
                case "中小工場地区":
                case "大工場地区":
                    result = 0.02m;
                    break;
            }
            // For a known district the result is one of 0.02, 0.03, 0.05 or 0.07; otherwise it is
            // 0.
            return result;
        }

        /// <summary>
        /// 地積区分を算出する
        /// </summary>
        public static string 地積区分(string Tikukubun_, decimal Tiseki_)
        {
            // An empty string is the class returned when the district is unmatched (ビル街地区 has no
            // case here), when Tiseki_ falls outside every range of its district, or when an
            // exception is swallowed.
            string result = string.Empty;
            try
            {
                // Each district below splits Tiseki_ into three classes with a lower bound that is
                // included and an upper bound that is not, so an area exactly at a threshold takes
                // the next class.
                switch (SozokuUtility.SuperTrim(Tikukubun_))
                {
                    // Example: a Tiseki_ of 1000 fails < 1000, passes the 1000 to under 1500 test
                    // and returns "B"; 1500 returns "C".
                    case "高度商業地区":
                        if (Tiseki_ < 1000)
                        {
                            result = "A";
                        }
                        else if (Tiseki_ >= 1000 && Tiseki_ < 1500)
                        {
                            result = "B";
                        }
                        else if (Tiseki_ >= 1500)
                        {
                            result = "C";
                        }
                        break;
                    // The thresholds here are 450 and 700, the lowest of the commercial districts
                    // in this method.
                    case "繁華街地区":
                        if (Tiseki_ < 450)
                        {
                            result = "A";
                        }
                        else if (Tiseki_ >= 450 && Tiseki_ < 700)
                        {
                            result = "B";
                        }
                        else if (Tiseki_ >= 700)
                        {
                            result = "C";
                        }
                        break;
                    // Thresholds are 650 and 1000, so a Tiseki_ of 650 is "B" and 999.9 is still
                    // "B".
                    case "普通商業・併用住宅地区":
                        if (Tiseki_ < 650)
                        {
                            result = "A";
                        }
                        else if (Tiseki_ >= 650 && Tiseki_ < 1000)
                        {
                            result = "B";
                        }
                        else if (Tiseki_ >= 1000)
                        {
                            result = "C";
                        }
                        break;
                    // Thresholds are 500 and 750; any area under 500, including zero or a negative
                    // value, gives "A".
                    case "普通住宅地区":
                        if (Tiseki_ < 500)
                        {
                            result = "A";
                        }
                        else if (Tiseki_ >= 500 && Tiseki_ < 750)
                        {
                            result = "B";
                        }
                        else if (Tiseki_ >= 750)
                        {
                            result = "C";
                        }
                        break;
                    // The factory districts use much larger thresholds, 3500 and 5000, than the
                    // commercial and residential districts.
                    case "中小工場地区":
                        if (Tiseki_ < 3500)
                        {
                            result = "A";
                        }
                        else if (Tiseki_ >= 3500 && Tiseki_ < 5000)
                        {
                            result = "B";
                        }
                        else if (Tiseki_ >= 5000)
                        {
                            result = "C";
                        }
                        break;
                    // Same thresholds as 中小工場地区 for "A" and "B", but "C" has an upper bound.
                    case "大工場地区":
                        if (Tiseki_ < 3500)
                        {
                            result = "A";
                        }
                        else if (Tiseki_ >= 3500 && Tiseki_ < 5000)
                        {
                            result = "B";
                        }
                        else if (Tiseki_ >= 5000 && Tiseki_ <= 9000)
                        {
                            // "C" covers 5000 up to and including 9000; a Tiseki_ above 9000
                            // matches no branch and the method returns the empty string for this
                            // district.
                            result = "C";
                        }
                        break;
                }
            }
            catch
            {

            }
            // Returns "A", "B", "C" or the empty string; callers must handle the empty string as
            // no class.
            return result;

        }
    }
}
