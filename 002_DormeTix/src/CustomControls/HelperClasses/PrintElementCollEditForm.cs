/*
 * A dialog that edits a report layout in the arrays it is handed. Choosing a section loads that
 * section's height and lists its items. The property grid edits the selected item, and Add and
 * Remove change that section's PrintElement directly. Height changes are written into
 * _SectionHeight at once, and the width is kept in _ReportWidth for the caller to read after the
 * form closes. _Section and _SectionHeight must be set before the form loads; either table may be
 * null.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using CustomControls.BaseClasses;

namespace CustomControls.HelperClasses
{
	/// <summary>
	/// The report designer: edits the sections, heights and width that it is given in place; the
	/// width is handed back through _ReportWidth.
	/// </summary>
	public class PrintElementCollEditForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Seven entries, indexed in the same order as cboSection's items, from 0 for the report
		/// header to 6 for the report footer.
		/// </summary>
		public PrintElement[] _Section;
		public int[] _SectionHeight;
		public int _ReportWidth;
		public DataTable _dtTable;
		public DataTable _dtTable2;

		private System.Windows.Forms.ComboBox cboSection;
		private System.Windows.Forms.NumericUpDown nudHeight;
		private System.Windows.Forms.NumericUpDown nudWidth;
		private System.Windows.Forms.ListBox lstItems;
		private System.Windows.Forms.ComboBox cboType;
		private System.Windows.Forms.ComboBox cboField;
		private System.Windows.Forms.Button butAdd;
		private System.Windows.Forms.Button butRemove;
		private System.Windows.Forms.Button butOK;
		private System.Windows.Forms.PropertyGrid propertyGrid1;

		public PrintElementCollEditForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.cboSection = new System.Windows.Forms.ComboBox();
			this.nudHeight = new System.Windows.Forms.NumericUpDown();
			this.nudWidth = new System.Windows.Forms.NumericUpDown();
			this.lstItems = new System.Windows.Forms.ListBox();
			this.cboType = new System.Windows.Forms.ComboBox();
			this.cboField = new System.Windows.Forms.ComboBox();
			this.butAdd = new System.Windows.Forms.Button();
			this.butRemove = new System.Windows.Forms.Button();
			this.butOK = new System.Windows.Forms.Button();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			Label lblSection = new Label();
			Label lblHeight = new Label();
			Label lblWidth = new Label();
			this.SuspendLayout();
			lblSection.Text = "Section";
			lblSection.Location = new System.Drawing.Point(5, 8);
			lblSection.Size = new System.Drawing.Size(50, 20);
			this.cboSection.Name = "cboSection";
			this.cboSection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSection.Items.AddRange(new object[] {"Report Header", "Page Header", "Group Header",
				"Rows", "Group Footer", "Page Footer", "Report Footer"});
			this.cboSection.Location = new System.Drawing.Point(60, 5);
			this.cboSection.Size = new System.Drawing.Size(120, 21);
			this.cboSection.SelectedIndexChanged += new System.EventHandler(this.cboSection_SelectedIndexChanged);
			lblHeight.Text = "Height";
			lblHeight.Location = new System.Drawing.Point(190, 8);
			lblHeight.Size = new System.Drawing.Size(45, 20);
			this.nudHeight.Name = "nudHeight";
			this.nudHeight.Maximum = 10000;
			this.nudHeight.Location = new System.Drawing.Point(240, 5);
			this.nudHeight.Size = new System.Drawing.Size(70, 20);
			this.nudHeight.ValueChanged += new System.EventHandler(this.nudHeight_ValueChanged);
			lblWidth.Text = "Report width";
			lblWidth.Location = new System.Drawing.Point(320, 8);
			lblWidth.Size = new System.Drawing.Size(75, 20);
			this.nudWidth.Name = "nudWidth";
			this.nudWidth.Maximum = 10000;
			this.nudWidth.Location = new System.Drawing.Point(400, 5);
			this.nudWidth.Size = new System.Drawing.Size(70, 20);
			this.nudWidth.ValueChanged += new System.EventHandler(this.nudWidth_ValueChanged);
			this.lstItems.Name = "lstItems";
			this.lstItems.Location = new System.Drawing.Point(5, 35);
			this.lstItems.Size = new System.Drawing.Size(220, 290);
			this.lstItems.SelectedIndexChanged += new System.EventHandler(this.lstItems_SelectedIndexChanged);
			this.cboType.Name = "cboType";
			this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboType.Items.AddRange(new object[] {"Text", "Field", "Parameter", "Picture", "HRule"});
			this.cboType.Location = new System.Drawing.Point(5, 335);
			this.cboType.Size = new System.Drawing.Size(100, 21);
			this.cboField.Name = "cboField";
			this.cboField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboField.Location = new System.Drawing.Point(110, 335);
			this.cboField.Size = new System.Drawing.Size(115, 21);
			this.butAdd.Name = "butAdd";
			this.butAdd.Text = "Add";
			this.butAdd.Location = new System.Drawing.Point(5, 362);
			this.butAdd.Size = new System.Drawing.Size(70, 22);
			this.butAdd.Click += new System.EventHandler(this.butAdd_Click);
			this.butRemove.Name = "butRemove";
			this.butRemove.Text = "Remove";
			this.butRemove.Location = new System.Drawing.Point(80, 362);
			this.butRemove.Size = new System.Drawing.Size(70, 22);
			this.butRemove.Click += new System.EventHandler(this.butRemove_Click);
			this.butOK.Name = "butOK";
			this.butOK.Text = "OK";
			this.butOK.Location = new System.Drawing.Point(480, 362);
			this.butOK.Size = new System.Drawing.Size(70, 22);
			this.butOK.Click += new System.EventHandler(this.butOK_Click);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Location = new System.Drawing.Point(235, 35);
			this.propertyGrid1.Size = new System.Drawing.Size(315, 320);
			this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
			this.ClientSize = new System.Drawing.Size(560, 392);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {lblSection, this.cboSection, lblHeight,
				this.nudHeight, lblWidth, this.nudWidth, this.lstItems, this.cboType, this.cboField,
				this.butAdd, this.butRemove, this.butOK, this.propertyGrid1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "PrintElementCollEditForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Report Builder";
			this.Load += new System.EventHandler(this.PrintElementCollEditForm_Load);
			this.ResumeLayout(false);
		}

		private void PrintElementCollEditForm_Load(object sender, System.EventArgs e)
		{
			// NumericUpDown accepts only 0 to 10000 here, so a width outside that range throws
			// when the form loads.
			nudWidth.Value = _ReportWidth;
			// Each choice is a field item of its table; Add copies it.
			AddFields(_dtTable, 1);
			AddFields(_dtTable2, 2);
			cboType.SelectedIndex = 0;
			if (cboField.Items.Count > 0)
				cboField.SelectedIndex = 0;
			// This is set last because it raises SelectedIndexChanged, which loads section 0's
			// height and items.
			cboSection.SelectedIndex = 0;
		}

		private void AddFields(DataTable dt, int table)
		{
			if (dt == null)
				return;
			foreach (DataColumn dc in dt.Columns)
			{
				FieldCommand fc = new FieldCommand();
				fc.Field = dc.ColumnName;
				fc.Table = table;
				cboField.Items.Add(fc);
			}
		}

		private void RefreshItems()
		{
			lstItems.Items.Clear();
			foreach (PrintCommand pc in _Section[cboSection.SelectedIndex])
				lstItems.Items.Add(pc);
			propertyGrid1.SelectedObject = null;
		}

		private void cboSection_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			nudHeight.Value = _SectionHeight[cboSection.SelectedIndex];
			RefreshItems();
		}

		private void nudHeight_ValueChanged(object sender, System.EventArgs e)
		{
			if (cboSection.SelectedIndex >= 0)
				_SectionHeight[cboSection.SelectedIndex] = (int)nudHeight.Value;
		}

		private void nudWidth_ValueChanged(object sender, System.EventArgs e)
		{
			_ReportWidth = (int)nudWidth.Value;
		}

		private void lstItems_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			propertyGrid1.SelectedObject = lstItems.SelectedItem;
		}

		private void butAdd_Click(object sender, System.EventArgs e)
		{
			PrintCommand pc = null;
			switch (cboType.SelectedIndex)
			{
				case 0:
					pc = new TextCommand();
					((TextCommand)pc).Text = "Text";
					break;
				case 1:
					// When neither table has columns, cboField is empty and Add makes no field
					// item.
					FieldCommand field = cboField.SelectedItem as FieldCommand;
					if (field == null)
						return;
					pc = new FieldCommand();
					((FieldCommand)pc).Field = field.Field;
					((FieldCommand)pc).Table = field.Table;
					break;
				case 2:
					pc = new ParameterCommand();
					break;
				case 3:
					OpenFileDialog ofd = new OpenFileDialog();
					ofd.Filter = "Images|*.bmp;*.gif;*.jpg;*.jpeg;*.png|All files|*.*";
					if (ofd.ShowDialog() != DialogResult.OK)
						return;
					PictureCommand picture = new PictureCommand();
					picture.Image = Image.FromFile(ofd.FileName);
					// Pixels divided by dots per inch, times 100, give hundredths of an inch: a
					// 300-pixel image at 96 dpi is 300 * 100 / 96 = 312.5, cut to 312.
					picture.Width = (int)(picture.Image.Width * 100 / picture.Image.HorizontalResolution);
					picture.Height = (int)(picture.Image.Height * 100 / picture.Image.VerticalResolution);
					pc = picture;
					break;
				case 4:
					pc = new HRuleCommand();
					break;
			}
			_Section[cboSection.SelectedIndex].Add(pc);
			RefreshItems();
			// Selecting the new item raises lstItems_SelectedIndexChanged, which puts the item
			// into the property grid for editing.
			lstItems.SelectedIndex = lstItems.Items.Count - 1;
		}

		private void butRemove_Click(object sender, System.EventArgs e)
		{
			if (lstItems.SelectedIndex < 0)
				return;
			// List positions match section positions because RefreshItems adds the items in
			// section order.
			_Section[cboSection.SelectedIndex].RemoveAt(lstItems.SelectedIndex);
			RefreshItems();
		}

		private void propertyGrid1_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			// The list shows each item's text, which the edit may have changed.
			int i = lstItems.SelectedIndex;
			RefreshItems();
			// RefreshItems clears the grid's object, so restoring the index puts the edited item
			// back in the grid.
			lstItems.SelectedIndex = i;
		}

		private void butOK_Click(object sender, System.EventArgs e)
		{
			// There is no cancel: every edit has already been made in place on the arrays and
			// collections.
			this.Close();
		}
	}
}
