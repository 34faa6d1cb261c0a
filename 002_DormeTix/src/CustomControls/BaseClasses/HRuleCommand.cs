/*
 * Draws a horizontal rule as a report item, from the item's X, Y in its section and running Width
 * hundredths of an inch to the right. The XML constructor reads Width, Thickness and Color from
 * attributes, and GetXML writes them back beside the base X and Y.
 */
using System.Drawing;
using System.Xml;

namespace CustomControls.BaseClasses
{
	/// <summary>
	/// A horizontal line of Width, Thickness and Color.
	/// </summary>
	public class HRuleCommand : PrintCommand
	{
		private int width = 100;
		private int thickness = 1;
		private Color color = Color.Black;

		public HRuleCommand()
		{
		}
		public HRuleCommand(XmlNode xn) : base(xn)
		{
			// Every attribute must be present, because GetText fails on a missing one; the field
			// defaults above serve only the parameterless constructor.
			width = GetInt(xn, "Width");
			thickness = GetInt(xn, "Thickness");
			color = GetColor(xn, "Color");
		}
		public int Width
		{
			get { return width; }
			set { width = value; }
		}
		public int Thickness
		{
			get { return thickness; }
			set { thickness = value; }
		}
		public Color Color
		{
			get { return color; }
			set { color = value; }
		}

		public override XmlElement GetXML(XmlDocument xDoc)
		{
			XmlElement xe = base.GetXML(xDoc);
			xe.SetAttribute("Width", width.ToString());
			xe.SetAttribute("Thickness", thickness.ToString());
			SetColor(xe, "Color", color);
			return xe;
		}

		public override void Draw(Graphics g, float left, float top, PrintEngine engine, int section)
		{
			// The pen's default alignment centres the stroke on top + Y, so a thick rule spreads
			// equally above and below that height; the using disposes the pen after each draw.
			using (Pen pen = new Pen(color, thickness))
				g.DrawLine(pen, left + X, top + Y, left + X + width, top + Y);
		}

		public override string ToString()
		{
			return "HRule";
		}
	}
}
