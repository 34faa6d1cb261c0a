// Stand-in for the OLE DB provider's parameter: the adapter fills Value from SourceColumn and
// SourceVersion, and the command hands it on to SQLite under its name.
using System.Data;
using System.Data.Common;

namespace System.Data.OleDb
{
	public enum OleDbType
	{
		BigInt, Boolean, Currency, Date, Double, Integer, SmallInt, VarChar, VarWChar
	}

	public class OleDbParameter : DbParameter
	{
		public OleDbType OleDbType;

		public OleDbParameter()
		{
		}
		public OleDbParameter(string name, OleDbType dataType, int size, string srcColumn)
		{
			ParameterName = name;
			OleDbType = dataType;
			Size = size;
			SourceColumn = srcColumn;
		}
		public override DbType DbType { get; set; }
		// Input from the start: with the default 0 the adapter binds no values.
		public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
		public override bool IsNullable { get; set; }
		public override string ParameterName { get; set; }
		public override int Size { get; set; }
		public override string SourceColumn { get; set; }
		public override bool SourceColumnNullMapping { get; set; }
		public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
		public override object Value { get; set; }
		public override void ResetDbType()
		{
		}
	}
}
