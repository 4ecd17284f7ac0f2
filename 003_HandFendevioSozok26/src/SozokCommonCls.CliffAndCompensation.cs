/*
 * Maps decimal inputs to fixed tiered constants, each through its own chain of range checks.
 * がけ地補正率 picks one of four ten-band tables by the byte Houi_ and then a band of Tiseki_ in steps
 * of 0.1. 企業者報酬計算要素１ and 企業者報酬計算要素２ split Rieki_ into the same four positive bands, returning a
 * rate and a fixed amount respectively. No state is shared, and the methods do not call each
 * other.
 */
using System;
using System.Drawing.Printing;
using System.Management;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Microsoft.VisualBasic;

namespace Hand.Fendevio.Sozok26
{
	/// <summary>
	/// 遺産相続システムにおける、全般ルーチン郡
	/// </summary>

	public partial class SozokCommonCls
	{
		/// <summary>がけ地補正率に斜面の方位を含めたもの</summary>
		/// -----------------------------------------------------------------------
		public static decimal がけ地補正率(Byte Houi_, decimal Tiseki_)
		{
			// Stays 0 when Houi_ is outside 0 to 3 or when Tiseki_ is below 0.1, so callers cannot
			// tell these cases from a real result.
			decimal intRtn = 0;
				
			try
			{
				// In every band, a higher Houi_ gives a lower factor: the 0.1 band runs 0.96,
				// 0.95, 0.94, 0.93 and the top band runs 0.70, 0.65, 0.60, 0.53. For example,
				// Houi_ 2 with Tiseki_ 0.35 falls in the 0.3 band and gives 0.86.
				switch(Houi_)
				{
					case 0:
						// Each band includes its lower bound and excludes its upper one, so
						// exactly 0.2 takes the second band. Negative values give 0, and every
						// value from 0.9 upward, including values above 1, takes the last factor.
						if(Tiseki_ < (decimal)0.1) 
							intRtn = (decimal)0.00;
						else if(Tiseki_>=(decimal)0.1 && Tiseki_<(decimal)0.2)
							intRtn = (decimal)0.96;
						else if(Tiseki_>=(decimal)0.2 && Tiseki_<(decimal)0.3)
							intRtn = (decimal)0.92;
						else if(Tiseki_>=(decimal)0.3 && Tiseki_<(decimal)0.4)
							intRtn = (decimal)0.88;
						else if(Tiseki_>=(decimal)0.4 && Tiseki_<(decimal)0.5)
							intRtn = (decimal)0.85;
						else if(Tiseki_>=(decimal)0.5 && Tiseki_<(decimal)0.6)
							intRtn = (decimal)0.82;
						else if(Tiseki_>=(decimal)0.6 && Tiseki_<(decimal)0.7)
							intRtn = (decimal)0.79;
						else if(Tiseki_>=(decimal)0.7 && Tiseki_<(decimal)0.8)
							intRtn = (decimal)0.76;
						else if(Tiseki_>=(decimal)0.8 && Tiseki_<(decimal)0.9)
							intRtn = (decimal)0.73;
						else if(Tiseki_>=(decimal)0.9)
							intRtn = (decimal)0.70;
						break;
					case 1:
						if(Tiseki_ < (decimal)0.1) 
							intRtn = (decimal)0.00;
						else if(Tiseki_>=(decimal)0.1 && Tiseki_<(decimal)0.2)
							intRtn = (decimal)0.95;
						else if(Tiseki_>=(decimal)0.2 && Tiseki_<(decimal)0.3)
							intRtn = (decimal)0.91;
						else if(Tiseki_>=(decimal)0.3 && Tiseki_<(decimal)0.4)
							intRtn = (decimal)0.87;
						else if(Tiseki_>=(decimal)0.4 && Tiseki_<(decimal)0.5)
							intRtn = (decimal)0.84;
						else if(Tiseki_>=(decimal)0.5 && Tiseki_<(decimal)0.6)
							intRtn = (decimal)0.81;
						else if(Tiseki_>=(decimal)0.6 && Tiseki_<(decimal)0.7)
							intRtn = (decimal)0.77;
						else if(Tiseki_>=(decimal)0.7 && Tiseki_<(decimal)0.8)
							intRtn = (decimal)0.74;
						else if(Tiseki_>=(decimal)0.8 && Tiseki_<(decimal)0.9)
							intRtn = (decimal)0.70;
						else if(Tiseki_>=(decimal)0.9)
							intRtn = (decimal)0.65;
						break;
					case 2:
						if(Tiseki_ < (decimal)0.1) 
							intRtn = (decimal)0.00;
						else if(Tiseki_>=(decimal)0.1 && Tiseki_<(decimal)0.2)
							intRtn = (decimal)0.94;
						else if(Tiseki_>=(decimal)0.2 && Tiseki_<(decimal)0.3)
							intRtn = (decimal)0.90;
						else if(Tiseki_>=(decimal)0.3 && Tiseki_<(decimal)0.4)
							intRtn = (decimal)0.86;
						else if(Tiseki_>=(decimal)0.4 && Tiseki_<(decimal)0.5)
							intRtn = (decimal)0.82;
						else if(Tiseki_>=(decimal)0.5 && Tiseki_<(decimal)0.6)
							intRtn = (decimal)0.78;
						else if(Tiseki_>=(decimal)0.6 && Tiseki_<(decimal)0.7)
							intRtn = (decimal)0.74;
						else if(Tiseki_>=(decimal)0.7 && Tiseki_<(decimal)0.8)
							intRtn = (decimal)0.70;
						else if(Tiseki_>=(decimal)0.8 && Tiseki_<(decimal)0.9)
							intRtn = (decimal)0.66;
						else if(Tiseki_>=(decimal)0.9)
							intRtn = (decimal)0.60;
						break;
					case 3:
						if(Tiseki_ < (decimal)0.1) 
							intRtn = (decimal)0.00;
						else if(Tiseki_>=(decimal)0.1 && Tiseki_<(decimal)0.2)
							intRtn = (decimal)0.93;
						else if(Tiseki_>=(decimal)0.2 && Tiseki_<(decimal)0.3)
							intRtn = (decimal)0.88;
						else if(Tiseki_>=(decimal)0.3 && Tiseki_<(decimal)0.4)
							intRtn = (decimal)0.83;
						else if(Tiseki_>=(decimal)0.4 && Tiseki_<(decimal)0.5)
							intRtn = (decimal)0.78;
						else if(Tiseki_>=(decimal)0.5 && Tiseki_<(decimal)0.6)
							intRtn = (decimal)0.73;
						else if(Tiseki_>=(decimal)0.6 && Tiseki_<(decimal)0.7)
							intRtn = (decimal)0.68;
						else if(Tiseki_>=(decimal)0.7 && Tiseki_<(decimal)0.8)
							intRtn = (decimal)0.63;
						else if(Tiseki_>=(decimal)0.8 && Tiseki_<(decimal)0.9)
							intRtn = (decimal)0.58;
						else if(Tiseki_>=(decimal)0.9)
							intRtn = (decimal)0.53;
						break;
				}
			}
			catch
			{}
			// The catch swallows any exception, so the method always returns a decimal and never
			// throws.
			return intRtn;
		}
		/// <summary>企業者報酬計算要素１</summary>
		/// -----------------------------------------------------------------------
		public static decimal 企業者報酬計算要素１(decimal Rieki_)
		{
			decimal intRtn = 0;
				
			try
			{
				// The bands include their upper bound. Exactly 100000000 gives 0.3, while
				// 100000001 gives 0.2. Zero or a negative Rieki_ gives 0.
				if(Rieki_ <= 0)
					intRtn = 0;
				else if(Rieki_ > 0 && Rieki_ <= 100000000)
					intRtn = (decimal)0.3;
				else if(Rieki_ > 100000000 && Rieki_ <= 300000000)
					intRtn = (decimal)0.2;
				else if(Rieki_ > 300000000 && Rieki_ <= 500000000)
					intRtn = (decimal)0.1;
				else if(Rieki_ > 500000000)
					intRtn = (decimal)0.05;

			}
			catch
			{}
			// A Rieki_ of 400000000 lands in the third band and returns 0.1.
			return intRtn;
		}
		/// <summary>企業者報酬計算要素２</summary>
		/// -----------------------------------------------------------------------
		public static decimal 企業者報酬計算要素２(decimal Rieki_)
		{
			decimal intRtn = 0;
				
			try
			{
				// The band edges match 企業者報酬計算要素１, so any Rieki_ lands in the same band in both
				// methods. For example, 250000000 gives 20000000 here and 0.2 there.
				if(Rieki_ <= 0)
					intRtn = 0;
				else if(Rieki_ > 0 && Rieki_ <= 100000000)
					intRtn = 10000000;
				else if(Rieki_ > 100000000 && Rieki_ <= 300000000)
					intRtn = 20000000;
				else if(Rieki_ > 300000000 && Rieki_ <= 500000000)
					intRtn = 50000000;
				else if(Rieki_ > 500000000)
					intRtn = 75000000;

			}
			catch
			{}
			// The amounts rise with the band while the rates in 企業者報酬計算要素１ fall. Above 500000000
			// this method returns 75000000, and for zero or less it returns 0.
			return intRtn;
		}
	}
}
