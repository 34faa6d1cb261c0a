using System.Drawing;
using System.Globalization;
using System.Xml;

namespace CustomControls.BaseClasses
{
	/// <summary>
	/// The base of a report item. X and Y are hundredths of an inch from its section's top left
	/// corner. GetXML writes an element named after the class, with every value as an attribute,
	/// and the constructor from that element restores them.
	/// </summary>
	public abstract class PrintCommand
	{
		private int x;
		private int y;

		protected PrintCommand()
		{
		}
		protected PrintCommand(XmlNode xn)
		{
			x = GetInt(xn, "X");
			y = GetInt(xn, "Y");
		}
		public int X
		{
			get { return x; }
			set { x = value; }
		}
		public int Y
		{
			get { return y; }
			set { y = value; }
		}

		public virtual XmlElement GetXML(XmlDocument xDoc)
		{
			XmlElement xe = xDoc.CreateElement(GetType().Name);
			xe.SetAttribute("X", x.ToString(CultureInfo.InvariantCulture));
			xe.SetAttribute("Y", y.ToString(CultureInfo.InvariantCulture));
			return xe;
		}

		/// <summary>
		/// Draws the item in a section whose top left corner is at left, top.
		/// </summary>
		public abstract void Draw(Graphics g, float left, float top, PrintEngine engine, int section);

		protected static string GetText(XmlNode xn, string name)
		{
			return xn.Attributes[name].Value;
		}
		protected static int GetInt(XmlNode xn, string name)
		{
			return int.Parse(GetText(xn, name), CultureInfo.InvariantCulture);
		}
		protected static Color GetColor(XmlNode xn, string name)
		{
			return ColorTranslator.FromHtml(GetText(xn, name));
		}
		protected static void SetColor(XmlElement xe, string name, Color color)
		{
			xe.SetAttribute(name, ColorTranslator.ToHtml(color));
		}
	}
}
