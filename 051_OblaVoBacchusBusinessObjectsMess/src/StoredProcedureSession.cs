using System;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
	/// <summary>
	/// The values the stored procedures read as "nothing": a database null. NothingOnInsert is sent
	/// for the key of a new row (the procedure assigns it); the others are the "value of null"
	/// handed to ConnectionFactory.GetParameter, so an empty string or the minimum int goes as
	/// null and the update procedure keeps the stored value.
	/// </summary>
	public sealed class StoredProcedureSession
	{
		public static readonly object NothingOnInsert = DBNull.Value;
		public static readonly object NothingOnDbUpdate = null;
		public static readonly object NothingOnEmptyStringOnDbUpdate = string.Empty;
		public static readonly object NothingOnMinIntOnDbUpdate = int.MinValue;

		private StoredProcedureSession()
		{
		}
	}
}
