using System;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace CustomControls.BaseClasses
{
	/// <summary>
	/// The base of the items that print a text: its Font and ForeColor, kept in the XML beside X
	/// and Y.
	/// </summary>
	public abstract class TextItemCommand : PrintCommand
	{
		private Font font = new Font(FontFamily.GenericSansSerif, 10f);
		private Color foreColor = Color.Black;

		protected TextItemCommand()
		{
		}
		protected TextItemCommand(XmlNode xn) : base(xn)
		{
			font = new Font(GetText(xn, "FontName"), float.Parse(GetText(xn, "FontSize"), CultureInfo.InvariantCulture),
				(FontStyle)Enum.Parse(typeof(FontStyle), GetText(xn, "FontStyle")));
			foreColor = GetColor(xn, "ForeColor");
		}
		public Font Font
		{
			get { return font; }
			set { font = value; }
		}
		public Color ForeColor
		{
			get { return foreColor; }
			set { foreColor = value; }
		}

		public override XmlElement GetXML(XmlDocument xDoc)
		{
			XmlElement xe = base.GetXML(xDoc);
			xe.SetAttribute("FontName", font.Name);
			xe.SetAttribute("FontSize", font.Size.ToString(CultureInfo.InvariantCulture));
			xe.SetAttribute("FontStyle", font.Style.ToString());
			SetColor(xe, "ForeColor", foreColor);
			return xe;
		}

		// Draws the text at the item's place in a section whose top left corner is at left, top.
		protected void DrawText(Graphics g, string text, float left, float top)
		{
			using (Brush brush = new SolidBrush(foreColor))
				g.DrawString(text, font, brush, left + X, top + Y);
		}
	}
}
