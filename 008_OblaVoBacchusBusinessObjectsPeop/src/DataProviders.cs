namespace OblaVo.Bacchus.DataProvider
{
	/// <summary>
	/// Names of the database providers that ConnectionFactory takes as its dbType argument.
	/// </summary>
	public sealed class DataProviders
	{
		public const string Sql = "Sql";

		private DataProviders() {}
	}
}
