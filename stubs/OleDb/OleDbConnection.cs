// Stand-in for the OLE DB provider, which Mono does not implement: the file named by Data Source
// is opened as a SQLite database through Mono.Data.Sqlite, and Provider is ignored.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection : DbConnection
	{
		private string connectionString = "";
		internal SqliteConnection Sqlite;

		public OleDbConnection()
		{
		}
		public OleDbConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}
		public override string ConnectionString
		{
			get { return connectionString; }
			set { connectionString = value; }
		}
		public override string Database
		{
			get { return ""; }
		}
		public override string DataSource
		{
			get
			{
				DbConnectionStringBuilder b = new DbConnectionStringBuilder();
				b.ConnectionString = connectionString;
				object file;
				return b.TryGetValue("Data Source", out file) ? file.ToString() : "";
			}
		}
		public override string ServerVersion
		{
			get { return SqliteConnection.SQLiteVersion; }
		}
		public override ConnectionState State
		{
			get { return Sqlite == null ? ConnectionState.Closed : Sqlite.State; }
		}
		public override void ChangeDatabase(string databaseName)
		{
			throw new NotSupportedException();
		}
		public override void Open()
		{
			string file = DataSource;
			if (file == "")
				throw new ArgumentException("The connection string names no Data Source.");
			// An open connection is closed and opened again here, whereas OleDbConnection itself
			// throws InvalidOperationException when Open is called on a connection that is already
			// open.
			Close();
			Sqlite = new SqliteConnection("Data Source=" + file);
			Sqlite.Open();
		}
		public override void Close()
		{
			if (Sqlite != null)
			{
				Sqlite.Dispose();
				Sqlite = null;
			}
		}
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			return Sqlite.BeginTransaction(isolationLevel);
		}
		protected override DbCommand CreateDbCommand()
		{
			OleDbCommand cmd = new OleDbCommand();
			cmd.Connection = this;
			return cmd;
		}
	}
}
