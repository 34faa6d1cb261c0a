/*
 * Runs CADO and CAccess, which take similar calls with small differences in signature and error
 * text, against a SQLite file seeded with three items, reaching it only through the OleDb
 * connection and adapter types of the assembly referenced as DormeTix. Each test gets its own
 * file, because xUnit builds a new instance for each test and calls Dispose after it, so writes in
 * one test never reach another. Reload opens a fresh connection to check what the adapter wrote.
 */
extern alias DormeTix;
using System;
using System.Data;
using System.IO;
using DormeTix;
using Mono.Data.Sqlite;
using Xunit;
using OleDbConnection = DormeTix::System.Data.OleDb.OleDbConnection;
using OleDbDataAdapter = DormeTix::System.Data.OleDb.OleDbDataAdapter;

namespace Tests
{
	public class DataTests : IDisposable
	{
		private string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

		public DataTests()
		{
			using (SqliteConnection con = new SqliteConnection("Data Source=" + file))
			{
				con.Open();
				new SqliteCommand("CREATE TABLE Items (Id INTEGER PRIMARY KEY, Part TEXT, Name TEXT, Price REAL)", con).ExecuteNonQuery();
				string[] names = { "Apple", "Banana", "Cherry" };
				// Seeds Id 1 to 3, Part P0 to P2 and Price 1.5, 3.0 and 4.5, that is 1.5 times the
				// Id.
				for (int i = 0; i < names.Length; i++)
				{
					SqliteCommand cmd = new SqliteCommand("INSERT INTO Items VALUES (@Id, @Part, @Name, @Price)", con);
					cmd.Parameters.Add(new SqliteParameter("@Id", i + 1));
					cmd.Parameters.Add(new SqliteParameter("@Part", "P" + i));
					cmd.Parameters.Add(new SqliteParameter("@Name", names[i]));
					cmd.Parameters.Add(new SqliteParameter("@Price", 1.5 * (i + 1)));
					cmd.ExecuteNonQuery();
				}
			}
		}

		public void Dispose()
		{
			File.Delete(file);
		}

		private string ConString
		{
			// Data Source is the temporary file that the constructor built.
			get { return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + file; }
		}

		[Fact]
		public void OpenConnectionGivesTheCallerAnOpenConnection()
		{
			OleDbConnection con = null;
			Assert.True(CADO.OpenConnection(ref con, ConString));
			Assert.Equal(ConnectionState.Open, con.State);
			con.Close();
			OleDbConnection con2 = null;
			Assert.True(CAccess.OpenConnection(ref con2, ConString));
			Assert.Equal(ConnectionState.Open, con2.State);
			con2.Close();
		}

		[Fact]
		public void OpenConnectionFailureFillsErrMsg()
		{
			OleDbConnection con = null;
			string bad = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=/no/such/folder/x.db";
			// The two helpers report failure in different ways: CADO's message begins with a fixed
			// prefix, CAccess's contains the connection string.
			Assert.False(CADO.OpenConnection(ref con, bad));
			Assert.StartsWith("OpenConnection Error : ", CADO.ErrMsg);
			Assert.False(CAccess.OpenConnection(ref con, bad));
			Assert.Contains(bad, CAccess.ErrMsg);
		}

		[Fact]
		public void OpenTableLoadsRowsAndReportsBadSql()
		{
			OleDbConnection con = null;
			CADO.OpenConnection(ref con, ConString);
			DataTable dt = new DataTable();
			OleDbDataAdapter da = new OleDbDataAdapter();
			Assert.True(CADO.OpenTable(ref dt, ref da, "select * from Items where Price > 2", ref con));
			// Price > 2 leaves Banana at 3.0 and Cherry at 4.5, with Banana first.
			Assert.Equal(2, dt.Rows.Count);
			Assert.Equal("Banana", dt.Rows[0]["Name"]);
			DataTable dt2 = new DataTable();
			Assert.True(CAccess.OpenTable(dt2, ref da, "select Name from Items", ref con));
			Assert.Equal(3, dt2.Rows.Count);
			// A missing table gives false rather than an exception, with the message left in
			// ErrMsg.
			Assert.False(CAccess.OpenTable(dt2, ref da, "select * from Nothing", ref con));
			Assert.StartsWith("OpenTable Error : ", CAccess.ErrMsg);
			con.Close();
		}

		private DataTable Reload()
		{
			OleDbConnection con = null;
			CADO.OpenConnection(ref con, ConString);
			DataTable dt = new DataTable();
			OleDbDataAdapter da = new OleDbDataAdapter();
			// Ordering by Id makes the row positions in the checks below follow the Id.
			CADO.OpenTable(ref dt, ref da, "select * from Items order by Id", ref con);
			con.Close();
			return dt;
		}

		[Fact]
		public void OpenTable2WritesChangedAddedAndDeletedRows()
		{
			OleDbConnection con = null;
			CADO.OpenConnection(ref con, ConString);
			DataTable dt = new DataTable();
			OleDbDataAdapter da = new OleDbDataAdapter();
			// Id names the key column by which the generated update and delete commands find their
			// rows.
			Assert.True(CADO.OpenTable2(ref dt, ref da, "SELECT * FROM Items", "Id", con));
			dt.Rows[0]["Name"] = "Apricot";
			dt.Rows[1]["Id"] = 20;
			dt.Rows[2].Delete();
			dt.Rows.Add(4, "P4", "Date", 9.5);
			// One edited, one re-keyed, one deleted and one added row make four writes.
			Assert.Equal(4, da.Update(dt));
			con.Close();

			DataTable back = Reload();
			// The Ids left are 1, 4 and 20, so Date comes second and the re-keyed Banana comes
			// last.
			Assert.Equal(3, back.Rows.Count);
			Assert.Equal("Apricot", back.Rows[0]["Name"]);
			Assert.Equal("Date", back.Rows[1]["Name"]);
			Assert.Equal(9.5, Convert.ToDouble(back.Rows[1]["Price"]));
			Assert.Equal("Banana", back.Rows[2]["Name"]);
			Assert.Equal(20L, back.Rows[2]["Id"]);
		}

		[Fact]
		public void OpenTable2WithTwoKeyColumns()
		{
			OleDbConnection con = null;
			CAccess.OpenConnection(ref con, ConString);
			DataTable dt = new DataTable();
			OleDbDataAdapter da = new OleDbDataAdapter();
			Assert.True(CAccess.OpenTable2(dt, ref da, "SELECT * FROM Items", "Id,Part", con));
			// The delete command takes one parameter per key column.
			Assert.Equal(2, da.DeleteCommand.Parameters.Count);
			Assert.EndsWith(" where Id = @OldId and Part = @OldPart", da.UpdateCommand.CommandText);
			dt.Rows[1]["Part"] = "Q1";
			dt.Rows[0].Delete();
			// The Q1 edit and the delete of Id 1 make two writes; after the reload, row 0 is Id 2.
			Assert.Equal(2, da.Update(dt));
			con.Close();

			DataTable back = Reload();
			Assert.Equal(2, back.Rows.Count);
			Assert.Equal("Q1", back.Rows[0]["Part"]);
		}

		[Fact]
		public void OpenTable2ReportsBadSql()
		{
			OleDbConnection con = null;
			CADO.OpenConnection(ref con, ConString);
			DataTable dt = new DataTable();
			OleDbDataAdapter da = new OleDbDataAdapter();
			Assert.False(CADO.OpenTable2(ref dt, ref da, "select * from Nothing", "Id", con));
			Assert.StartsWith("OpenTable Error : ", CADO.ErrMsg);
			con.Close();
		}

		[Fact]
		public void ChkPrimaryTellsWhetherTheSelectFindsARow()
		{
			OleDbConnection con = null;
			CADO.OpenConnection(ref con, ConString);
			// ChkPrimary is true when the select returns a row and false when it returns none.
			Assert.True(CADO.ChkPrimary("select * from Items where Id = 1", con));
			Assert.False(CADO.ChkPrimary("select * from Items where Id = 99", con));
			Assert.True(CAccess.ChkPrimary("select Id from Items where Id = 2", con));
			Assert.False(CAccess.ChkPrimary("select * from Items where Id = 99", con));
			con.Close();
		}

		[Fact]
		public void SearchTableAndGetWordAfter()
		{
			DataTable dt = Reload();
			// SearchTable gives the named field of the matching row, and empty text when no row
			// matches.
			Assert.Equal("Banana", CADO.SearchTable(ref dt, "Id = 2", "Name"));
			Assert.Equal("", CADO.SearchTable(ref dt, "Id = 9", "Name"));
			Assert.Equal("Cherry", CAccess.SearchTable(dt, "Name like 'C%'", "Name"));
			// GetWordAfter finds the word in any case and only as a whole word, so datefrom is
			// passed over; when the text begins with the word, the test expects empty text.
			Assert.Equal("Orders", CADO.GetWordAfter("select * from Orders where Id = 1", "from"));
			Assert.Equal("Orders", CAccess.GetWordAfter("select * from Orders", "from"));
			Assert.Equal("Orders", CADO.GetWordAfter("select * FROM Orders", "from"));
			Assert.Equal("Orders", CAccess.GetWordAfter("select datefrom from Orders", "from"));
			Assert.Equal("", CADO.GetWordAfter("from Orders", "from"));
		}
	}
}
