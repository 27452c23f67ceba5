/*
 * Application exception derived from BaseApplicationException that records the OS version string
 * and a fresh GUID string when it is constructed, and carries both through runtime serialization.
 */
using System;
using Microsoft.ApplicationBlocks.ExceptionManagement;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace OblaVo.Bacchus.CommonTypes
{
	[Serializable]
	public class BacchusApplicationException : BaseApplicationException
	{
		/// <summary>
		/// Field initializers run for every constructor, including the deserializing one, so these
		/// values exist before its body replaces them with the serialized ones.
		/// </summary>
		string mOSVersion = System.Environment.OSVersion.ToString();
		string mGuid = System.Guid.NewGuid().ToString();

		[SecurityPermissionAttribute(SecurityAction.LinkDemand)]
		public BacchusApplicationException() : base() {}

		public BacchusApplicationException(string message) : base(message) {}

		public BacchusApplicationException(string message, Exception inner) : base(message, inner) {}

		[SecurityPermissionAttribute(SecurityAction.LinkDemand)]
		protected BacchusApplicationException(SerializationInfo info, StreamingContext context) : base(info, context) 
		{
			mOSVersion = info.GetString("mOSVersion");
			mGuid = info.GetString("mGuid");
		}

		[SecurityPermissionAttribute(SecurityAction.Demand,SerializationFormatter=true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// These keys must match the names read back in the protected constructor; if one side
			// is renamed, that value is lost on deserialization.
			info.AddValue("mOSVersion", mOSVersion, typeof(string));
			info.AddValue("mGuid", mGuid, typeof(string));
			base.GetObjectData(info, context);
		}

		public string OSVersion
		{
			get { return mOSVersion; }
		}

		public string Identifier
		{
			get { return mGuid; }
		}
	}
}
