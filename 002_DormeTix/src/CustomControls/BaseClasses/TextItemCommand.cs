using System;
using System.Drawing;
using System.Drawing.Drawing2D;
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
		// On Mono's printer Graphics DrawString places text in points whatever PageUnit says, so
		// the text is filled as a path, in the font's size in hundredths of an inch.
		protected void DrawText(Graphics g, string text, float left, float top)
		{
			using (GraphicsPath path = new GraphicsPath())
			using (Brush brush = new SolidBrush(foreColor))
			{
				path.AddString(text, font.FontFamily, (int)font.Style, font.SizeInPoints * 100 / 72,
					new PointF(left + X, top + Y), StringFormat.GenericDefault);
				g.FillPath(brush, path);
			}
		}
	}
}
