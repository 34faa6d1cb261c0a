using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;

namespace CustomControls.BaseClasses
{
	/// <summary>
	/// An image drawn at Width and Height, kept in the XML as base64 of its PNG bytes.
	/// </summary>
	public class PictureCommand : PrintCommand
	{
		private Image image;
		private int width = 100;
		private int height = 100;

		public PictureCommand()
		{
		}
		public PictureCommand(XmlNode xn) : base(xn)
		{
			width = GetInt(xn, "Width");
			height = GetInt(xn, "Height");
			if (xn.InnerText.Length > 0)
				// The stream stays open for as long as the image lives.
				image = Image.FromStream(new MemoryStream(Convert.FromBase64String(xn.InnerText)));
		}
		public Image Image
		{
			get { return image; }
			set { image = value; }
		}
		public int Width
		{
			get { return width; }
			set { width = value; }
		}
		public int Height
		{
			get { return height; }
			set { height = value; }
		}

		public override XmlElement GetXML(XmlDocument xDoc)
		{
			XmlElement xe = base.GetXML(xDoc);
			xe.SetAttribute("Width", width.ToString());
			xe.SetAttribute("Height", height.ToString());
			if (image != null)
			{
				MemoryStream ms = new MemoryStream();
				image.Save(ms, ImageFormat.Png);
				xe.InnerText = Convert.ToBase64String(ms.ToArray());
			}
			return xe;
		}

		public override void Draw(Graphics g, float left, float top, PrintEngine engine, int section)
		{
			if (image != null)
				g.DrawImage(image, left + X, top + Y, width, height);
		}

		public override string ToString()
		{
			return "Picture";
		}
	}
}
