using System;
using System.Drawing;
using System.Xml;

namespace CustomControls.BaseClasses
{
	public enum ParameterType
	{
		PageNumber,
		PrintDate,
		Selection
	}

	/// <summary>
	/// The page number, the date of printing or the engine's selection text.
	/// </summary>
	public class ParameterCommand : PrintCommand
	{
		private ParameterType parameter = ParameterType.PageNumber;
		private Font font = new Font(FontFamily.GenericSansSerif, 10f);
		private Color foreColor = Color.Black;

		public ParameterCommand()
		{
		}
		public ParameterCommand(XmlNode xn) : base(xn)
		{
			parameter = (ParameterType)Enum.Parse(typeof(ParameterType), GetText(xn, "Parameter"));
			font = GetFont(xn);
			foreColor = GetColor(xn, "ForeColor");
		}
		public ParameterType Parameter
		{
			get { return parameter; }
			set { parameter = value; }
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
			xe.SetAttribute("Parameter", parameter.ToString());
			SetFont(xe, font);
			SetColor(xe, "ForeColor", foreColor);
			return xe;
		}

		public override void Draw(Graphics g, float left, float top, PrintEngine engine, int section)
		{
			string s;
			if (parameter == ParameterType.PageNumber)
				s = engine.PageNumber.ToString();
			else if (parameter == ParameterType.PrintDate)
				s = DateTime.Today.ToString("d");
			else
				s = engine.sSelection;
			DrawText(g, s, font, foreColor, left + X, top + Y);
		}

		public override string ToString()
		{
			return "Parameter: " + parameter;
		}
	}
}
