using System;

namespace DormeTix
{
	public class CStr
	{
		public CStr (){}

		public static int StrToInt(string str)
		{
			// Any parse failure, null included, returns 0, which looks the same as a real "0".
			try {return int.Parse(str);} catch {return 0;}
		}

		public static bool StrToInt(string str, ref int i)
		{
			// On failure i keeps its previous value.
			try {i=int.Parse(str); return true;} catch {return false;}	
		}

		public static double StrToDbl(string str)
		{
			try {return double.Parse(str);} catch {return 0.0;}	
		}

		public static bool StrToDbl(string str, ref double d)
		{
			try {d=double.Parse(str); return true;} catch {return false;}	
		}

        /// <summary>
        /// Kaufmännisch runden – bei 0,5 aufrunden 
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e">Anzahl der Kommastellen (0, 2)</param>
        /// <returns></returns>
		public static double Round(Decimal d, int e)
		{
			// Midpoints go away from zero: 2.5 becomes 3 and -2.5 becomes -3.
			Decimal den=decimal.Round(d,e,MidpointRounding.AwayFromZero);
			return decimal.ToDouble(den);	
		}

        /// <summary>
        /// Immer abrunden 
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
		public static int RoundDown(double d)
	{
		decimal res;
		res=(decimal)d;
		// Floor goes down for negatives too, so -1.7 gives -2.
		res=decimal.Floor(res);
		return decimal.ToInt32(res);	
	}

        /// <summary>
        /// Immer aufrunden 
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
		public static int RoundUp(double d)
		{
			decimal den;
			den=(decimal)d;
			den=decimal.Truncate(den);
			double d2=decimal.ToDouble(den);
			int k=decimal.ToInt32(den);
			// 2.3 gives 3 and 4.0 stays 4. For negatives truncation already rounds up: -1.7 gives -1.
			if (d<=d2) return k; else return k+1;
		}

        /// <summary>
        /// Aufrunden auf ein Mehrfaches von batch 
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
		public static double RoundRangeUp(double d, double batch) 
		{
			// The remainder keeps the sign of d. For example, 7 with batch 5 gives 10.
			double rest = d % batch;
			if (rest > 0)
				return d - rest + batch;
			return d - rest;
		}

        /// <summary>
        /// Abrunden auf ein Mehrfaches von batch 
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
		public static double RoundRangeDn(double d, double batch) 
		{
			// The remainder keeps the sign of d, so a negative one steps down one batch more.
			double rest = d % batch;
			if (rest < 0)
				return d - rest - batch;
			return d - rest;
		}

		public static DateTime RoundTimeUp30(DateTime d)
		{
			// Seconds count, so 10:00:01 becomes 10:30 and 10:40 becomes 11:00.
			DateTime dr = new DateTime(d.Year, d.Month, d.Day, d.Hour, 0, 0);
			if (dr < d)
				dr = dr.AddMinutes(30);
			if (dr < d)
				dr = dr.AddMinutes(30);
			return dr;
		}

		public static DateTime RoundTimeDn30(DateTime d)
		{
			DateTime dr = new DateTime(d.Year, d.Month, d.Day, d.Hour, 0, 0);
			// 10:40 becomes 10:30 and 10:20 becomes 10:00.
			if (dr.AddMinutes(30) > d)
				return dr;
		
			return dr.AddMinutes(30);
		}
		
        /// <summary>
        /// Aufrunden auf genau i Stellen nach dem Komma
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
		public static double RoundDecUp(double d, int i)
		{
			// Math.Round may land below d. One step of 10^-i then lifts it, so 1.234 with i=2
			// gives 1.24.
			double dr = System.Math.Round(d, i);
			if (dr == d)
				return dr;
			else if (dr < d)
				return dr + Math.Pow(10, -i);
			else
				return dr;
		}

        /// <summary>
        /// Abrunden auf genau i Stellen nach dem Komma
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
		public static double RoundDecDn(double d, int i)
		{
			double dr = System.Math.Round(d, i);
			if (dr == d)
				return dr;
			else if (dr > d)
				return dr - Math.Pow(10, -i);
			else
				return dr;
		}

		public static DateTime GetMonthlyDate(DateTime DtTm, bool First, int MonthToAdd)
		{
			// When First is false, the code takes the next month's first day minus one day. For
			// example, Jan 15 with 0 gives Jan 31.
			if (!First)
				MonthToAdd++;

			DateTime dr = new DateTime(DtTm.Year, DtTm.Month, 1);			
			dr = dr.AddMonths(MonthToAdd);
			if (First)
				return dr;
			else
				return dr.AddDays(-1);		
		}
	}
}
