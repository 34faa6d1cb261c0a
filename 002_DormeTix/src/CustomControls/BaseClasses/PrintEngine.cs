using System.Data;
using System.Drawing;
using System.Drawing.Printing;

namespace CustomControls.BaseClasses
{
	/// <summary>
	/// Prints a report of _dtTable in seven sections: 0 report header, 1 page header, 2 group
	/// header, 3 rows, 4 group footer, 5 page footer, 6 report footer. Heights and widths are in
	/// hundredths of an inch.
	/// </summary>
	public class PrintEngine : PrintDocument
	{
		public PrintElement[] _Section = { new PrintElement(), new PrintElement(), new PrintElement(),
			new PrintElement(), new PrintElement(), new PrintElement(), new PrintElement() };
		public int[] _SectionHeight = { 100, 50, 30, 25, 30, 50, 100 };
		public int _ReportWidth = 750;
		public DataTable _dtTable;
		public DataTable _dtTable2;
		public string sCompanyName = "";
		public string sSelection = "";
		public bool bForce = true;

		private int currentRow;
		private int pageNumber;
		private bool groupFooterDone;
		private bool reportFooterDone;

		/// <summary>
		/// The row of _dtTable that the rows section prints.
		/// </summary>
		public int CurrentRow
		{
			get { return currentRow; }
		}
		public int PageNumber
		{
			get { return pageNumber; }
		}

		/// <summary>
		/// Mono's print preview leaves its own controller on the document, so a print after a
		/// preview is sent to the printer's controller again.
		/// </summary>
		public new void Print()
		{
			if (PrintController is System.Windows.Forms.PrintControllerWithStatusDialog)
				PrintController = new StandardPrintController();
			base.Print();
		}

		// Every print starts again at the first row and page 1.
		protected override void OnBeginPrint(PrintEventArgs e)
		{
			currentRow = 0;
			pageNumber = 0;
			groupFooterDone = false;
			reportFooterDone = false;
			base.OnBeginPrint(e);
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);
			pageNumber++;
			Graphics g = e.Graphics;
			float left = e.MarginBounds.Left;
			float y = e.MarginBounds.Top;
			float footerTop = e.MarginBounds.Bottom - _SectionHeight[5];
			int rows = _dtTable == null ? 0 : _dtTable.Rows.Count;
			// A page holds at least one row or footer, even one taller than the page.
			bool empty = true;

			if (pageNumber == 1)
				y = DrawSection(g, 0, left, y);
			y = DrawSection(g, 1, left, y);
			if (pageNumber == 1)
				y = DrawSection(g, 2, left, y);
			while (currentRow < rows && (empty || y + _SectionHeight[3] <= footerTop))
			{
				y = DrawSection(g, 3, left, y);
				currentRow++;
				empty = false;
			}
			if (currentRow >= rows)
			{
				if (!groupFooterDone && (empty || y + _SectionHeight[4] <= footerTop))
				{
					y = DrawSection(g, 4, left, y);
					groupFooterDone = true;
					empty = false;
				}
				if (groupFooterDone && (empty || y + _SectionHeight[6] <= footerTop))
				{
					DrawSection(g, 6, left, y);
					reportFooterDone = true;
				}
			}
			DrawSection(g, 5, left, footerTop);
			e.HasMorePages = !reportFooterDone;
		}

		// Draws a section's items clipped to the report width and the section's height, and gives
		// the top of the next section.
		private float DrawSection(Graphics g, int section, float left, float top)
		{
			g.SetClip(new RectangleF(left, top, _ReportWidth, _SectionHeight[section]));
			foreach (PrintCommand pc in _Section[section])
				pc.Draw(g, left, top, this, section);
			g.ResetClip();
			return top + _SectionHeight[section];
		}
	}
}
