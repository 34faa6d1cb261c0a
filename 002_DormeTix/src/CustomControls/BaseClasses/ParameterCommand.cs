/*
 * Prints one of three values known only at print time as a text item: the engine's page count,
 * today's date or the engine's selection text. The choice is kept in the XML as the enum name.
 */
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
	public class ParameterCommand : TextItemCommand
	{
		private ParameterType parameter = ParameterType.PageNumber;

		public ParameterCommand()
		{
		}
		public ParameterCommand(XmlNode xn) : base(xn)
		{
			// Enum.Parse is case-sensitive here and throws ArgumentException for a name that is
			// not in ParameterType, so the attribute must hold a name as GetXML writes it.
			parameter = (ParameterType)Enum.Parse(typeof(ParameterType), GetText(xn, "Parameter"));
		}
		public ParameterType Parameter
		{
			get { return parameter; }
			set { parameter = value; }
		}

		public override XmlElement GetXML(XmlDocument xDoc)
		{
			XmlElement xe = base.GetXML(xDoc);
			xe.SetAttribute("Parameter", parameter.ToString());
			return xe;
		}

		public override void Draw(Graphics g, float left, float top, PrintEngine engine, int section)
		{
			string s;
			// The engine increments PageNumber before drawing each page, so the first page prints
			// 1. The date uses the current culture's short pattern, and any other value falls
			// through to the selection text.
			if (parameter == ParameterType.PageNumber)
				s = engine.PageNumber.ToString();
			else if (parameter == ParameterType.PrintDate)
				s = DateTime.Today.ToString("d");
			else
				s = engine.sSelection;
			DrawText(g, s, left, top);
		}

		public override string ToString()
		{
			return "Parameter: " + parameter;
		}
	}
}
