/*
 * Tests the report builder and its print engine. The tests cover saving and reloading a layout,
 * the company-name check before save, preview and print, how the seven sections flow over pages,
 * finding the data view behind a source, listing sources at design time, and the item editor.
 * Engine reaches the builder's private engine by reflection, and layouts are built by filling its
 * section lists directly. WhenShown answers modal dialogs with a timer that is set up before the
 * blocking call. Probe items log where each section is drawn, which lets the page flow be
 * measured.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using CustomControls.ApplicationBlocks;
using CustomControls.BaseClasses;
using CustomControls.Editors;
using CustomControls.HelperClasses;
using Xunit;

namespace Tests
{
	public class ReportTests
	{
		/// <summary>
		/// Ids run from 0 to rows - 1, with names "Order i" and days one apart, so a table of any
		/// size can be built.
		/// </summary>
		private static DataTable Orders(int rows)
		{
			DataTable dt = new DataTable("Orders");
			dt.Columns.Add("Id", typeof(int));
			dt.Columns.Add("Name", typeof(string));
			dt.Columns.Add("Day", typeof(DateTime));
			for (int i = 0; i < rows; i++)
				dt.Rows.Add(i, "Order " + i, new DateTime(2020, 1, 1).AddDays(i));
			return dt;
		}

		private static PrintEngine Engine(ReportBuilder rb)
		{
			// Reads the builder's private printEngine field. If that field were renamed, GetField
			// would return null and this line would throw.
			return (PrintEngine)typeof(ReportBuilder).GetField("printEngine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rb);
		}

		// Closes the first open form that matches, once a modal loop shows it.
		private static void WhenShown(Func<Form, bool> match, Action<Form> act)
		{
			// A Forms timer ticks on the UI thread only while a message loop runs, so it fires
			// inside the modal call that follows. WhenShown must therefore be called before that
			// call.
			Timer t = new Timer();
			t.Interval = 100;
			t.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (match(f))
					{
						// The timer stops first, so later ticks cannot act on the same form again
						// while act runs or the form closes.
						t.Stop();
						act(f);
						f.Close();
						return;
					}
			};
			t.Start();
		}

		private static bool IsMessageBox(Form f)
		{
			// Matches by type name, so any form class whose full name contains MessageBox counts
			// as a match.
			return f.GetType().FullName.Contains("MessageBox");
		}

		private static TextCommand CompanyName()
		{
			// ForeColor is left unset, and the reload test shows that it reads back as Black.
			TextCommand tc = new TextCommand();
			tc.Text = "[CompanyName]";
			tc.Font = new Font(FontFamily.GenericSerif, 12f, FontStyle.Bold);
			tc.X = 10;
			tc.Y = 5;
			return tc;
		}

		[Fact]
		public void SavedLayoutLoadsWithEveryItemAndValue()
		{
			ReportBuilder a = new ReportBuilder();
			PrintEngine ea = Engine(a);
			// Items go into five of the seven sections and leave sections 2 and 4 empty, which
			// matches the counts checked after reload.
			ea._Section[0].Add(CompanyName());
			FieldCommand fc = new FieldCommand();
			fc.Field = "Name";
			fc.Table = 2;
			fc.ForeColor = Color.FromArgb(10, 20, 30);
			ea._Section[3].Add(fc);
			ParameterCommand pc = new ParameterCommand();
			pc.Parameter = ParameterType.Selection;
			pc.ForeColor = Color.Red;
			ea._Section[5].Add(pc);
			PictureCommand pic = new PictureCommand();
			Bitmap bmp = new Bitmap(3, 2);
			bmp.SetPixel(2, 1, Color.Blue);
			pic.Image = bmp;
			pic.Width = 30;
			pic.Height = 20;
			ea._Section[6].Add(pic);
			HRuleCommand hr = new HRuleCommand();
			hr.Width = 500;
			hr.Thickness = 3;
			hr.Color = Color.Green;
			hr.Y = 7;
			ea._Section[1].Add(hr);
			a.SectionHeight[2] = 77;
			a.ReportWidth = 640;
			// A unique temp path keeps runs from sharing a file. The file is deleted once it has
			// been reloaded.
			a.sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
			Assert.True(a.SaveReport());

			ReportBuilder b = new ReportBuilder();
			b.sFile = a.sFile;
			b.LoadReport();
			File.Delete(a.sFile);
			PrintEngine eb = Engine(b);
			Assert.Equal(77, b.SectionHeight[2]);
			// The whole height array has to match, not only entry 2.
			Assert.Equal(ea._SectionHeight, eb._SectionHeight);
			Assert.Equal(640, b.ReportWidth);
			int[] counts = { 1, 1, 0, 1, 0, 1, 1 };
			for (int i = 0; i < 7; i++)
				Assert.Equal(counts[i], eb._Section[i].Count);

			TextCommand tc = (TextCommand)eb._Section[0][0];
			Assert.Equal("[CompanyName]", tc.Text);
			Assert.Equal(10, tc.X);
			Assert.Equal(5, tc.Y);
			Assert.Equal(Color.Black, tc.ForeColor);
			Assert.Equal(12f, tc.Font.Size);
			Assert.Equal(FontStyle.Bold, tc.Font.Style);
			Assert.Equal(FontFamily.GenericSerif.Name, tc.Font.Name);
			FieldCommand fc2 = (FieldCommand)eb._Section[3][0];
			Assert.Equal("Name", fc2.Field);
			Assert.Equal(2, fc2.Table);
			// Compared by ARGB value, because Color equality also takes into account whether a
			// color is named.
			Assert.Equal(fc.ForeColor.ToArgb(), fc2.ForeColor.ToArgb());
			ParameterCommand pc2 = (ParameterCommand)eb._Section[5][0];
			Assert.Equal(ParameterType.Selection, pc2.Parameter);
			Assert.Equal(Color.Red, pc2.ForeColor);
			PictureCommand pic2 = (PictureCommand)eb._Section[6][0];
			Assert.Equal(30, pic2.Width);
			Assert.Equal(20, pic2.Height);
			// The pixel set before saving has to survive the image round trip.
			Assert.Equal(Color.Blue.ToArgb(), ((Bitmap)pic2.Image).GetPixel(2, 1).ToArgb());
			HRuleCommand hr2 = (HRuleCommand)eb._Section[1][0];
			Assert.Equal(500, hr2.Width);
			Assert.Equal(3, hr2.Thickness);
			Assert.Equal(7, hr2.Y);
			Assert.Equal(Color.Green, hr2.Color);
		}

		[Fact]
		public void CompanyNameCheckGuardsSaveAndPrint()
		{
			ReportBuilder rb = new ReportBuilder();
			rb.SetDataSource(Orders(3));
			rb.SetCompanyName("Example Ltd");
			rb.sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
			// A company name drawn in grey fails the check. Print shows a message box, which
			// WhenShown closes, and leaves bCompanyNameOK false.
			TextCommand grey = CompanyName();
			grey.ForeColor = Color.Gray;
			Engine(rb)._Section[0].Add(grey);
			WhenShown(IsMessageBox, f => { });
			rb.Print();
			Assert.False(rb.bCompanyNameOK);

			// With no company name at all, saving is refused after a message and no file is
			// written.
			Engine(rb)._Section[0].Clear();
			WhenShown(IsMessageBox, f => { });
			Assert.False(rb.SaveReport());
			Assert.False(File.Exists(rb.sFile));

			// After Force(false), the same layout saves and previews, and the flag reads true.
			rb.Force(false);
			Assert.True(rb.SaveReport());
			File.Delete(rb.sFile);
			WhenShown(f => f is PrintPreviewDialog, f => { });
			rb.ShowPrintPreviewDialog();
			Assert.True(rb.bCompanyNameOK);
			// A second preview shows its white page again.
			bool white = false;
			WhenShown(f => f is PrintPreviewDialog, f =>
			{
				Control c = ((PrintPreviewDialog)f).PrintPreviewControl;
				using (Bitmap b = new Bitmap(c.Width, c.Height))
				{
					c.DrawToBitmap(b, new Rectangle(0, 0, c.Width, c.Height));
					// Samples every fourth pixel in both directions and stops at the first pure
					// white one.
					for (int x = 0; x < b.Width && !white; x += 4)
						for (int y = 0; y < b.Height && !white; y += 4)
							white = b.GetPixel(x, y).ToArgb() == Color.White.ToArgb();
				}
			});
			rb.ShowPrintPreviewDialog();
			Assert.True(white);

			// Force(true), together with a company name in the default color and a selection, lets
			// the real print go through.
			rb.Force(true);
			Engine(rb)._Section[0].Add(CompanyName());
			rb.SetSelection("All orders");
			// The row text uses wide letters and is printed once per order row, which leaves ink
			// to look for on the page.
			TextCommand row = new TextCommand();
			row.Text = "MMMMMMMM";
			Engine(rb)._Section[3].Add(row);
			// After the preview, the print still reaches the PDF printer.
			string pdf = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
			int before = Directory.Exists(pdf) ? Directory.GetFiles(pdf).Length : 0;
			rb.Print();
			Assert.True(rb.bCompanyNameOK);
			// Polls for up to 20 seconds (100 × 200 ms) until the folder exists and holds one more
			// file than before.
			for (int i = 0; i < 100 && (!Directory.Exists(pdf) || Directory.GetFiles(pdf).Length == before); i++)
				System.Threading.Thread.Sleep(200);
			Assert.Equal(before + 1, Directory.GetFiles(pdf).Length);

			// At 100 dpi a pixel is the engine's hundredth of an inch: the three rows lie from
			// 1 in to the right and 2.8 in down, to 3.55 in; none lies 1.39 times further out.
			string file = Directory.GetFiles(pdf)[0];
			// The newest file by write time is taken as the output of this print.
			foreach (string f in Directory.GetFiles(pdf))
				if (File.GetLastWriteTime(f) > File.GetLastWriteTime(file))
					file = f;
			// The printer writes the file while it is already listed: wait for its end.
			for (int i = 0; i < 100 && !File.ReadAllText(file).TrimEnd().EndsWith("%%EOF"); i++)
				System.Threading.Thread.Sleep(200);
			string png = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			// pdftoppm renders only page 1 at 100 dpi. The -singlefile option makes it write png
			// plus ".png" with no page suffix.
			System.Diagnostics.Process.Start("pdftoppm", "-r 100 -f 1 -l 1 -singlefile -png \"" + file + "\" " + png).WaitForExit();
			using (Bitmap page = new Bitmap(png + ".png"))
			{
				Assert.True(Ink(page, 100, 280, 200, 355));
				Assert.False(Ink(page, 139, 380, 300, 500));
			}
			File.Delete(png + ".png");
		}

		/// <summary>
		/// Scans the rectangle column by column and returns true at the first pixel darker than
		/// half brightness. An empty rectangle gives false.
		/// </summary>
		private static bool Ink(Bitmap page, int left, int top, int right, int bottom)
		{
			for (int x = left; x < right; x++)
				for (int y = top; y < bottom; y++)
					if (page.GetPixel(x, y).GetBrightness() < 0.5f)
						return true;
			return false;
		}

		// Records where the engine draws each section.
		private class Probe : PrintCommand
		{
			/// <summary>
			/// All seven probes share this list, so one list keeps the drawing order across
			/// sections.
			/// </summary>
			public List<int[]> Seen;

			public override void Draw(Graphics g, float left, float top, PrintEngine engine, int section)
			{
				// Each entry holds the section, the page number, the top position truncated to an
				// int, and the current row index.
				Seen.Add(new[] { section, engine.PageNumber, (int)top, engine.CurrentRow });
			}
		}

		private static List<int[]> PrintPages(int rows, out int pages)
		{
			PrintEngine pe = new PrintEngine();
			pe._dtTable = Orders(rows);
			List<int[]> seen = new List<int[]>();
			for (int i = 0; i < 7; i++)
			{
				Probe p = new Probe();
				p.Seen = seen;
				pe._Section[i].Add(p);
			}
			// The paper is 850 × 1100 hundredths of an inch with 100 margins, which leaves 100 to
			// 1000 down the page for content.
			pe.DefaultPageSettings.PaperSize = new PaperSize("Test", 850, 1100);
			pe.DefaultPageSettings.Margins = new Margins(100, 100, 100, 100);
			// PreviewPrintController renders pages to images without a printer, and its page list
			// gives the page count.
			PreviewPrintController controller = new PreviewPrintController();
			pe.PrintController = controller;
			pe.Print();
			// Only the second run is kept, so the page and row assertions hold only if a second
			// job starts again from page 1 and row 0.
			seen.Clear();
			pe.Print();
			pages = controller.GetPreviewPageInfo().Length;
			return seen;
		}

		private static List<int[]> Drawn(List<int[]> seen, int section)
		{
			return seen.FindAll(s => s[0] == section);
		}

		[Fact]
		public void RowsFlowOverPagesWithFootersAfterTheLastRow()
		{
			int pages;
			List<int[]> seen = PrintPages(60, out pages);
			Assert.Equal(3, pages);
			// Page 1: report header 100, page header 50, group header 30, then 26 rows of 25
			// above the page footer at 950; page 2: 32 rows; page 3: the last 2.
			Assert.Single(Drawn(seen, 0));
			Assert.Equal(3, Drawn(seen, 1).Count);
			Assert.Single(Drawn(seen, 2));
			List<int[]> rows = Drawn(seen, 3);
			Assert.Equal(60, rows.Count);
			Assert.Equal(26, rows.FindAll(r => r[1] == 1).Count);
			Assert.Equal(32, rows.FindAll(r => r[1] == 2).Count);
			Assert.Equal(280, rows[0][2]);
			Assert.Equal(59, rows[59][3]);
			// Section 4 follows the last two rows on page 3 at 150 + 2 × 25 = 200. CurrentRow is
			// already 60 there, one past the last index of 59.
			Assert.Equal(new[] { 4, 3, 200, 60 }, Drawn(seen, 4)[0]);
			// Section 6 follows at 230, which makes section 4 30 high.
			Assert.Equal(new[] { 6, 3, 230, 60 }, Drawn(seen, 6)[0]);
			// Section 5 sits at 950 on every page, which is 1000 less its height of 50.
			Assert.True(Drawn(seen, 5).TrueForAll(s => s[2] == 950));
		}

		[Fact]
		public void FootersThatDoNotFitGoToANewPage()
		{
			int pages;
			// 58 rows fill page 2 exactly (26 + 32) and end at 950, so section 4 cannot fit and
			// starts page 3 under the page header at 150.
			List<int[]> seen = PrintPages(58, out pages);
			Assert.Equal(3, pages);
			Assert.Equal(new[] { 4, 3, 150, 58 }, Drawn(seen, 4)[0]);
			// With no rows, section 4 takes the place where the first row would go, at 280, and
			// everything fits on one page.
			seen = PrintPages(0, out pages);
			Assert.Equal(1, pages);
			Assert.Empty(Drawn(seen, 3));
			Assert.Equal(280, Drawn(seen, 4)[0][2]);
			Assert.Single(Drawn(seen, 6));
		}

		/// <summary>
		/// A control that hands out a view through IReportSource, to check that GetDataView asks
		/// the interface.
		/// </summary>
		private class SourceBox : Control, IReportSource
		{
			public DataView View;

			public DataView GetSource()
			{
				return View;
			}
		}

		[Fact]
		public void GetDataViewFindsTheViewBehindSources()
		{
			ReportBuilder rb = new ReportBuilder();
			DataTable dt = Orders(2);
			Assert.Same(dt.DefaultView, rb.GetDataView(dt));
			ComboBox cb = new ComboBox();
			// A ComboBox outside a form has no BindingContext, so one is given here for the
			// DataSource binding to take effect.
			cb.BindingContext = new BindingContext();
			cb.DataSource = dt;
			cb.DisplayMember = "Name";
			Assert.Same(dt.DefaultView, rb.GetDataView(cb));
			SourceBox box = new SourceBox();
			box.View = new DataView(dt);
			Assert.Same(box.View, rb.GetDataView(box));
			// Anything else, here a string, gives null.
			Assert.Null(rb.GetDataView("text"));
		}

		/// <summary>
		/// A minimal site that reports design mode and offers a container but no services.
		/// </summary>
		private class DesignSite : ISite
		{
			private IContainer container;
			private IComponent component;

			public DesignSite(IComponent component, IContainer container)
			{
				this.component = component;
				this.container = container;
			}
			public IComponent Component { get { return component; } }
			public IContainer Container { get { return container; } }
			public bool DesignMode { get { return true; } }
			public string Name { get; set; }
			public object GetService(Type serviceType) { return null; }
		}

		[Fact]
		public void DataSourcesListsDataSetsAndViewsAtDesignTime()
		{
			ReportBuilder rb = new ReportBuilder();
			// Without a site there is nothing to list, so DataSources is null.
			Assert.Null(rb.DataSources);
			DataSet ds = new DataSet("Shop");
			ds.Tables.Add(Orders(1));
			DataView dv = new DataView(Orders(1));
			Container container = new Container();
			container.Add(ds);
			container.Add(dv);
			// The builder itself is not in the container, so only the DataSet and the DataView are
			// listed.
			rb.Site = new DesignSite(rb, container);
			SNode[] nodes = ((IDataSourcesProvider)rb).DataSources;
			Assert.Equal(2, nodes.Length);
			Assert.Equal("Shop", nodes[0].Text);
			// A DataSet node has one child per table, named after the table and tagged with it. A
			// view node is tagged with the view itself.
			Assert.Equal("Orders", nodes[0].Nodes[0].Text);
			Assert.Same(ds.Tables[0], nodes[0].Nodes[0].Tag);
			Assert.Same(dv, nodes[1].Tag);
		}

		private static T Find<T>(Form f, string name) where T : Control
		{
			return (T)f.Controls[name];
		}

		[Fact]
		public void DesignerAddsItemsToTheChosenSection()
		{
			ReportBuilder rb = new ReportBuilder();
			rb.SetDataSource(Orders(1));
			rb.Force(false);
			// The editor's controls are set here, then WhenShown closes the form, and the builder
			// holds the values once ShowReportBuilder returns.
			WhenShown(f => f is PrintElementCollEditForm, f =>
			{
				Find<ComboBox>(f, "cboSection").SelectedIndex = 3;
				// Section 3, type 1 and field 1 (Name, the second column) add the item that the
				// saved XML later shows as a FieldCommand.
				Find<ComboBox>(f, "cboType").SelectedIndex = 1;
				Find<ComboBox>(f, "cboField").SelectedIndex = 1;
				Find<Button>(f, "butAdd").PerformClick();
				// A second item of type 4 is added and then removed, which leaves one item in the
				// section.
				Find<ComboBox>(f, "cboType").SelectedIndex = 4;
				Find<Button>(f, "butAdd").PerformClick();
				Find<Button>(f, "butRemove").PerformClick();
				Find<NumericUpDown>(f, "nudHeight").Value = 40;
				Find<NumericUpDown>(f, "nudWidth").Value = 500;
			});
			rb.ShowReportBuilder();
			Assert.Equal(500, rb.ReportWidth);
			Assert.Equal(40, rb.SectionHeight[3]);
			rb.sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
			Assert.True(rb.SaveReport());
			XmlDocument doc = new XmlDocument();
			doc.Load(rb.sFile);
			File.Delete(rb.sFile);
			// Section 3 is saved as the RowSection element.
			XmlNode rows = doc.DocumentElement["RowSection"];
			Assert.Equal(1, rows.ChildNodes.Count);
			Assert.Equal("FieldCommand", rows.FirstChild.Name);
			Assert.Equal("Name", rows.FirstChild.Attributes["Field"].Value);
		}
	}
}
