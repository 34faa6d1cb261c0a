/*
 * Static helpers that bind a DataTable or DataView to a Windows Forms DataGrid and fill or select
 * ComboBox items. Each grid method builds a new DataGridTableStyle with one
 * DataGridNoActiveCellColumn per column, or per named field, clears the grid's styles, adds the
 * new one and only then sets DataSource. The combo methods fill items from the rows a
 * DataTable.Select filter returns, or pick an item by its leading text.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;

namespace DormeTix
{
	/// <summary>
	/// Summary description for CControl.
	/// </summary>
	public class CControl
	{
		public CControl()
		{
		}
		public static void SetDataGrid(DataGrid dataGrid,string title,DataTable dataTable)
		{
			dataGrid.DataSource = dataTable;	

			dataGrid.CaptionText = title;

			dataGrid.AlternatingBackColor=Color.LightBlue;
		}
		public static void SetDataGrid_Tb(DataGrid dataGrid,string title,DataTable dtTable)
		{

			DataGridTableStyle dgt=new DataGridTableStyle();
			DataGridNoActiveCellColumn dgcs;
			int ColumnCounts=dtTable.Columns.Count;
			for(int i=0; i<ColumnCounts; i++)
			{
				dgcs=new DataGridNoActiveCellColumn();
				dgcs.HeaderText=dtTable.Columns[i].ColumnName;
				dgcs.MappingName=dtTable.Columns[i].ColumnName;
				dgt.GridColumnStyles.Add(dgcs);
			}

			// Old styles are removed first, so only the style just built is left on the grid.
			dataGrid.TableStyles.Clear();

			dataGrid.TableStyles.Add(dgt); 

			dataGrid.DataSource = dtTable;	
			
			dataGrid.CaptionText = title;

			dataGrid.AlternatingBackColor=Color.LightBlue;
			dataGrid.ReadOnly=true;
		}
		public static void SetDataGrid_View(DataGrid dataGrid,string title,DataView dtView,string fields)
		{

			DataGridTableStyle dgt=new DataGridTableStyle();
			DataGridNoActiveCellColumn dgcs;
			int ColumnCounts=dtView.Table.Columns.Count;
			if(fields=="")
				for(int i=0; i<ColumnCounts; i++)
				{
					dgcs=new DataGridNoActiveCellColumn();
					dgcs.HeaderText=dtView.Table.Columns[i].ColumnName;
					dgcs.MappingName=dtView.Table.Columns[i].ColumnName;
					dgt.GridColumnStyles.Add(dgcs);
				}
			else
			{
				// Each name is used as written, spaces included, so "A, B" looks up " B"; a name
				// with no column makes the indexer return null and the next line throws.
				string[] fld=fields.Split(',');

				foreach(string AFld in fld)
				{
					dgcs=new DataGridNoActiveCellColumn();
					dgcs.HeaderText=dtView.Table.Columns[AFld].ColumnName;
					dgcs.MappingName=dtView.Table.Columns[AFld].ColumnName;
					dgt.GridColumnStyles.Add(dgcs);
				}

			}

			dataGrid.TableStyles.Clear();

			dataGrid.TableStyles.Add(dgt); 

			dataGrid.DataSource = dtView;	
			
			dataGrid.CaptionText = title;

			dataGrid.AlternatingBackColor=Color.LightBlue;
			dataGrid.ReadOnly=true;
		}
		public static void SetGridRow(DataGrid dataGrid,DataTable dt,string fields,string widths)
		{

			DataGridTableStyle dgt=new DataGridTableStyle();
			DataGridNoActiveCellColumn dgcs;
			int widthnum=0;
			string[] w=new string[0];
			int ColumnCounts;
			int nwid;
			// Widths pair with columns by position: fields "Name,Age" with widths "120,0" gives
			// Name 120 pixels and Age its default, since 0 is skipped. Missing widths keep
			// defaults, extra ones are ignored, and a non-number throws in Convert.ToInt16.
			if(widths.Length>0)
			{
				w=widths.Split(',');
				widthnum=w.Length;
			}
			ColumnCounts=dt.Columns.Count;
			if(fields=="")
			{
				for(int i=0; i<ColumnCounts; i++)
				{
					dgcs=new DataGridNoActiveCellColumn();
					dgcs.HeaderText=dt.Columns[i].ColumnName;
					dgcs.MappingName=dt.Columns[i].ColumnName;
					if(i<widthnum)
					{
						nwid=Convert.ToInt16(w[i]);
						if(nwid>0)
							dgcs.Width=nwid;
					}
					dgt.GridColumnStyles.Add(dgcs);
				}
			}
			else
			{
				string[] fld=fields.Split(',');

				int numfield=fld.Length;

				for(int j=0; j<numfield; j++)
				{
					dgcs=new DataGridNoActiveCellColumn();
					dgcs.HeaderText=dt.Columns[fld[j]].ColumnName;
					dgcs.MappingName=dt.Columns[fld[j]].ColumnName;
					if(j<widthnum)
					{
						nwid=Convert.ToInt16(w[j]);
						if(nwid>0)
							dgcs.Width=nwid;
					}
					dgt.GridColumnStyles.Add(dgcs);
				}

			}

			dataGrid.TableStyles.Clear();

			dataGrid.TableStyles.Add(dgt); 

			// No caption is set here, unlike the other grid methods.
			dataGrid.DataSource = dt;	


			dataGrid.AlternatingBackColor=Color.LightBlue;
			dataGrid.ReadOnly=true;
		}
		public static void SetCombo(ComboBox comboBox,DataTable table,string select,string field)
		{
			DataRow[] rows;		
			rows=table.Select(select);

			comboBox.Items.Clear();

			foreach(DataRow row in rows)
				comboBox.Items.Add(row[field].ToString());
		}
		public static void SetComboPlusBlank(ComboBox comboBox,DataTable table,string select,string field)
		{
			DataRow[] rows;		
			rows=table.Select(select);

			comboBox.Items.Clear();

			// The empty first item lets the user choose no value at index 0.
			comboBox.Items.Add("");
			foreach(DataRow row in rows)
				comboBox.Items.Add(row[field].ToString());
		}
		public static void LoadCombo(ComboBox comboBox,string str)
		{
			if (str=="")
				comboBox.SelectedIndex=-1;
			else
				comboBox.SelectedIndex=comboBox.FindString(str);      
		}
		/// <summary>
		/// Unlike LoadCombo, this prefix match is case-sensitive, and no match leaves the current
		/// selection as it was. Example: items "A01 North" and "B02 South" with "B02" select index
		/// 1.
		/// </summary>
		public static void LoadComboWidth(ComboBox comboBox,string str)
		{
			if (str=="")
			{
				comboBox.SelectedIndex=-1;
				return;
			}
			int strWidth=str.Length;
			string ComboItem="";
			for (int i=0;i<comboBox.Items.Count;i++)
			{
				ComboItem=comboBox.Items[i].ToString();
				if (ComboItem.Length>=strWidth)
					if (ComboItem.Substring(0,strWidth)==str)
					{
						comboBox.SelectedIndex=i;
						break;
					}
			}
		}
		public static string SaveComboWidth(string ComboString,int width)
		{
			// Only a string longer than width gives its first width characters: "A01 North" with 3
			// gives "A01", while "A01" with 3 gives "".
			if (ComboString.Length>width)
				return ComboString.Substring(0,width);
			else
				return "";
		}
	}
}
