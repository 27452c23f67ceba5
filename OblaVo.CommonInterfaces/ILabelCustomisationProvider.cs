namespace OblaVo.CommonInterfaces
{
	/// <summary>
	/// Marks a source of customised field and table labels.
	/// </summary>
	public interface ILabelCustomisationProvider
	{
	}
}
