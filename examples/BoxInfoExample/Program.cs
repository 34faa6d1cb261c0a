using System;
using System.Windows.Forms;
using BoxInfo;

namespace BoxInfoExample
{
	/// <summary>
	/// Shows a filled CBoxInfo in a PropertyGrid: expand Box, Max, Point1 or Point2 to edit X, Y
	/// and Z.
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main()
		{
			CBoxInfo info = new CBoxInfo();
			info.Box = new CVertex(40, 30, 20);
			info.Max = new CVertex(120, 80, 60);
			info.Point1 = new CVertex(5, 5, 0);
			info.Point2 = new CVertex(45, 35, 20);
			info.Line = 1;
			info.SetName = "Set A";
			info.BoxName = "Box 1";

			Form form = new Form();
			form.Text = "BoxInfo";
			form.Width = 360;
			form.Height = 420;
			PropertyGrid grid = new PropertyGrid();
			grid.Dock = DockStyle.Fill;
			grid.SelectedObject = info;
			form.Controls.Add(grid);
			Application.Run(form);
		}
	}
}
