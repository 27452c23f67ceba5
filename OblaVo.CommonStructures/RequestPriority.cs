namespace OblaVo.CommonStructures
{
	/// <summary>
	/// Priority of a request for background work; a lower value is served first.
	/// </summary>
	public enum RequestPriority
	{
		Now,
		DBLookupList,
		Normal,
		Low
	}
}
