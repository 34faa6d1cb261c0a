using System.Collections;

namespace CustomControls.BaseClasses
{
	/// <summary>
	/// The items of one report section.
	/// </summary>
	public class PrintElement : CollectionBase
	{
		public PrintCommand this[int index]
		{
			get { return (PrintCommand)List[index]; }
		}
		public int Add(PrintCommand command)
		{
			return List.Add(command);
		}
	}
}
