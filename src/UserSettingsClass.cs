/*
 * Holds eleven graph axis limits and tick spacings as doubles and converts them to and from
 * DisplaySettingsClass, whose strings carry whole numbers of tenths. Loading divides by ten and
 * falls back to the constructor's defaults on failure. Converting back multiplies by ten.
 */
using System;

namespace CrimpControlSoftware
{
	/// <summary>
	/// Trida, uzivatelske nastaveni os grafu
	/// </summary>
	public class UserSettingsClass
	{
		public double imin;
		public double imax;
		public double dimin;
		public double dimax;
		public double tmax;
		public double majorX;
		public double minorX;
		public double major_i;
		public double minor_i;
		public double major_di;
		public double minor_di;


		/// <summary>
		/// These defaults are repeated in the catch of LoadFromDisplayClass, so keep both in step.
		/// </summary>
		public UserSettingsClass ()
		{
			imin = -5;
			imax = 25;
			dimin = -40;
			dimax = 40;
			tmax = 10;
			majorX = 10;
			minorX = 1;
			major_i = 10;
			minor_i = 1;
			major_di = 10;
			minor_di = 1;

		}

		/// <summary>
		/// Nactu data z displayclass.
		/// </summary>
		/// <param name="disp"></param>
		public void LoadFromDisplayClass(DisplaySettingsClass disp)
		{
			// Each string is parsed as integer tenths, so "250" gives 25.0. If any parse throws,
			// the catch resets every field, so no half-loaded mix remains.
			try 
			{
				imin = int.Parse(disp.imin) * 0.1;
				imax = int.Parse(disp.imax) * 0.1;
				dimin = int.Parse(disp.dimin) * 0.1;
				dimax = int.Parse(disp.dimax) * 0.1;
				tmax = int.Parse(disp.tmax) * 0.1;
				majorX = int.Parse(disp.majorX ) * 0.1;
				minorX  = int.Parse(disp.minorX ) * 0.1;
				major_i = int.Parse(disp.major_i) * 0.1;
				minor_i = int.Parse(disp.minor_i) * 0.1;
				major_di = int.Parse(disp.major_di) * 0.1;
				minor_di = int.Parse(disp.minor_di) * 0.1;


			}
			catch
			{
				imin = -5;
				imax = 25;
				dimin = -40;
				dimax = 40;
				tmax = 10;
				majorX = 10;
				minorX = 1;
				major_i = 10;
				minor_i = 1;
				major_di = 10;
				minor_di = 1;
			}
		}

		public DisplaySettingsClass ConvertToDisplayClass()
		{
			DisplaySettingsClass ds = new DisplaySettingsClass();
			try 
			{
				// The cast truncates toward zero, so 2.57 becomes "25" and -2.57 becomes "-25".
				ds.imin = String.Format("{0}",(int)(this.imin*10));
				ds.imax = String.Format("{0}",(int)(this.imax*10));
				ds.dimin = String.Format("{0}",(int)(this.dimin*10));
				ds.dimax = String.Format("{0}",(int)(this.dimax*10));
				ds.tmax = String.Format("{0}",(int)(this.tmax*10));
				ds.majorX = String.Format("{0}",(int)(this.majorX*10));
				ds.minorX = String.Format("{0}",(int)(this.minorX*10));
				ds.major_i = String.Format("{0}",(int)(this.major_i*10));
				ds.minor_i = String.Format("{0}",(int)(this.minor_i*10));
				ds.major_di = String.Format("{0}",(int)(this.major_di*10));
				ds.minor_di = String.Format("{0}",(int)(this.minor_di*10));
				return ds;
			}
			catch
			{
				// A failed conversion yields null rather than a partly filled object.
				return null;
			}
		}
	}
}
