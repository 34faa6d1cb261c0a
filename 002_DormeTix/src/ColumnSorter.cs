/*
 * Orders ListView items by the text of their subitem at CurrentColumn, using a culture-sensitive
 * string comparison.
 */
using System.Windows.Forms;

namespace DormeTix
{
	public class ColumnSorter : System.Collections.IComparer 
	{ 
		/// <summary>
		/// Must be a valid subitem index for every compared item.
		/// </summary>
		public int CurrentColumn = 0;

		public int Compare(object x, object y) 
		{ 
			ListViewItem aItem = (ListViewItem)x; 
			ListViewItem bItem = (ListViewItem)y; 
			return string.Compare(aItem.SubItems[CurrentColumn].Text, bItem.SubItems[CurrentColumn].Text); 
		} 
	}	
}
