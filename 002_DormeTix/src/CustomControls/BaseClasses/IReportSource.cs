using System.Data;

namespace CustomControls.BaseClasses
{
	/// <summary>
	/// A control that can give the data a report prints.
	/// </summary>
	public interface IReportSource
	{
		DataView GetSource();
	}
}
