using System;
using System.Runtime.Serialization;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Xpo.Common
{
	/// <summary>
	/// The dynamic permissions the data service worked out for one object, as they travel back
	/// with the rows.
	/// </summary>
	[Serializable]
	[DataContract(Namespace = "http://dataservice.example/DataLayerService/Xpo/v1.1/")]
	public class DynamicSecurityInfo : IDynamicSecurityInfo
	{
		[DataMember]
		public int ID { get; set; }

		[DataMember]
		public SecurableCommandID[] DynamicPermissions { get; set; }
	}
}
