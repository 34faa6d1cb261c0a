using System;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DormeTix
{
	/// <summary>
	/// Summary description for CADO.
	/// </summary>
	public class CADO
	{
		public static string ErrMsg;
		public CADO()
		{
		}
		/// <summary>
		/// Con is passed by ref, so the caller gets the opened connection. On failure Con may hold
		/// a new connection that is not open.
		/// </summary>
		public static bool OpenConnection(ref OleDbConnection Con, string strConnectionString)
		{
			try
			{
				Con = new OleDbConnection(strConnectionString);
				Con.Open();
				return true;
			}
			catch (Exception e)
			{ 
				ErrMsg = "OpenConnection Error : "+e.Message+" From : "+strConnectionString;
				return false;
			}
		}
		/// <summary>
		/// Any failure is reported through ErrMsg and a false result; the adapter keeps the SELECT
		/// command even when Fill fails.
		/// </summary>
		public static bool OpenTable(ref DataTable TheDataTable, ref OleDbDataAdapter TheAdapter, string strSQL, ref OleDbConnection Con)
		{
			OleDbCommand cmd;
			try
			{
				cmd = new OleDbCommand(strSQL, Con);
				TheAdapter.SelectCommand = cmd;

				TheAdapter.Fill(TheDataTable);
				return true;
			}
			catch(Exception e)
			{ 
				ErrMsg = "OpenTable Error : "+e.Message+" From : "+strSQL;
				return false;
			}
		}
		/// <param name="TheDataTable">
		/// table
		/// </param>
		/// <param name="TheAdapter">
		/// data adapter
		/// </param>
		/// <param name="strSQL">
		/// sql statement
		/// </param>
		/// <param name="strPrimaryKey">
		/// primary key
		/// </param>
		/// <param name="Con">
		/// connection
		/// </param>
		public static bool OpenTable2(ref DataTable TheDataTable, ref OleDbDataAdapter TheAdapter, 
			string strSQL, string strPrimaryKey, OleDbConnection Con)
		{
			OleDbCommand cmd;
			try
			{
				cmd = new OleDbCommand(strSQL, Con);
				TheAdapter.SelectCommand = cmd;
				// AddWithKey loads key and length information with the data, so string columns
				// have a MaxLength that CreateParameter can use as the parameter size.
				TheAdapter.MissingSchemaAction = System.Data.MissingSchemaAction.AddWithKey;
				TheAdapter.Fill(TheDataTable);
			}
			catch(Exception e)
			{ 
				ErrMsg = "OpenTable Error : "+e.Message+" From : "+strSQL;
				return false;
			}
			try
			{
				// The table name is the first word after the word "from", in any case.
				string TableName=CADO.GetWordAfter(strSQL,"from");

				TheAdapter.UpdateCommand=SetUpdateCommand(TheDataTable,TableName,strPrimaryKey,Con);
				TheAdapter.DeleteCommand=SetDeleteCommand(TheDataTable,TableName,strPrimaryKey,Con);
				TheAdapter.InsertCommand=SetInsertCommand(TheDataTable,TableName,"",Con);
				return true;
			}
			catch(Exception e)
			{ 
				ErrMsg = "Set Command Error : "+e.Message+" From : "+strSQL;
				return false;
			}
		}
		/// <summary>
		/// OleDb binds parameters by position, so they are added in the same order as their
		/// placeholders: every column for SET, then the key columns for WHERE.
		/// </summary>
		private static OleDbCommand SetUpdateCommand(DataTable tb, string TableName, 
			string PrimaryKey, OleDbConnection Con)
		{
			string SQL="UPDATE "+TableName+" SET";
			string Fields="";
			OleDbCommand Comm=new OleDbCommand();
			
			// add value
			for(int i=0;i<tb.Columns.Count;i++)
			{
				Comm.Parameters.Add(CreateParameter(tb.Columns[i],""));

				Fields+= ", "+tb.Columns[i].Caption+" = @"+tb.Columns[i].Caption;
			}
			// Substring(1) drops the leading comma before the list of assignments.
			SQL+=" "+Fields.Substring(1);
			Fields="";

			
			// Key names are matched against captions without ignoring case, so a space after a
			// comma ("a, b") makes " b" match no column.
			string[] strPrimaryKeys=PrimaryKey.Split(',');
			

			// add Key
			for ( int j = 0 ; j < strPrimaryKeys.Length ; j++ )
			{
				for (int i=0;i<tb.Columns.Count;i++)
				{
					// A key name that matches no column is skipped. With no match at all, the
					// command has no WHERE clause and affects every row.
					if (String.Compare(tb.Columns[i].Caption.Trim(),strPrimaryKeys[j],true)==0)
					{
						Comm.Parameters.Add(CreateParameter(tb.Columns[i],strPrimaryKeys[j]));
						Fields+= " and "+tb.Columns[i].Caption+" = @Old"+tb.Columns[i].Caption;
						break;
					}
				}
			}
			// Substring(4) removes "and" from the first " and " but keeps a space, so the result
			// reads " where k = @Oldk".
			if (Fields.Length>0)
				Comm.CommandText=SQL+" where"+Fields.Substring(4);
			else
				Comm.CommandText=SQL;
			Comm.Connection=Con;

			return Comm;
		}
		/// <summary>
		/// The WHERE clause uses only key columns bound to original row values.
		/// </summary>
		private static OleDbCommand SetDeleteCommand(DataTable tb, string TableName, 
			string PrimaryKey, OleDbConnection Con)
		{
			string SQL="Delete from "+TableName;
			string Fields="";
			OleDbCommand Comm=new OleDbCommand();
			

			string[] strPrimaryKeys=PrimaryKey.Split(',');
			
			// add Key
			for ( int j = 0 ; j < strPrimaryKeys.Length ; j++ )
			{
				for (int i=0;i<tb.Columns.Count;i++)
				{
					if (String.Compare(tb.Columns[i].Caption,strPrimaryKeys[j],true)==0)
					{
						Comm.Parameters.Add(CreateParameter(tb.Columns[i],strPrimaryKeys[j]));
						Fields+= " and "+tb.Columns[i].Caption+" = @Old"+tb.Columns[i].Caption;
						break;
					}
				}
			}
			if (Fields.Length>0)
				Comm.CommandText=SQL+" where "+Fields.Substring(4);
			else
				Comm.CommandText=SQL;
			Comm.Connection=Con;
			return Comm;
		}
		/// <summary>
		/// The PrimaryKey argument is not used; every column is inserted.
		/// </summary>
		private static OleDbCommand SetInsertCommand(DataTable tb, string TableName, 
			string PrimaryKey, OleDbConnection Con)
		{
			string SQL="Insert Into "+TableName;

			string Fields="";
			string Values="";
			OleDbCommand Comm=new OleDbCommand();
			
			// add value
			for(int i=0;i<tb.Columns.Count;i++)
			{
				Comm.Parameters.Add(CreateParameter(tb.Columns[i],""));

				Fields+=","+tb.Columns[i].Caption;
				Values+=",@"+tb.Columns[i].Caption;
			}
			Comm.CommandText=SQL+" ("+Fields.Substring(1)+") values ("+Values.Substring(1)+")";

			Comm.Connection=Con;

			return Comm;
		}
		private static OleDbParameter CreateParameter(DataColumn dc,string strOld)
		{
			OleDbParameter MyParameter;
			string strColumnName;
			if (strOld=="")
				strColumnName=dc.Caption;
			else
				strColumnName="Old"+dc.Caption;
			switch(dc.DataType.ToString())
			{
				case "System.String":
					MyParameter = new OleDbParameter("@"+strColumnName,System.Data.OleDb.OleDbType.VarWChar,dc.MaxLength,dc.Caption);
					break;
				case "System.Boolean":
					MyParameter = new OleDbParameter("@"+strColumnName,System.Data.OleDb.OleDbType.Boolean,1,dc.Caption);
					break;
				case "System.Double":
					MyParameter = new OleDbParameter("@"+strColumnName,System.Data.OleDb.OleDbType.Double,8,dc.Caption);
					break;
				case "System.Int16":
					MyParameter = new OleDbParameter("@"+strColumnName,System.Data.OleDb.OleDbType.SmallInt,4,dc.Caption);
					break;
				case "System.Int32":
					MyParameter = new OleDbParameter("@"+strColumnName,System.Data.OleDb.OleDbType.Integer,8,dc.Caption);
					break;
				case "System.Int64":
					MyParameter = new OleDbParameter("@"+strColumnName,System.Data.OleDb.OleDbType.BigInt,16,dc.Caption);
					break;
				case "System.DateTime":
					MyParameter = new OleDbParameter("@"+strColumnName,System.Data.OleDb.OleDbType.Date,8,dc.Caption);
					break;
				case "System.Decimal":
					MyParameter = new OleDbParameter("@"+strColumnName,System.Data.OleDb.OleDbType.Currency,8,dc.Caption);
					break;
				default:
					MyParameter = new OleDbParameter("@"+strColumnName,System.Data.OleDb.OleDbType.VarChar,dc.MaxLength,dc.Caption);
					break;
			}

			// Original row values let the WHERE clause find the row even after its key has been
			// edited.
			if (strOld!="")
			MyParameter.SourceVersion=System.Data.DataRowVersion.Original;
			return MyParameter;
		}

		/// <summary>
		/// Search a DataTable and Return a field in the find row
		/// </summary>
		/// <param name="table">a DataTable to search</param>
		/// <param name="select">a select statement</param>
		/// <param name="fieldReturn">field name in the table to return</param>
		/// <returns>return string , if not found return ""</returns>
		public static string SearchTable(ref DataTable table,string select,string fieldReturn)
		{
			DataRow[] rows;		

			rows=table.Select(select);

			if (rows.Length>0)
				return rows[0][fieldReturn].ToString();
			else
				return "";
		}
		/// <summary>
		/// Check if Exists in a DataTable 
		/// </summary>
		/// <param name="select">a select statement</param>
		/// <param name="connection">a connection pointer</param>
		/// <returns>return bool , if exists = true</returns>
		public static bool ChkPrimary(string select, OleDbConnection connection)
		{
			OleDbCommand myCommand;
			int RecordsAffected;

			myCommand = new OleDbCommand(select, connection);
			// ExecuteNonQuery gives -1 for a select, so the first row is read instead.
			RecordsAffected = myCommand.ExecuteScalar() == null ? 0 : 1;
			if (RecordsAffected > 0)
				return true;
			else
				return false;
		}
		/// <summary>
		/// get the word in a sql statement after a word ex. pickup table name
		/// </summary>
		/// <param name="strSQL">sql statement</param>
		/// <param name="strSearch">a word to search ex. "from"</param>
		public static string GetWordAfter(string strSQL,string strSearch)
		{
			// strSearch matches as a whole word in any case, so "datefrom" or "FROM" is no trap.
			// Index 0 counts as not found, as does no match. Example: "select * from Orders" with
			// "from" gives "Orders".
			int intIndex=Regex.Match(strSQL,@"\b"+Regex.Escape(strSearch)+@"\b",RegexOptions.IgnoreCase).Index;
			if (intIndex<=0)
				return "";
			else
			{
				string tmpStr=strSQL.Substring(intIndex+strSearch.Length);
				tmpStr=tmpStr.Trim();
				intIndex=tmpStr.IndexOf(" ");
				if (intIndex>0)
					tmpStr=tmpStr.Substring(0,intIndex);
				return tmpStr;
			}
		}

	}

}
