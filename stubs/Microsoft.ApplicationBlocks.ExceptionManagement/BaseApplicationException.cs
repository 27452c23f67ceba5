// Stands in for Microsoft.ApplicationBlocks.ExceptionManagement.BaseApplicationException (Exception Management
// Application Block): an ApplicationException carrying a collection of additional information.
using System;
using System.Collections.Specialized;
using System.Runtime.Serialization;

namespace Microsoft.ApplicationBlocks.ExceptionManagement
{
	/// <summary>
	/// Unlike the block's class, records no machine, time or identity details.
	/// </summary>
	[Serializable]
	public class BaseApplicationException : ApplicationException
	{
		private NameValueCollection additionalInformation = new NameValueCollection();

		public BaseApplicationException() : base() {}

		public BaseApplicationException(string message) : base(message) {}

		public BaseApplicationException(string message, Exception inner) : base(message, inner) {}

		protected BaseApplicationException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			additionalInformation = (NameValueCollection)info.GetValue("additionalInformation", typeof(NameValueCollection));
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("additionalInformation", additionalInformation, typeof(NameValueCollection));
			base.GetObjectData(info, context);
		}

		public NameValueCollection AdditionalInformation
		{
			get { return additionalInformation; }
		}
	}
}
