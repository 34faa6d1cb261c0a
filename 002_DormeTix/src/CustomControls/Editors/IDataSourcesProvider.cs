namespace CustomControls.Editors
{
	/// <summary>
	/// Lists the data sources that a report can be built on.
	/// </summary>
	public interface IDataSourcesProvider
	{
		SNode[] DataSources { get; }
	}
}
