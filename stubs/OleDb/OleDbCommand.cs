// Stand-in for the OLE DB provider's command: the SQL and its @Name parameters are handed on to
// SQLite through Mono.Data.Sqlite.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbCommand : DbCommand
	{
		private string commandText = "";
		private OleDbConnection connection;
		private OleDbParameterCollection parameters = new OleDbParameterCollection();

		public OleDbCommand()
		{
		}
		public OleDbCommand(string cmdText, OleDbConnection connection)
		{
			commandText = cmdText;
			this.connection = connection;
		}
		public override string CommandText
		{
			get { return commandText; }
			set { commandText = value; }
		}
		public override int CommandTimeout { get; set; }
		public override CommandType CommandType { get; set; }
		public override bool DesignTimeVisible { get; set; }
		// Rows are not read back after an update, so the adapter runs ExecuteNonQuery.
		public override UpdateRowSource UpdatedRowSource
		{
			get { return UpdateRowSource.None; }
			set { }
		}
		public new OleDbParameterCollection Parameters
		{
			get { return parameters; }
		}
		protected override DbParameterCollection DbParameterCollection
		{
			get { return parameters; }
		}
		protected override DbConnection DbConnection
		{
			get { return connection; }
			set { connection = (OleDbConnection)value; }
		}
		protected override DbTransaction DbTransaction { get; set; }

		private SqliteCommand ToSqlite()
		{
			if (connection == null || connection.Sqlite == null)
				throw new InvalidOperationException("The connection is not open.");
			SqliteCommand cmd = new SqliteCommand(commandText, connection.Sqlite);
			foreach (OleDbParameter p in parameters)
				cmd.Parameters.Add(new SqliteParameter(p.ParameterName, p.Value));
			return cmd;
		}
		// As OLE DB does: the rows that an INSERT, UPDATE or DELETE changed, -1 for other statements.
		public override int ExecuteNonQuery()
		{
			int changed = ToSqlite().ExecuteNonQuery();
			string verb = commandText.TrimStart().Split(' ', '\t', '\r', '\n')[0].ToLowerInvariant();
			return verb == "insert" || verb == "update" || verb == "delete" ? changed : -1;
		}
		public override object ExecuteScalar()
		{
			return ToSqlite().ExecuteScalar();
		}
		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			return ToSqlite().ExecuteReader(behavior);
		}
		protected override DbParameter CreateDbParameter()
		{
			return new OleDbParameter();
		}
		public override void Cancel()
		{
		}
		public override void Prepare()
		{
		}
	}
}
