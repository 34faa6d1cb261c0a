/*
 * Holds a printable report layout and lets callers design, save, load, preview and print it. Each
 * setter stores its value both in a public field and in the wrapped PrintEngine, and the preview,
 * page setup and print dialogs all take that engine as their document. The layout lives in seven
 * command lists in printEngine._Section, which SaveReport writes to an XML file at sFile and
 * LoadReport rebuilds from it. When bForce is set, previewing, printing and saving are refused
 * unless the report header holds a "[CompanyName]" text. At design time DataSources lists the
 * DataViews, DataSets and bound controls on the hosting form.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Windows.Forms;
using System.Xml; 

using CustomControls.Editors;
using CustomControls.BaseClasses; 
using CustomControls.HelperClasses;

namespace CustomControls.ApplicationBlocks
{
	public class ReportBuilder : System.ComponentModel.Component, System.ComponentModel.ISupportInitialize, CustomControls.Editors.IDataSourcesProvider
	{
		private System.Data.DataView			dataView		= null;

		/// <summary>
		/// Assigning this field directly does not reach the engine; SetDataSource updates both
		/// together.
		/// </summary>
		public	System.Data.DataTable    dtTable;
		public	System.Data.DataTable    dtTable2;
		private PrintEngine printEngine = new PrintEngine();
		/// <summary>
		/// Path of the XML layout file read by LoadReport and written by SaveReport; set it before
		/// calling either.
		/// </summary>
		public	string 						sFile = "";
		public	string 						sCompanyName = "";
		/// <summary>
		/// Starts true, so the company-name check applies until Force(false) is called.
		/// </summary>
		public	bool  						bForce = true;
		/// <summary>
		/// Result of the last company-name check in ShowPrintPreviewDialog or Print.
		/// </summary>
		public	bool						bCompanyNameOK = false;

		/// <summary>
		/// Returns the engine's own array, so LoadReport's writes through this property change the
		/// engine's heights.
		/// </summary>
		public int[] SectionHeight
		{
			get {return printEngine._SectionHeight;}
		}

		public int ReportWidth
		{
			get {return printEngine._ReportWidth;}
			set {printEngine._ReportWidth = value;}
		}

		public SNode[] DataSources 
		{
			get {return GetDataSources();}
		}

		#region	Methods
		public void SetDataSource(DataTable dt)
		{
			dtTable = dt;
			printEngine._dtTable = dtTable;
		}
		public void SetDataSource2(DataTable dt)
		{
			dtTable2 = dt;
			printEngine._dtTable2 = dtTable2;
		}
		public void SetCompanyName(string s)
		{
			sCompanyName = s;
			printEngine.sCompanyName = s;
		}
		public void SetSelection(string s)
		{
			printEngine.sSelection = s;
		}
		public void Force(bool b)
		{
			bForce = b;
			printEngine.bForce = b;
		}		

		public void BeginInit()
		{
		}

		public void EndInit()
		{
			if (dataView == null)
			{
			}
		}

		public void ShowPrintPreviewDialog()
		{
			// With bForce off the check is skipped and the preview opens. With it on, only a
			// TextCommand in section 0 whose Text is exactly "[CompanyName]" and whose ForeColor
			// is Black passes; a red "[CompanyName]" or "Company: [CompanyName]" does not.
			bCompanyNameOK = true;
			if (bForce)
			{
				bCompanyNameOK = false;
				for (int i = 0; i < printEngine._Section[0].Count; i++)
				{
					PrintCommand aPC = printEngine._Section[0][i];
					if (aPC is TextCommand)
					{
						TextCommand TC = (TextCommand)aPC;
						if (TC.Text == "[CompanyName]" && TC.ForeColor == System.Drawing.Color.Black)
							bCompanyNameOK = true;
					}
				}
			}
			if (bCompanyNameOK)
			{
				System.Windows.Forms.PrintPreviewDialog ppd = new System.Windows.Forms.PrintPreviewDialog();
				// Mono's preview keeps the controller of the last dialog; each preview needs its own.
				printEngine.PrintController = new System.Drawing.Printing.StandardPrintController();
				ppd.Document = printEngine;
				ppd.WindowState = System.Windows.Forms.FormWindowState.Maximized;
				ppd.PrintPreviewControl.Zoom = 0.75;
				ppd.ShowDialog();
				ppd.Dispose();
			}
			else
			  MessageBox.Show("A text with [CompanyName] is needed in Report Header.");
		}

		public void ShowPageSetupDialog()
		{
			System.Windows.Forms.PageSetupDialog psd = new System.Windows.Forms.PageSetupDialog();
			psd.Document = printEngine;
			psd.ShowDialog();
		}

		public void ShowPrintDialog()
		{
			System.Windows.Forms.PrintDialog pd = new System.Windows.Forms.PrintDialog();
			pd.Document = printEngine; 
			pd.AllowSomePages = true;
			pd.ShowDialog();
		}
		
		/// <summary>
		/// Hands the sections, heights, width and both tables to the editor form. After the modal
		/// dialog closes, only the width is read back into the engine.
		/// </summary>
		public void ShowReportBuilder()
		{
			CustomControls.HelperClasses.PrintElementCollEditForm pecef = new CustomControls.HelperClasses.PrintElementCollEditForm();
			pecef._Section = printEngine._Section;
			pecef._SectionHeight = SectionHeight;
			pecef._ReportWidth = ReportWidth;
			pecef._dtTable = dtTable;
			pecef._dtTable2 = dtTable2;
			pecef.ShowDialog();
			ReportWidth = pecef._ReportWidth;
			pecef.Dispose();
		}

		public bool SaveReport()
		{
			XmlNode xn;

			// The layout is built in memory first, so a failed header check or save error leaves
			// the file at sFile untouched.
			string sHeights="";
			XmlDocument xDoc = new XmlDocument();
			xDoc.LoadXml("<?xml version='1.0' ?><Report></Report>");
			XmlElement xRoot = xDoc.DocumentElement;
			
			xn = xDoc.CreateNode(XmlNodeType.Element, "SectionHeight", "");
			// Each height gets a leading comma, and Substring(1) drops the first one: heights
			// 40,20,30 build ",40,20,30" and are saved as "40,20,30".
			for (int i=0; i<SectionHeight.Length; i++)
				sHeights += "," + SectionHeight[i].ToString();
            xn.InnerText = sHeights.Substring(1);
			xRoot.AppendChild(xn);

			xn = xDoc.CreateNode(XmlNodeType.Element, "ReportWidth", "");
			xn.InnerText = ReportWidth.ToString();
			xRoot.AppendChild(xn);

			// Section indexes map to elements as 0 ReportHeader, 1 PageHeader, 2 GroupHeader, 3
			// RowSection, 4 GroupFooter, 5 PageFooter and 6 ReportFooter; LoadReport uses the same
			// mapping.
			xn = xDoc.CreateNode(XmlNodeType.Element, "ReportHeader", "");
			xRoot.AppendChild(xn);
			for (int i=0; i<printEngine._Section[0].Count; i++)
				xn.AppendChild(printEngine._Section[0][i].GetXML(xDoc));

			// This check searches the serialized header XML for the substring, so it ignores
			// colour and surrounding text, unlike the Text and ForeColor test in
			// ShowPrintPreviewDialog and Print.
			if (bForce && xn.InnerXml.IndexOf("[CompanyName]") < 0)
			{
				MessageBox.Show("A text with [CompanyName] is needed in Report Header.");
				return false;
			}

			xn = xDoc.CreateNode(XmlNodeType.Element, "ReportFooter", "");
			xRoot.AppendChild(xn);
			for (int i=0; i<printEngine._Section[6].Count; i++)
				xn.AppendChild(printEngine._Section[6][i].GetXML(xDoc));

			xn = xDoc.CreateNode(XmlNodeType.Element, "PageHeader", "");
			xRoot.AppendChild(xn);
			for (int i=0; i<printEngine._Section[1].Count; i++)
				xn.AppendChild(printEngine._Section[1][i].GetXML(xDoc));

			xn = xDoc.CreateNode(XmlNodeType.Element, "PageFooter", "");
			xRoot.AppendChild(xn);
			for (int i=0; i<printEngine._Section[5].Count; i++)
				xn.AppendChild(printEngine._Section[5][i].GetXML(xDoc));

			xn = xDoc.CreateNode(XmlNodeType.Element, "GroupHeader", "");
			xRoot.AppendChild(xn);
			for (int i=0; i<printEngine._Section[2].Count; i++)
				xn.AppendChild(printEngine._Section[2][i].GetXML(xDoc));

			xn = xDoc.CreateNode(XmlNodeType.Element, "GroupFooter", "");
			xRoot.AppendChild(xn);
			for (int i=0; i<printEngine._Section[4].Count; i++)
				xn.AppendChild(printEngine._Section[4][i].GetXML(xDoc));

			xn = xDoc.CreateNode(XmlNodeType.Element, "RowSection", "");
			xRoot.AppendChild(xn);
			for (int i=0; i<printEngine._Section[3].Count; i++)
				xn.AppendChild(printEngine._Section[3][i].GetXML(xDoc));

			// Save errors are shown to the user and reported as false instead of being thrown.
			try
			{
				xDoc.Save(sFile);
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
				return false;
			}
			return true;
		}
		public void LoadReport()
		{
			XmlDocument xDoc = new XmlDocument();
			// With no resolver, the loader does not fetch external DTDs or entities named in the
			// file.
			xDoc.XmlResolver = null;
			XmlNodeList xnList;

			try
			{
				// If loading fails, the method returns before any section is cleared, so the
				// current layout stays as it was.
				xDoc.Load(sFile);  
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);
				return;
			}
			printEngine._Section[0].Clear();
			printEngine._Section[1].Clear();
			printEngine._Section[2].Clear();
			printEngine._Section[3].Clear();
			printEngine._Section[4].Clear();
			printEngine._Section[5].Clear();
			printEngine._Section[6].Clear();
			// GetElementsByTagName searches the whole document, and only its first match is used
			// for each element name.
			xnList = xDoc.GetElementsByTagName("SectionHeight");
			if (xnList.Count > 0)
			{
				string s = xnList[0].InnerXml;
				string[] hs;
				char[] sep = {','};
				int i;

				// Heights are written back in file order starting at index 0; a file with fewer
				// values leaves the remaining heights unchanged.
				hs = s.Split(sep);
				i = 0;
				foreach (string h in hs)
				{
					SectionHeight[i] = int.Parse(h);
					i++;
				}
			}
			// A missing element keeps the current width, while the sections have already been
			// emptied above.
			xnList = xDoc.GetElementsByTagName("ReportWidth");
			if (xnList.Count > 0)
				printEngine._ReportWidth = int.Parse(xnList[0].InnerXml);
			xnList = xDoc.GetElementsByTagName("ReportHeader");
			if (xnList.Count > 0)
				SetCommand(printEngine._Section[0], xnList[0]);
			xnList = xDoc.GetElementsByTagName("ReportFooter");
			if (xnList.Count > 0)
				SetCommand(printEngine._Section[6], xnList[0]);
			xnList = xDoc.GetElementsByTagName("PageHeader");
			if (xnList.Count > 0)
				SetCommand(printEngine._Section[1], xnList[0]);
			xnList = xDoc.GetElementsByTagName("PageFooter");
			if (xnList.Count > 0)
				SetCommand(printEngine._Section[5], xnList[0]);
			xnList = xDoc.GetElementsByTagName("GroupHeader");
			if (xnList.Count > 0)
				SetCommand(printEngine._Section[2], xnList[0]);
			xnList = xDoc.GetElementsByTagName("GroupFooter");
			if (xnList.Count > 0)
				SetCommand(printEngine._Section[4], xnList[0]);
			xnList = xDoc.GetElementsByTagName("RowSection");
			if (xnList.Count > 0)
				SetCommand(printEngine._Section[3], xnList[0]);
		}
		/// <summary>
		/// Builds one command per child element from that element's XML and appends it to the
		/// section. Elements with any other name, such as whitespace or comment nodes, are skipped.
		/// </summary>
		private void SetCommand(PrintElement PElement, XmlNode xn1)
		{
			XmlNodeList xnList = xn1.ChildNodes;

			foreach (XmlNode xn in xnList)
			{
				switch(xn.Name)
				{
					case "TextCommand":		PElement.Add(new TextCommand(xn));			break;
					case "FieldCommand":	PElement.Add(new FieldCommand(xn));			break;
					case "ParameterCommand":PElement.Add(new ParameterCommand(xn));		break;
					case "PictureCommand":	PElement.Add(new PictureCommand(xn));		break;
					case "HRuleCommand":	PElement.Add(new HRuleCommand(xn));			break;
				}
			}
		}

		public void Print()
		{
			// Uses the same exact-text and Black-colour test as ShowPrintPreviewDialog before
			// sending the document to the printer.
			bCompanyNameOK = true;
			if (bForce)
			{
				bCompanyNameOK = false;
				for (int i = 0; i < printEngine._Section[0].Count; i++)
				{
					PrintCommand aPC = printEngine._Section[0][i];
					if (aPC is TextCommand)
					{
						TextCommand TC = (TextCommand)aPC;
						if (TC.Text == "[CompanyName]" && TC.ForeColor == System.Drawing.Color.Black)
							bCompanyNameOK = true;
					}
				}
			}

			if (bCompanyNameOK)
				printEngine.Print(); 
			else
				MessageBox.Show("A text with [CompanyName] is needed in Report Header.");
		}
		#endregion

		/// <summary>
		/// Resolves an object to the DataView it exposes. Controls qualify only when bound and
		/// their CurrencyManager list is a DataView. A DataTable yields its DefaultView, and any
		/// other input yields null.
		/// </summary>
		public System.Data.DataView GetDataView(object dataSource) 
		{
			System.Data.DataView dv		= null;
			if (dataSource is IReportSource) 
				dv = ((IReportSource) dataSource).GetSource();
			else if (dataSource is DataView) 
				dv = (DataView) dataSource;
			else if (dataSource is DataTable) 
				dv = ((DataTable) dataSource).DefaultView;
			else if (dataSource is ComboBox)
			{
				ComboBox cb = (ComboBox) dataSource;
				if (cb.DataSource != null && cb.BindingContext != null)
				{
					CurrencyManager cm = (CurrencyManager) cb.BindingContext[cb.DataSource];
					if (cm != null && cm.List != null && cm.List is DataView) 
						dv = (DataView) cm.List;
				}
			}
			else if (dataSource is ListBox)
			{
				ListBox lb = (ListBox) dataSource;
				if (lb.DataSource != null && lb.BindingContext != null)
				{
					CurrencyManager cm = (CurrencyManager) lb.BindingContext[lb.DataSource];
					if (cm != null && cm.List != null && cm.List is DataView) 
						dv = (DataView) cm.List; 
				}
			}
			else if (dataSource is DataGrid)
			{
				DataGrid grid = (DataGrid) dataSource;
				if (grid.DataSource != null && grid.BindingContext != null)
				{
					CurrencyManager cm = (CurrencyManager) grid.BindingContext[grid.DataSource];
					if (cm != null && cm.List != null  && cm.List is DataView) 
						dv = (DataView) cm.List;
				}
			}
			return dv;
		}
			
		/// <summary>
		/// Walks the controls depth-first and appends an SNode for each usable source to the list
		/// passed in, which is also returned. A control that is itself a report source, ComboBox,
		/// ListBox or DataGrid is not searched for children, even when it fails the binding test.
		/// </summary>
		private ArrayList AddSources(ArrayList nodes, System.Windows.Forms.Control.ControlCollection ctrls) 
		{
			foreach (System.Windows.Forms.Control c in ctrls) 
			{
				if (c is IReportSource) 
				{
					// A report source is listed only while GetSource returns a view.
					if (((IReportSource) c).GetSource() != null)
						nodes.Add(new SNode(c.Name, c));
				}
				else if (c is ComboBox)
				{
					ComboBox cb = (ComboBox) c;	
					if (cb.DataSource != null && cb.BindingContext != null)
					{
						CurrencyManager cm = (CurrencyManager) cb.BindingContext[cb.DataSource];
						if (cm != null && cm.List != null && cm.List is DataView) 
							nodes.Add(new SNode(cb.Name, cb));
					}
				}
				else if (c is ListBox)
				{
					ListBox lb = (ListBox) c;
					if (lb.DataSource != null && lb.BindingContext != null)
					{
						CurrencyManager cm = (CurrencyManager) lb.BindingContext[lb.DataSource];
						if (cm != null && cm.List != null && cm.List is DataView) 
							nodes.Add(new SNode(lb.Name, lb));
					}
				}
				else if (c is DataGrid)
				{
					DataGrid grid = (DataGrid) c;
					if (grid.DataSource != null && grid.BindingContext != null )
					{
						CurrencyManager cm = (CurrencyManager) grid.BindingContext[grid.DataSource];
						if (cm != null && cm.List != null  && cm.List is DataView) 
							nodes.Add(new SNode(grid.Name, grid));
					}
				}
				else if (c.Controls.Count > 0) 
					AddSources(nodes, c.Controls);
			}
			return nodes;
		}

		/// <summary>
		/// Outside design mode this returns null. In the designer it lists DataViews by table name,
		/// each DataSet as a node with a null value whose children are its tables, and then the
		/// bound controls on the first Form the reference service returns.
		/// </summary>
		private SNode[] GetDataSources() 
		{
			ArrayList srcs = new ArrayList();
  			if (DesignMode)       
			{
				foreach (IComponent cmp in Container.Components) 
				{
					if (cmp is DataView) 
						srcs.Add(new SNode(((DataView) cmp).Table.TableName, cmp));
					else if (cmp is DataSet) 
					{
						SNode dss = new SNode(((DataSet) cmp).DataSetName, null);
						foreach (System.Data.DataTable dt in ((DataSet) cmp).Tables) 
							dss.Nodes.Add(new SNode(dt.TableName, dt));
						srcs.Add(dss);
					}
				}
				IReferenceService rs = (IReferenceService) GetService(typeof(IReferenceService));
				if (rs != null) 
				{
					object[] refs = rs.GetReferences(typeof (System.Windows.Forms.Form));
					// Only the first Form reference is searched; with none, only container
					// components are listed.
					Form rf = refs.Length > 0 ? (Form) refs[0] : null;
					if (rf != null) 
						AddSources(srcs, rf.Controls);
				}
				return (SNode[]) srcs.ToArray(typeof (SNode));
			}
			else return null; 
		}
	}
}
