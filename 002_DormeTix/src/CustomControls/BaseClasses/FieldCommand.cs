using System;
using System.Data;
using System.Drawing;
using System.Xml;

namespace CustomControls.BaseClasses
{
	/// <summary>
	/// The value of a column: of the row being printed in the rows section, of the first row
	/// elsewhere. Table 1 reads the engine's _dtTable, 2 its _dtTable2.
	/// </summary>
	public class FieldCommand : TextItemCommand
	{
		private string field = "";
		private int table = 1;

		public FieldCommand()
		{
		}
		public FieldCommand(XmlNode xn) : base(xn)
		{
			field = GetText(xn, "Field");
			table = GetInt(xn, "Table");
		}
		public string Field
		{
			get { return field; }
			set { field = value; }
		}
		public int Table
		{
			get { return table; }
			set { table = value; }
		}

		public override XmlElement GetXML(XmlDocument xDoc)
		{
			XmlElement xe = base.GetXML(xDoc);
			xe.SetAttribute("Field", field);
			xe.SetAttribute("Table", table.ToString());
			return xe;
		}

		public override void Draw(Graphics g, float left, float top, PrintEngine engine, int section)
		{
			DataTable dt = table == 2 ? engine._dtTable2 : engine._dtTable;
			int row = section == 3 ? engine.CurrentRow : 0;
			if (dt == null || !dt.Columns.Contains(field) || row >= dt.Rows.Count)
				return;
			object value = dt.Rows[row][field];
			// A date prints as a short date, as CLookupRow shows it.
			string s = value is DateTime ? ((DateTime)value).ToString("d") : value.ToString();
			DrawText(g, s, left, top);
		}

		public override string ToString()
		{
			return "Field: " + table + "." + field;
		}
	}
}
