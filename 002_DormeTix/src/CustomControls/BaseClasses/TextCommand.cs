/*
 * Prints a fixed text item stored in the XML's Text attribute.
 */
using System.Drawing;
using System.Xml;

namespace CustomControls.BaseClasses
{
	/// <summary>
	/// A text. "[CompanyName]" prints as the engine's company name.
	/// </summary>
	public class TextCommand : TextItemCommand
	{
		private string text = "";

		public TextCommand()
		{
		}
		public TextCommand(XmlNode xn) : base(xn)
		{
			text = GetText(xn, "Text");
		}
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		public override XmlElement GetXML(XmlDocument xDoc)
		{
			XmlElement xe = base.GetXML(xDoc);
			xe.SetAttribute("Text", text);
			return xe;
		}

		public override void Draw(Graphics g, float left, float top, PrintEngine engine, int section)
		{
			// Only a text that equals the whole placeholder, with the same case, is replaced;
			// "Name: [CompanyName]" prints exactly as written.
			DrawText(g, text == "[CompanyName]" ? engine.sCompanyName : text, left, top);
		}

		public override string ToString()
		{
			return "Text: " + text;
		}
	}
}
