/*
 * Two modal lookup forms let a user pick one row of a DataTable that the caller puts in pubDt. The
 * caller sets the pub fields before showing the form. Load builds a ListView whose zero-width
 * first column holds each row's index, fills the search combo from the column headers and sets the
 * title. OK, Enter or a click (a double-click in CLookupRow5) reads that hidden index back and
 * stores the matching DataRow in pubRow with pubOK true. Cancel and Escape close with pubOK false,
 * and the New button or the N key closes with pubNew true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

namespace DormeTix
{
	/// <summary>
	/// Summary description for CLookupRow.
	/// </summary>
	public class CLookupRow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtSearch;
		private System.Windows.Forms.ComboBox cboSearch;
		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.Button butSearch;
		private System.Windows.Forms.Button butOK;
        /// <summary>
        /// The input table is read in Load and again in ReturnRow, so its rows and pubFilter must
        /// stay unchanged while the form is open, or a stored index may name another row.
        /// </summary>
        public System.Data.DataTable pubDt;
        public System.Data.DataRow pubRow;
        /// <summary>
        /// Only ReturnRow sets pubRow and makes pubOK true; Load resets it to false, so any other
        /// way of closing leaves it false.
        /// </summary>
        public bool pubOK;
        public  string pubTitle="";//empty: use default windows title.
        /// <summary>
        /// Comma-separated column names such as "Code,Name"; each must exist in pubDt, or the cell
        /// lookup in SetGridRow throws.
        /// </summary>
        public string pubFields="";//Display fields, empty: all.
        public string pubFWidth="";//field width, empty default 100.
        public string pubFieldsName = "";//names of fields, empty: field names.
        public string pubDefaultSearch = "";//initial search field.
        /// <summary>
        /// Only butNew_Click and the N key set this, and pubOK stays false then, so a new-record
        /// request and a pick can be told apart.
        /// </summary>
        public bool pubNew = false;
        public bool pubNewButton = false;
        private System.Windows.Forms.ListView listView1;
    	private System.Windows.Forms.Button butNew;
        /// <summary>
        /// When false, the sort that SetCombo's first selection would trigger during Load is
        /// skipped.
        /// </summary>
        public bool pubSort1stColumn = true;//True: default first column is selected and sorted.
        /// <summary>
        /// Passed to DataTable.Select both when filling the list and when returning a row; the
        /// empty string selects every row.
        /// </summary>
        public string pubFilter = "";//Filter for the datatable.


    	/// <summary>
    	/// True from construction until the first Activated event; it lets
    	/// cboSearch_SelectedIndexChanged tell the selection SetCombo makes during Load from later
    	/// user choices.
    	/// </summary>
    	private bool FormLoading = true;
        private System.ComponentModel.Container components = null;
		public CLookupRow()
		{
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
            this.listView1 = new System.Windows.Forms.ListView();
            this.butNew = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtSearch
            // 
            this.txtSearch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtSearch.Location = new System.Drawing.Point(124, 5);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(164, 20);
            this.txtSearch.TabIndex = 1;
            this.txtSearch.TabStop = false;
            this.txtSearch.Text = "";
            this.txtSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Key_PressESC);
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            // 
            // cboSearch
            // 
            this.cboSearch.Location = new System.Drawing.Point(5, 5);
            this.cboSearch.Name = "cboSearch";
            this.cboSearch.Size = new System.Drawing.Size(115, 21);
            this.cboSearch.TabIndex = 2;
            this.cboSearch.TabStop = false;
            this.cboSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Key_PressESC);
            this.cboSearch.SelectedIndexChanged += new System.EventHandler(this.cboSearch_SelectedIndexChanged);
            // 
            // butCancel
            // 
            this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butCancel.Location = new System.Drawing.Point(304, 276);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(52, 20);
            this.butCancel.TabIndex = 3;
            this.butCancel.Text = "Cancel";
            this.butCancel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Key_PressESC);
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // butSearch
            // 
            this.butSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butSearch.Location = new System.Drawing.Point(296, 4);
            this.butSearch.Name = "butSearch";
            this.butSearch.Size = new System.Drawing.Size(56, 20);
            this.butSearch.TabIndex = 5;
            this.butSearch.TabStop = false;
            this.butSearch.Text = "Search";
            this.butSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Key_PressESC);
            this.butSearch.Click += new System.EventHandler(this.butSearch_Click);
            // 
            // butOK
            // 
            this.butOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butOK.Location = new System.Drawing.Point(248, 276);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(52, 20);
            this.butOK.TabIndex = 2;
            this.butOK.Text = "OK";
            this.butOK.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Key_PressESC);
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.listView1.Location = new System.Drawing.Point(4, 28);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(352, 244);
            this.listView1.TabIndex = 0;
            this.listView1.Click += new System.EventHandler(this.listView1_Click);
            this.listView1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.listView1_KeyPress);
            this.listView1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView1_ColumnClick);
            // 
            // butNew
            // 
            this.butNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butNew.Location = new System.Drawing.Point(192, 276);
            this.butNew.Name = "butNew";
            this.butNew.Size = new System.Drawing.Size(52, 20);
            this.butNew.TabIndex = 1;
            this.butNew.Text = "&New";
            this.butNew.Visible = false;
            this.butNew.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Key_PressESC);
            this.butNew.Click += new System.EventHandler(this.butNew_Click);
            // 
            // CLookupRow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(360, 301);
            this.Controls.Add(this.butNew);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butSearch);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.cboSearch);
            this.Controls.Add(this.txtSearch);
            this.Name = "CLookupRow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Lookup";
            this.Load += new System.EventHandler(this.CLookupRow_Load);
            this.Activated += new System.EventHandler(this.CLookupRow_Activated);
            this.ResumeLayout(false);
        }
		#endregion
		//---------------------------//
		private void SetGridRow(System.Windows.Forms.ListView lv, DataTable dt, string fields,
			string widths, string fieldsName)
		{
			// An empty fields string still splits into one empty name, so the all-fields test
			// below checks fields.Length, not str.Length.
			string[] str=fields.Split(',');
			string[] wh=widths.Split(',');
			string[] fn=fieldsName.Split(',');
			int len=str.Length;
			bool allFields=false;
			int w=0;
			int width=0;
			if (fields.Length==0)
			{//no fields display whole recordset.
				allFields=true;
				len=dt.Columns.Count;
			}
			lv.View=View.Details;
			lv.AllowColumnReorder=true;
			lv.FullRowSelect = true;
			lv.MultiSelect=false;
			lv.HideSelection = false;
            //hiden first column to store rows index
			lv.Columns.Add("",0,HorizontalAlignment.Left);
			for (int i=0;i<len;i++)
			{
				if (allFields)
				{//all fields
					lv.Columns.Add(dt.Columns[i].ColumnName,100,HorizontalAlignment.Left);
					width+=100;
				}
				else
				{//append columns
					// w carries over between columns: when widths has fewer entries than fields,
					// later columns reuse the last parsed width, so fields "A,B,C" with widths
					// "80" gives 80, 80, 80; a width that parses to 0 becomes 100.
					if (i<wh.Length)
					{
						w=CStr.StrToInt(wh[i]);//fieldsWidth is the string
						if (w==0) w=100;
					}
					// A missing or empty caption falls back to the field name.
					if (i<fn.Length)
						if (fn[i].Length>0) lv.Columns.Add(fn[i],w,HorizontalAlignment.Left);
						else lv.Columns.Add(str[i],w,HorizontalAlignment.Left);
					else lv.Columns.Add(str[i],w,HorizontalAlignment.Left);
					width+=w;
				}
			}
            // Positions in this filtered array become the item texts, so ReturnRow must repeat
            // this exact Select to map an item back to its DataRow.
            DataRow[] rows = dt.Select(pubFilter);
			//Adding dispay values
            int max = rows.Length;
			for (int i=0;i<max;i++)
			{
                // The item text fills the hidden column 0; display values start at subitem 1,
                // matching the headers added above.
                ListViewItem lvi = new System.Windows.Forms.ListViewItem(i.ToString());
				for (int j=0;j<len;j++)
					if (allFields)
					{
                        object value = rows[i][j];
                        lvi.SubItems.Add(FormatField(value, dt.Columns[j].ColumnName));
					}
					else
					{
                        object value = rows[i][str[j]];
                        lvi.SubItems.Add(FormatField(value, str[j]));
					}
				lv.Items.Add(lvi);
			}
			//enlarge the width of the listview column
			int x=width+(20 - lv.Width);
			// When the columns plus 20 pixels exceed the list width, the form widens and the
			// anchored list grows with it: columns totalling 450 in a 352-wide list give x = 118,
			// so the form grows by 118 and moves 59 left to stay centred.
			if (x>0) 
			{
				this.Width+=width+ 20 -lv.Width;
				this.Left-=(x/2);
			}
			// Selecting the first row lets Enter or OK return it without a click.
			if (max>0)
			{
				lv.Items[0].Focused=true;
				lv.Items[0].Selected=true;
			}
		}

		/// <summary>
		/// Virtual so a subclass can change how cells appear; DateTime values show as a short date
		/// through CDB.FldToDateTime, and all others go through ToString, which turns DBNull into
		/// an empty string.
		/// </summary>
		public virtual string FormatField(object fld, string fldname)
		{
            if (fld.GetType().ToString() == "System.DateTime") 
                return CDB.FldToDateTime(fld).ToString("d");
			else return fld.ToString();
		}

		private void butOK_Click(object sender, System.EventArgs e)
		{
			ReturnRow();
		}

        private void ReturnRow()
        {
            // The item's text, not its position in the list, gives the row, so this still works
            // after the list is sorted.
            ListView.SelectedListViewItemCollection StIdx = listView1.SelectedItems;
            if (StIdx.Count > 0)
            {
                try
                {
                    string idx1 = StIdx[0].SubItems[0].Text;
                    // A parse failure goes to the catch and leaves pubOK false.
                    int i = int.Parse(idx1);
                    DataRow[] rows = pubDt.Select(pubFilter);
                    pubRow = rows[i];
                    pubOK = true;
                    this.Close();
                }
                catch (Exception ex)
                {
                    // Any failure, such as an index past the filtered rows, is shown in full, and
                    // the form stays open with pubOK still false.
                    MessageBox.Show(ex.ToString());
                }
            }	
        }

		private void butCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void CLookupRow_Load(object sender, System.EventArgs e)
		{
			pubOK=false;
			SetGridRow(listView1,pubDt,pubFields,pubFWidth,pubFieldsName);
			// SetCombo must follow SetGridRow because it reads the column headers that SetGridRow
			// adds.
			SetCombo();
			this.Text=pubTitle;
		}

		private void SetCombo()
		{
			// Column 0 is the hidden index, so combo item k names list column k+1; SearchAll and
			// cboSearch_SelectedIndexChanged add 1 for that reason.
			int count=listView1.Columns.Count;
			for (int i=1; i<count; i++)
				cboSearch.Items.Add(listView1.Columns[i].Text);
			// Selecting index 0 fires cboSearch_SelectedIndexChanged while FormLoading is still
			// true; at least one display column must exist for index 0 to be valid.
			if (pubDefaultSearch.Length>0)
				cboSearch.Text=pubDefaultSearch;
			else
                cboSearch.SelectedIndex = 0;
            if (pubNewButton) butNew.Visible = true;
		}

		private void listView1_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
            // ColumnSorter receives the ListView column index, which counts the hidden column 0.
            ColumnSorter sorter = new ColumnSorter();
            sorter.CurrentColumn = e.Column;
            listView1.ListViewItemSorter = sorter;
            listView1.Sort();
		}

        private void SearchAll(bool withMessage)
        {
            string s;
            // With no combo selection, SelectedIndex is -1, idx becomes 0 and the search stops.
            int idx = cboSearch.SelectedIndex + 1;
            if (idx < 1) return;
            ListView.SelectedListViewItemCollection StIdx = listView1.SelectedItems;
            int first = 0;
            if (StIdx.Count > 0) first = StIdx[0].Index;
            int lastRow = listView1.Items.Count;
            // first is 0 when nothing is selected, so this returns only for an empty list.
            if (first == lastRow) return;
            int p;
            // The scan wraps past the end. Typing starts at the selected row, so it stays while it
            // matches; the search button starts at the next row. With 5 rows and row 3 selected
            // the button checks 4, 0, 1, 2.
            for (int i = withMessage ? 1 : 0; i < lastRow; i++)
            {
                p = first + i;
                if (p >= lastRow) p = p - lastRow;
                s = listView1.Items[p].SubItems[idx].Text;
                // This is a prefix match that ignores case: only the first txtSearch.Text.Length
                // characters are compared, so "ab" matches "Abc", and empty text matches any cell.
                if (String.Compare(s, 0, txtSearch.Text, 0, txtSearch.Text.Length, true) == 0)
                {
                    // With MultiSelect off, selecting this item clears the previous selection.
                    listView1.Items[p].Selected = true;
                    listView1.Items[p].EnsureVisible();
                    return;
                }
            }
            // The button's loop skips the selected row, so it is checked here to avoid "Not found!"
            // when that row already matches.
            if (withMessage)
            {
                s = listView1.Items[first].SubItems[idx].Text;
                if (String.Compare(s, 0, txtSearch.Text, 0, txtSearch.Text.Length, true) != 0)
                    MessageBox.Show("Not found!");
            }
        }

        private void butSearch_Click(object sender, System.EventArgs e)
        {
            SearchAll(true);
        }

        private void butNew_Click(object sender, System.EventArgs e)
        {
            pubNew = true;
            this.Close();
        }

        private void listView1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // N or n asks for a new record only when pubNewButton is set.
            if (e.KeyChar == (char)Keys.Enter) ReturnRow();
            else if (e.KeyChar == (char)Keys.Escape) this.Close();
            else 
                if (pubNewButton)
                    if (e.KeyChar == 'N' || e.KeyChar == 'n')
                    {
                        pubNew = true;
                        this.Close();
                    }
        }

        private void Key_PressESC(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Attached to the text box, the combo and the buttons, so Escape closes the form from
            // any of them; listView1 handles Escape in its own handler.
            if (e.KeyChar == (char)Keys.Escape) this.Close();		
        }

        private void listView1_Click(object sender, System.EventArgs e)
        {
            // A single click on an item returns that row and closes the form.
            ReturnRow();
        }

        private void cboSearch_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // During Load with pubSort1stColumn false, the first selection leaves the list in
            // table order.
            if (FormLoading && !pubSort1stColumn) return;
            ColumnSorter sorter = new ColumnSorter();
            sorter.CurrentColumn = cboSearch.SelectedIndex + 1;
            listView1.ListViewItemSorter = sorter;
            listView1.Sort();
            // Sorting can move another row to the top, so during Load the top row is selected
            // again; after Load the selection follows its row.
            if (FormLoading && listView1.Items.Count > 0)
            {
                listView1.Items[0].Focused = true;
                listView1.Items[0].Selected = true;
            }
        }

        private void txtSearch_TextChanged(object sender, System.EventArgs e)
        {
            SearchAll(false);
        }

        private void CLookupRow_Activated(object sender, System.EventArgs e)
        {
            // Activated comes after Load has finished, so from the first showing onward, combo
            // changes sort the list.
            FormLoading = false;
        }
	}
	//====================================//
	public class CLookupRow5 : System.Windows.Forms.Form
	{
		/// <summary>
		/// In this variant each item's text is the row's position in pubDt.Rows, with no filter.
		/// </summary>
		private System.Windows.Forms.TextBox txtSearch;
		private System.Windows.Forms.ComboBox cboSearch;
		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.Button butSearch;
		private System.Windows.Forms.Button butOK;
        /// <summary>
        /// Here cells show raw ToString values with no date formatting, and changing the combo only
        /// picks the search column and never sorts.
        /// </summary>
        public System.Data.DataTable pubDt;
        public System.Data.DataRow pubRow;
        public bool pubOK;
        public  string pubTitle="";//empty: use default windows title.
        public string pubFields="";//Display fields, empty: all.
        public string pubFWidth="";//field width, empty default 100.
        public string pubFieldsName = "";//names of fields, empty: field names.
        public string pubDefaultSearch = "";//initial search field.
        public bool pubNew = false;
        public bool pubNewButton = false;
        private System.Windows.Forms.ListView listView1;
    	private System.Windows.Forms.Button butNew;
    	private System.ComponentModel.Container components = null;
		public CLookupRow5()
		{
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
            this.listView1 = new System.Windows.Forms.ListView();
            this.butNew = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtSearch
            // 
            this.txtSearch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtSearch.Location = new System.Drawing.Point(124, 5);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(164, 20);
            this.txtSearch.TabIndex = 1;
            this.txtSearch.TabStop = false;
            this.txtSearch.Text = "";
            this.txtSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Key_PressESC);
            // 
            // cboSearch
            // 
            this.cboSearch.Location = new System.Drawing.Point(5, 5);
            this.cboSearch.Name = "cboSearch";
            this.cboSearch.Size = new System.Drawing.Size(115, 21);
            this.cboSearch.TabIndex = 2;
            this.cboSearch.TabStop = false;
            this.cboSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Key_PressESC);
            // 
            // butCancel
            // 
            this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butCancel.Location = new System.Drawing.Point(304, 276);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(52, 20);
            this.butCancel.TabIndex = 3;
            this.butCancel.Text = "Cancel";
            this.butCancel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Key_PressESC);
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // butSearch
            // 
            this.butSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butSearch.Location = new System.Drawing.Point(296, 4);
            this.butSearch.Name = "butSearch";
            this.butSearch.Size = new System.Drawing.Size(56, 20);
            this.butSearch.TabIndex = 5;
            this.butSearch.TabStop = false;
            this.butSearch.Text = "Search";
            this.butSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Key_PressESC);
            this.butSearch.Click += new System.EventHandler(this.butSearch_Click);
            // 
            // butOK
            // 
            this.butOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butOK.Location = new System.Drawing.Point(248, 276);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(52, 20);
            this.butOK.TabIndex = 2;
            this.butOK.Text = "OK";
            this.butOK.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Key_PressESC);
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.listView1.Location = new System.Drawing.Point(4, 28);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(352, 244);
            this.listView1.TabIndex = 0;
            this.listView1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.listView1_KeyPress);
            this.listView1.DoubleClick += new System.EventHandler(this.listView1_DoubleClick);
            this.listView1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView1_ColumnClick);
            // 
            // butNew
            // 
            this.butNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butNew.Location = new System.Drawing.Point(192, 276);
            this.butNew.Name = "butNew";
            this.butNew.Size = new System.Drawing.Size(52, 20);
            this.butNew.TabIndex = 1;
            this.butNew.Text = "&New";
            this.butNew.Visible = false;
            this.butNew.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Key_PressESC);
            this.butNew.Click += new System.EventHandler(this.butNew_Click);
            // 
            // CLookupRow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(360, 301);
            this.Controls.Add(this.butNew);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butSearch);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.cboSearch);
            this.Controls.Add(this.txtSearch);
            this.Name = "CLookupRow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Lookup";
            this.Load += new System.EventHandler(this.CLookupRow5_Load);
            this.ResumeLayout(false);

        }
		#endregion
		//---------------------------//
		private void SetGridRow(System.Windows.Forms.ListView lv, DataTable dt, string fields,
			string widths, string fieldsName)
		{
			string[] str=fields.Split(',');
			string[] wh=widths.Split(',');
			string[] fn=fieldsName.Split(',');
			int len=str.Length;
			bool allFields=false;
			int w=0;
			int width=0;
			if (fields.Length==0)
			{//no fields display whole recordset.
				allFields=true;
				len=dt.Columns.Count;
			}
			lv.View=View.Details;
			lv.AllowColumnReorder=true;
			lv.FullRowSelect = true;
			lv.MultiSelect=false;
			lv.HideSelection = false;
            //hiden first column to store rows index
			lv.Columns.Add("",0,HorizontalAlignment.Left);
			for (int i=0;i<len;i++)
			{
				if (allFields)
				{//all fields
					lv.Columns.Add(dt.Columns[i].ColumnName,100,HorizontalAlignment.Left);
					width+=100;
				}
				else
				{//append columns
					if (i<wh.Length)
					{
						w=CStr.StrToInt(wh[i]);//fieldsWidth is the string
						if (w==0) w=100;
					}
					if (i<fn.Length)
						if (fn[i].Length>0) lv.Columns.Add(fn[i],w,HorizontalAlignment.Left);
						else lv.Columns.Add(str[i],w,HorizontalAlignment.Left);
					else lv.Columns.Add(str[i],w,HorizontalAlignment.Left);
					width+=w;
				}
			}
			//Adding display values
			int max=dt.Rows.Count;
			for (int i=0;i<max;i++)
			{
				ListViewItem lvi=new System.Windows.Forms.ListViewItem(i.ToString());
				for (int j=0;j<len;j++)
					if (allFields) lvi.SubItems.Add(dt.Rows[i][j].ToString());
					else lvi.SubItems.Add(dt.Rows[i][str[j]].ToString());
				lv.Items.Add(lvi);
			}
			//enlarge the width of the listview column
			int x=width+(20 - lv.Width);
			if (x>0) 
			{
				this.Width+=width+ 20 -lv.Width;
				this.Left-=(x/2);
			}
			if (max>0)
			{
				lv.Items[0].Focused=true;
				lv.Items[0].Selected=true;
			}
		}

		private void butOK_Click(object sender, System.EventArgs e)
		{
			ReturnRow();
		}
		private void ReturnRow()
		{
			ListView.SelectedListViewItemCollection StIdx=listView1.SelectedItems;
			if (StIdx.Count>0)
			{
				try
				{
					string idx1= StIdx[0].SubItems[0].Text;
					int i=int.Parse(idx1);
					// Rows added to or removed from pubDt after Load would shift the positions
					// that the item texts refer to.
					pubRow=pubDt.Rows[i];
					pubOK=true;
					this.Close();
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.ToString());
				}
			}
		}
		private void butCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void CLookupRow5_Load(object sender, System.EventArgs e)
		{
			pubOK=false;
			SetGridRow(listView1,pubDt,pubFields,pubFWidth,pubFieldsName);
			SetCombo();
			this.Text=pubTitle;
		}
		private void SetCombo()
		{
			int count=listView1.Columns.Count;
			for (int i=1; i<count; i++)
				cboSearch.Items.Add(listView1.Columns[i].Text);
			if (pubDefaultSearch.Length>0)
				cboSearch.Text=pubDefaultSearch;
			else
				cboSearch.SelectedIndex=0;
			if (pubNewButton) butNew.Visible=true;
		}

		/// <summary>
		/// In this form a double-click, not a single click, returns the row.
		/// </summary>
		private void listView1_DoubleClick(object sender, System.EventArgs e)
		{
			ReturnRow();
		}
		private void listView1_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			ColumnSorter sorter = new ColumnSorter();
			sorter.CurrentColumn = e.Column;
			listView1.ListViewItemSorter = sorter;
			listView1.Sort();
		}
		private void butSearch_Click(object sender, System.EventArgs e)
		{
			string s;
			// Searches forward from the row after the selected one to the end, with no wrap and no
			// message; with 5 rows and row 3 selected, only row 4 is checked.
			int idx=cboSearch.SelectedIndex+1;
			if (idx<1) return;
		  ListView.SelectedListViewItemCollection StIdx=listView1.SelectedItems;
		  int first= 0;
		  if (StIdx.Count>0) first=StIdx[0].Index;
			int lastRow=listView1.Items.Count;
			// first is 0 when nothing is selected, so this returns only for an empty list.
			if (first==lastRow) return;
			for (int i=first+1; i<lastRow; i++)
			{
				s=listView1.Items[i].SubItems[idx].Text;
				// The same case-insensitive prefix match as in CLookupRow: "ab" matches "Abc".
				if (String.Compare(s,0,txtSearch.Text,0,txtSearch.Text.Length,true)==0)
				{
					listView1.Items[i].Selected=true;
					listView1.Items[i].EnsureVisible();
					break;
				}
			}
		}

		private void butNew_Click(object sender, System.EventArgs e)
		{
			pubNew=true;
			this.Close();
		}

		private void listView1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter returns the selected row, Escape closes, and N or n asks for a new record only
			// when pubNewButton is set.
			if (e.KeyChar==(char)Keys.Enter) ReturnRow();
			else if (e.KeyChar==(char)Keys.Escape) this.Close();
			else  
				if (pubNewButton)
					if (e.KeyChar=='N' || e.KeyChar=='n')
					{
						pubNew=true;
						this.Close();
					}
		}

		private void Key_PressESC(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar==(char)Keys.Escape) this.Close();		
		}
	}
}
