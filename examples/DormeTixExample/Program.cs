/*
 * Opens or creates a SQLite file through the OleDb types of the DormeTix assembly, shows its Items
 * table in a DataGrid, and adds buttons to save edits, pick a row, and design, preview or print a
 * report. The order in the constructor matters. The connection opens first. MakeTable then creates
 * and seeds Items only when the file has no such table. After that, CADO.OpenTable2 is given dt,
 * da, the query and the key column Id, and Save later passes dt to da.Update. The report layout
 * file is named after the database.
 */
extern alias DormeTix;
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using CustomControls.ApplicationBlocks;
using DormeTix;
using OleDbCommand = DormeTix::System.Data.OleDb.OleDbCommand;
using OleDbConnection = DormeTix::System.Data.OleDb.OleDbConnection;
using OleDbDataAdapter = DormeTix::System.Data.OleDb.OleDbDataAdapter;
using OleDbParameter = DormeTix::System.Data.OleDb.OleDbParameter;
using OleDbType = DormeTix::System.Data.OleDb.OleDbType;

namespace DormeTixExample
{
	/// <summary>
	/// A table of a SQLite file in a DataGrid, through CADO and the OLE DB stand-in, with a
	/// lookup, saving of edits and a report.
	/// </summary>
	public class MainForm : Form
	{
		private OleDbConnection con;
		private OleDbDataAdapter da = new OleDbDataAdapter();
		private DataTable dt = new DataTable();
		private DataGrid grid = new DataGrid();
		private ReportBuilder report = new ReportBuilder();

		public MainForm(string file)
		{
			// CADO signals failure by returning false and leaving the message in ErrMsg; the
			// exception escapes the constructor, so no form exists for a file that fails to open.
			if (!CADO.OpenConnection(ref con, "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + file))
				throw new Exception(CADO.ErrMsg);
			MakeTable();
			if (!CADO.OpenTable2(ref dt, ref da, "select * from Items", "Id", con))
				throw new Exception(CADO.ErrMsg);

			Text = "DormeTix - " + file;
			Width = 560;
			Height = 400;
			grid.Dock = DockStyle.Fill;
			CControl.SetDataGrid(grid, "Items", dt);
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Top;
			buttons.Height = 32;
			AddButton(buttons, "Save", Save);
			AddButton(buttons, "Lookup", Lookup);
			AddButton(buttons, "Report", delegate { report.ShowReportBuilder(); report.SaveReport(); });
			// Preview and Print both call LoadReport first, while the Report button calls
			// SaveReport after the builder is shown.
			AddButton(buttons, "Preview", delegate { report.LoadReport(); report.ShowPrintPreviewDialog(); });
			AddButton(buttons, "Print", delegate { report.LoadReport(); report.Print(); });
			Controls.Add(grid);
			Controls.Add(buttons);

			// The layout is kept beside the database.
			report.sFile = Path.ChangeExtension(file, ".xml");
			report.SetDataSource(dt);
			report.SetCompanyName("DormeTix Example");
		}

		private static void AddButton(Control parent, string text, EventHandler click)
		{
			Button b = new Button();
			b.Text = text;
			b.Click += click;
			parent.Controls.Add(b);
		}

		private static OleDbParameter Parameter(string name, OleDbType type, object value)
		{
			OleDbParameter p = new OleDbParameter(name, type, 0, "");
			p.Value = value;
			return p;
		}

		// A new file gets one small table with a key and a few rows.
		private void MakeTable()
		{
			OleDbCommand cmd = new OleDbCommand("select count(*) from sqlite_master where type = 'table' and name = @Name", con);
			cmd.Parameters.Add(Parameter("@Name", OleDbType.VarWChar, "Items"));
			if (Convert.ToInt32(cmd.ExecuteScalar()) > 0)
				return;
			new OleDbCommand("create table Items (Id integer primary key, Name text, Price real, Added datetime)", con).ExecuteNonQuery();
			string[] names = { "Apple", "Banana", "Cherry", "Dates" };
			for (int i = 0; i < names.Length; i++)
			{
				cmd = new OleDbCommand("insert into Items (Id, Name, Price, Added) values (@Id, @Name, @Price, @Added)", con);
				cmd.Parameters.Add(Parameter("@Id", OleDbType.Integer, i + 1));
				cmd.Parameters.Add(Parameter("@Name", OleDbType.VarWChar, names[i]));
				// Each price is 1.25 times the Id, so Apple is 1.25, Banana 2.5, Cherry 3.75 and
				// Dates 5. Added goes back one day per row, starting at today for Apple.
				cmd.Parameters.Add(Parameter("@Price", OleDbType.Double, 1.25 * (i + 1)));
				cmd.Parameters.Add(Parameter("@Added", OleDbType.Date, DateTime.Today.AddDays(-i)));
				cmd.ExecuteNonQuery();
			}
		}

		private void Save(object sender, EventArgs e)
		{
			try
			{
				// Update sends dt's added, changed and deleted rows through the adapter's
				// commands; an error is shown in a message box instead of ending the program.
				da.Update(dt);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void Lookup(object sender, EventArgs e)
		{
			CLookupRow lookup = new CLookupRow();
			lookup.pubDt = dt;
			lookup.pubFields = "Name,Price";
			lookup.pubTitle = "Items";
			lookup.ShowDialog();
			// pubRow is read only when pubOK reports that a row was picked.
			if (lookup.pubOK)
				MessageBox.Show("Picked: " + lookup.pubRow["Name"]);
		}

		[STAThread]
		public static void Main(string[] args)
		{
			// The default name is relative, so the file is resolved against the working directory.
			Application.Run(new MainForm(args.Length > 0 ? args[0] : "dormetix-example.db"));
		}
	}
}
