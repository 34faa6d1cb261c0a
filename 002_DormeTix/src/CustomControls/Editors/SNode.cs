using System.Windows.Forms;

namespace CustomControls.Editors
{
	/// <summary>
	/// A tree node for a data source: its name, and the data object in Tag.
	/// </summary>
	public class SNode : TreeNode
	{
		public SNode(string name, object data) : base(name)
		{
			Tag = data;
		}
	}
}
