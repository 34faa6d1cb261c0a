using System.Drawing;
using System.Xml;

namespace CustomControls.BaseClasses
{
	/// <summary>
	/// A text. "[CompanyName]" prints as the engine's company name.
	/// </summary>
	public class TextCommand : PrintCommand
	{
		private string text = "";
		private Font font = new Font(FontFamily.GenericSansSerif, 10f);
		private Color foreColor = Color.Black;

		public TextCommand()
		{
		}
		public TextCommand(XmlNode xn) : base(xn)
		{
			text = GetText(xn, "Text");
			font = GetFont(xn);
			foreColor = GetColor(xn, "ForeColor");
		}
		public string Text
		{
			get { return text; }
			set { text = value; }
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
			xe.SetAttribute("Text", text);
			SetFont(xe, font);
			SetColor(xe, "ForeColor", foreColor);
			return xe;
		}

		public override void Draw(Graphics g, float left, float top, PrintEngine engine, int section)
		{
			DrawText(g, text == "[CompanyName]" ? engine.sCompanyName : text, font, foreColor, left + X, top + Y);
		}

		public override string ToString()
		{
			return "Text: " + text;
		}
	}
}
