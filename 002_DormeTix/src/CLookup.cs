/*
 * A modal lookup dialog: the caller fills the public pub* fields, shows the form, and reads back
 * which row of a DataTable the user picked. On Load, SetGridRow copies the filtered rows into a
 * SourceGrid2 grid and SetCombo lists the searchable columns. The first Activated event applies
 * any preset search text and ends the loading phase. Typing or pressing Search moves focus to the
 * first row whose chosen column starts with the text. OK, Enter or a click on a data row calls
 * ReturnRow, which maps the grid row back to the DataRow and closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data.OleDb;


using SourceGrid2;

namespace DormeTix
{
	/// <summary>
	/// Dialog that lists the rows of a table and lets the user pick one.
	/// </summary>
	public class CLookup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtSearch;
		private System.Windows.Forms.ComboBox cboSearch;
		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.Button butSearch;
		private System.Windows.Forms.Button butOK;
		/// <summary>
		/// Set before showing: pubDt is the source table, pubFields and pubFieldsName are
		/// comma-separated column names and header texts matched by position, and pubFilter is a
		/// DataTable.Select expression used both when filling the grid and when returning a row.
		/// </summary>
		public System.Data.DataTable pubDt;
		public System.Data.DataRow pubRow;
		public string pubTitle="";
		public string pubFields="";
		public string pubFWidth="";
		public string pubFieldsName="";
		public string pubFilter="";
		/// <summary>
		/// Results read after closing: pubOK with pubRow when a row was chosen, pubNew when New was
		/// used; Escape or Cancel leaves both false.
		/// </summary>
		public bool pubOK=false;
		public bool pubNew=false;
		public bool pubNewButton=false;
		public string pubCurrentText="";
		private string[] mfield;
		private string[] mfieldname;
		public bool pubSort1stColumn=true;
		private System.Windows.Forms.Button butNew;
		private SourceGrid2.Grid grid1;
		/// <summary>
		/// Stays true until the first Activated event, which changes how combo and search-text
		/// changes react.
		/// </summary>
		private bool FormLoading=true;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CLookup()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtSearch = new System.Windows.Forms.TextBox();
			this.cboSearch = new System.Windows.Forms.ComboBox();
			this.butCancel = new System.Windows.Forms.Button();
			this.butSearch = new System.Windows.Forms.Button();
			this.butOK = new System.Windows.Forms.Button();
			this.butNew = new System.Windows.Forms.Button();
			this.grid1 = new SourceGrid2.Grid();
			this.SuspendLayout();
			// 
			// txtSearch
			// 
			this.txtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.txtSearch.Location = new System.Drawing.Point(124, 5);
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.Size = new System.Drawing.Size(164, 20);
			this.txtSearch.TabIndex = 2;
			this.txtSearch.Text = "";
			this.txtSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Key_PressESC);
			this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
			// 
			// cboSearch
			// 
			this.cboSearch.Location = new System.Drawing.Point(5, 5);
			this.cboSearch.Name = "cboSearch";
			this.cboSearch.Size = new System.Drawing.Size(115, 21);
			this.cboSearch.TabIndex = 0;
			this.cboSearch.TabStop = false;
			this.cboSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Key_PressESC);
			this.cboSearch.SelectedIndexChanged += new System.EventHandler(this.cboSearch_SelectedIndexChanged);
			// 
			// butCancel
			// 
			this.butCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.butCancel.Location = new System.Drawing.Point(304, 372);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(52, 20);
			this.butCancel.TabIndex = 6;
			this.butCancel.TabStop = false;
			this.butCancel.Text = "Cancel";
			this.butCancel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Key_PressESC);
			this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
			// 
			// butSearch
			// 
			this.butSearch.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.butSearch.Location = new System.Drawing.Point(296, 4);
			this.butSearch.Name = "butSearch";
			this.butSearch.Size = new System.Drawing.Size(56, 20);
			this.butSearch.TabIndex = 1;
			this.butSearch.TabStop = false;
			this.butSearch.Text = "Search";
			this.butSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Key_PressESC);
			this.butSearch.Click += new System.EventHandler(this.butSearch_Click);
			// 
			// butOK
			// 
			this.butOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.butOK.Location = new System.Drawing.Point(248, 372);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(52, 20);
			this.butOK.TabIndex = 5;
			this.butOK.TabStop = false;
			this.butOK.Text = "OK";
			this.butOK.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Key_PressESC);
			this.butOK.Click += new System.EventHandler(this.butOK_Click);
			// 
			// butNew
			// 
			this.butNew.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.butNew.Location = new System.Drawing.Point(192, 372);
			this.butNew.Name = "butNew";
			this.butNew.Size = new System.Drawing.Size(52, 20);
			this.butNew.TabIndex = 4;
			this.butNew.TabStop = false;
			this.butNew.Text = "&New";
			this.butNew.Visible = false;
			this.butNew.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Key_PressESC);
			this.butNew.Click += new System.EventHandler(this.butNew_Click);
			// 
			// grid1
			// 
			this.grid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grid1.AutoSizeMinHeight = 10;
			this.grid1.AutoSizeMinWidth = 10;
			this.grid1.AutoStretchColumnsToFitWidth = true;
			this.grid1.AutoStretchRowsToFitHeight = false;
			this.grid1.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grid1.CustomSort = false;
			this.grid1.GridToolTipActive = true;
			this.grid1.Location = new System.Drawing.Point(4, 28);
			this.grid1.Name = "grid1";
			this.grid1.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
			this.grid1.Size = new System.Drawing.Size(352, 340);
			this.grid1.TabIndex = 3;
			this.grid1.TabStop = true;
			this.grid1.Click += new System.EventHandler(this.grid1_Click);
			// 
			// CLookup
			// 
			this.AcceptButton = this.butOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(360, 397);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.grid1,
																		  this.butNew,
																		  this.butOK,
																		  this.butSearch,
																		  this.butCancel,
																		  this.cboSearch,
																		  this.txtSearch});
			this.Name = "CLookup";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Lookup";
			this.Resize += new System.EventHandler(this.CLookup_Resize);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Key_PressESC);
			this.Load += new System.EventHandler(this.CLookup_Load);
			this.Activated += new System.EventHandler(this.CLookup_Activated);
			this.ResumeLayout(false);

		}
		#endregion

		private void SetGridRow(System.Data.DataTable dt,string fields,string widths,string fieldsName) 
		{
			mfield=fields.Split(',');
			mfieldname=fieldsName.Split(',');

			int clm,iclm;
			string fname="";

			clm=mfield.Length;
			fname="";
			//----Fixed
			grid1.FixedRows=1;
			grid1.FixedColumns=1;
			grid1.BorderStyle=BorderStyle.FixedSingle;
			//----Selection
			grid1.Selection.SelectionMode=GridSelectionMode.Row;
			//---For Client, if cellview then stretch to whole the grid.
			//---Otherwise, client should count the width of the grid 
			grid1.AutoStretchColumnsToFitWidth=true;
			//----Set Column Header
			if(fields.Length==0)
			{
				// With no field list, every table column is shown and headed by its own name.
				clm=dt.Columns.Count;
				mfieldname=new string[clm];
				mfield=new string[clm];
				for(int ii=0;ii<clm;ii++)
				{
					mfield[ii]=dt.Columns[ii].ColumnName;
					mfieldname[ii]=dt.Columns[ii].ColumnName;
				}
			}
			
			// Column 0 is the row header, column 1 holds each row's position in the filtered
			// result, and data start at column 2; for example three fields give five columns.
			grid1.Redim(1, clm+2);

			grid1[0, 0] = new SourceGrid2.Cells.Real.Header();
			grid1.Columns[0].AutoSizeMode=SourceGrid2.AutoSizeMode.None;
			grid1.Columns[0].Width=10;
			grid1[0, 1] = new SourceGrid2.Cells.Real.ColumnHeader("No");
			grid1.Columns[1].AutoSizeMode=SourceGrid2.AutoSizeMode.None;
			// Width 0 hides the position column, which ReturnRow reads back after sorting has
			// reordered the rows.
			grid1.Columns[1].Width=0;
			for (iclm = 0; iclm < clm; iclm++)
			{
				// A missing or empty header name falls back to the field name, so pubFieldsName
				// may list fewer entries than pubFields.
				if(iclm<mfieldname.Length)
					if(mfieldname[iclm].Length>0) fname=mfieldname[iclm];
					else fname=mfield[iclm];
				else fname=mfield[iclm];
				grid1[0, iclm+2] = new SourceGrid2.Cells.Real.ColumnHeader(fname);
			}

			//----Set Data
			DataRow[] drs;
			// An empty filter selects every row.
			drs=dt.Select(pubFilter);
			int ir=drs.Length;

			grid1.RowsCount = ir+1;
			for(int ii=0;ii<ir;ii++) 
			{
				grid1[ii+1,0] = new SourceGrid2.Cells.Real.RowHeader();
				grid1[ii+1,1] = new SourceGrid2.Cells.Real.Cell(ii.ToString(), SourceGrid2.Utility.CreateDataModel(typeof(string)), new SourceGrid2.BehaviorModels.Unselectable());
				for(int jj=0;jj<clm;jj++) 
					grid1[ii+1,jj+2] = new SourceGrid2.Cells.Real.Cell(drs[ii][mfield[jj]]);
			}
			// Resizes automatically the columns
			grid1.AutoSize();

			ResizeGrid();
			grid1.KeyPress+=new KeyPressEventHandler(this.Key_PressESC);
		}

		/// <summary>
		/// Widens the form when the summed column widths plus 24 do not fit; for gridw 500 the
		/// width becomes 540 and the form moves left by (540-368)/2 = 86 pixels.
		/// </summary>
		private void ResizeGrid()
		{
			int clm=grid1.Columns.Count;
			int gridw=0;

			for(int ii=0;ii<clm;ii++) 
				gridw+=grid1.Columns[ii].Width;
			int ahead=24;
			if(this.Width<gridw+ahead) 
			{
				this.Width=gridw+ahead+16;
				//---Change the Location of form so that the form is centered
				System.Drawing.Point p1=this.Location;
				p1.X-=(gridw+ahead+16-368)/2;
				this.Location=p1;
			}
		}

		/// <summary>
		/// DBNull is returned unchanged, the listed types are unboxed and boxed again, and any
		/// other type is returned as is.
		/// </summary>
		public object FldToObj(object fld) 
		{
			if(fld==System.DBNull.Value) return(fld);
			string fldt=fld.GetType().ToString();
			switch(fldt) 
			{
				case "System.String": return(fld.ToString());
				case "System.Int16": return((Int16)fld);
				case "System.Int32": return((Int32)fld);
				case "System.Int64": return((Int64)fld);
				case "System.Double": return((Double)fld);
				case "System.DateTime": return((DateTime)fld);
			}

			return fld;
		}

		/// <summary>
		/// DateTime values use the short date pattern "d"; a null argument throws on GetType.
		/// </summary>
		public virtual string FormatField(object fld) 
		{
			string fldt=fld.GetType().ToString();
			if(fldt=="System.DateTime") return(CDB.FldToDateTime(fld).ToString("d"));
			return(fld.ToString());
		}
		
		private void butOK_Click(object sender, System.EventArgs e)
		{
			ReturnRow();
		}

		private void ReturnRow() 
		{
			SourceGrid2.RowInfo[] sel =grid1.Selection.SelectedRows;
			if (sel.Length > 0)
			{
				try 
				{
					SourceGrid2.RowInfo item=sel[0];
					string id=grid1.GetCell(item.Index,1).ToString();
					int idx=int.Parse(id);
					//---Convert Index to Original One because grid1 has been sorted
					DataRow[] drs=pubDt.Select(pubFilter);
					// This relies on pubDt and pubFilter being unchanged since Load; otherwise idx
					// picks a different row or falls out of range, and the exception text is shown
					// instead of closing.
					pubRow=drs[idx];
					pubOK=true;
					this.Close();
				}
				catch(Exception ex) 
				{
					MessageBox.Show(ex.ToString());
				}
			}
		}

		private void butCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void CLookup_Load(object sender, System.EventArgs e)
		{
			pubOK=false;
			// SetGridRow must run before SetCombo because SetCombo reads the mfield and mfieldname
			// arrays it fills.
			SetGridRow(pubDt,pubFields,pubFWidth,pubFieldsName);
			SetCombo();
			this.Text=pubTitle;
		}

		private void SetCombo() 
		{
			int clm=mfield.Length;
			string fname="";
			for(int ii=0;ii<clm;ii++) 
			{
				if(ii<mfieldname.Length)
					if(mfieldname[ii].Length>0) fname=mfieldname[ii];
					else fname=mfield[ii];
				else fname=mfield[ii];
				cboSearch.Items.Add(fname);
			}
			// Setting the index raises SelectedIndexChanged while FormLoading is still true, which
			// can trigger the initial sort.
			cboSearch.SelectedIndex=0;
			if(pubNewButton) butNew.Visible=true;
		}

		private void listView1_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
		}

		/// <summary>
		/// iType 1 is the Search button, 2 is typing after load, and 3 is typing during load; types
		/// 1 and 2 start after the selected row, while type 3 starts from row 1.
		/// </summary>
		private void SearchAll(int iType)
		{
			string fldt="";
			int rows=grid1.RowsCount;
			if(rows<2) return;
			int idxS=cboSearch.SelectedIndex+2;
			if(idxS<2) return;
			int iR=1;

			//---Find The Current Focus Row 
			SourceGrid2.RowInfo[] sel =grid1.Selection.SelectedRows;

			if (sel.Length > 0) iR=sel[0].Index;

			int ii=0;
			int iRF=0;
			//---If iType<2 start after the current row, otherwise start with the first row
			if(iType<2) iRF=iR;
			else iRF=0;
			for(int jj=1;jj<rows;jj++) 
			{
				ii=iRF+jj;
				// Wraps past the last row back to row 1, skipping the header; with 5 rows and iRF
				// 3, the rows visited are 4, 1, 2, 3, so the current row is checked last.
				if(ii>=rows) ii=ii-rows+1;
				fldt=grid1[ii,idxS].ToString();
				// This is a case-insensitive prefix match on the cell text; empty search text
				// matches the first row visited.
				if(string.Compare(fldt,0,txtSearch.Text,0,txtSearch.Text.Length,true)==0) 
				{
					grid1[ii,idxS].Focus();
					if(iType==1)butSearch.Focus();
					else if(iType==2)txtSearch.Focus();
					return;
				}
			}
			// Only the Search button reports failure; during load, focus falls back to the first
			// data row.
			if(iType<2) MessageBox.Show("Not found!");
			if(iType==3 && grid1.Rows.Count>1) grid1.Rows[1].Focus();
		}

		private void butSearch_Click(object sender, System.EventArgs e)
		{
			SearchAll(1);
		}

		private void butNew_Click(object sender, System.EventArgs e)
		{
			pubNew=true;
			this.Close();
		}

		private void listView1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar==(char)Keys.Enter) ReturnRow();
			else if(e.KeyChar==(char)Keys.Escape)  this.Close();
			else if(pubNewButton) if(e.KeyChar=='N' || e.KeyChar=='n') 
				{
					pubNew=true;
					this.Close();
				}

		}

		private void Key_PressESC(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar==(char)Keys.Escape)  this.Close();
		}

		private void listView1_Click(object sender, System.EventArgs e)
		{
			ReturnRow();
		}

		private void cboSearch_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The sort applies only during load, so later combo changes just choose the search
			// column.
			if(!FormLoading || !pubSort1stColumn) return;
			SourceGrid2.BehaviorModels.ColumnHeader hcol;
			hcol=new SourceGrid2.BehaviorModels.ColumnHeader(true);
			PositionEventArgs args;
			// Simulates a click on the first data column's header to sort by it.
			args=new PositionEventArgs(new Position(0,2),grid1[0,2]);
			hcol.OnClick(args);
		}

		private void txtSearch_TextChanged(object sender, System.EventArgs e)
		{
			if(FormLoading) SearchAll(3);
			else SearchAll(2);
		}

		private void CLookup_Activated(object sender, System.EventArgs e)
		{
			// Preset text fires TextChanged, and therefore SearchAll(3), before FormLoading is
			// cleared below.
			if(pubCurrentText.Length>0) txtSearch.Text=pubCurrentText;
			else if(grid1.Rows.Count>1) grid1.Rows[1].Focus();
			FormLoading=false;
		}

		private void CLookup_Resize(object sender, System.EventArgs e)
		{
		}

		private void grid1_Click(object sender, System.EventArgs e)
		{
			Point p;
			Position pos;
			p=Control.MousePosition;
			p=grid1.PointToClient(p);
			pos=grid1.PositionAtPoint(p,true);
			// Clicks outside the cells or on header row 0, for example to sort, do not select a
			// row.
			if(!pos.IsEmpty() && pos.Row>0)
				ReturnRow();
		}
	}
}
