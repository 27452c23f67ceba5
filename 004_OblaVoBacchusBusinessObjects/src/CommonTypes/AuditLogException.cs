/*
 * Exception type for audit logging failures, with the usual constructors; the protected
 * serialization constructor lets it be rebuilt when it crosses a serialization boundary.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
	[Serializable]
	public class AuditLogException : Exception
	{
		public AuditLogException() { }
		public AuditLogException(string message) : base(message) { }
		public AuditLogException(string message, Exception innerException) : base(message, innerException) { }
		protected AuditLogException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}
}
