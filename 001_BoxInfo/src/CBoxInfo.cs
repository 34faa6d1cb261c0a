/*
 * Holds the data for one box: its size, two points and a maximum container size as CVertex values,
 * plus a line number, a set name and a box name. The Category and Description attributes group and
 * caption each property in a property browser.
 */
using System.ComponentModel;

namespace BoxInfo
{
	public class CBoxInfo
	{
		private CVertex _Box;
		private CVertex _Point1;
		private CVertex _Point2;
		private CVertex _Max;
		private int _Line;
		private string _SetName;
		private string _BoxName;

		/// <summary>
		/// Leaves every CVertex property null and Line at 0 until a caller assigns them.
		/// </summary>
		public CBoxInfo()
		{

		}
		[CategoryAttribute("Apperance"),
		DescriptionAttribute("The box size.")]
		public CVertex Box
		{
			get
			{
				return _Box;
			}
			set
			{
				// Stores the reference itself, so later changes to the same CVertex through Set or
				// Push also show up here.
				_Box = value;
			}
		}

		[CategoryAttribute("Layout"),
		DescriptionAttribute("1st Point.")]
		public CVertex Point1
		{
			get
			{
				return _Point1;
			}
			set
			{
				_Point1 = value;
			}
		}

		[CategoryAttribute("Layout"),
		DescriptionAttribute("2nd Point.")]
		public CVertex Point2
		{
			get
			{
				return _Point2;
			}
			set
			{
				_Point2 = value;
			}
		}

		[CategoryAttribute("Apperance"),
		DescriptionAttribute("Max container size.")]
		public CVertex Max
		{
			get
			{
				return _Max;
			}
			set
			{
				_Max = value;
			}
		}

		[CategoryAttribute("Data"),
		DescriptionAttribute("Line No.")]
		public int Line
		{
			get
			{
				return _Line;
			}
			set
			{
				_Line = value;
			}
		}

		[CategoryAttribute("Data"),
		DescriptionAttribute("Set Name.")]
		public string SetName
		{
			get
			{
				return _SetName;
			}
			set
			{
				_SetName = value;
			}
		}
		[CategoryAttribute("Data"),
		DescriptionAttribute("Box Name.")]
		public string BoxName
		{
			get
			{
				return _BoxName;
			}
			set
			{
				_BoxName = value;
			}
		}

	}

}
