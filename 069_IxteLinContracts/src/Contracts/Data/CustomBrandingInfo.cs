/*
 * Branding data contract whose three members skip default values: a zero BackColour, false
 * HasImageData or null Version is not written, and reads back as that default.
 */
using System;
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public class CustomBrandingInfo
	{
		[DataMemberAttribute(EmitDefaultValue = false)]
		public int BackColour;

		[DataMemberAttribute(EmitDefaultValue = false)]
		public bool HasImageData;

		[DataMemberAttribute(EmitDefaultValue = false)]
		public string Version;
	}
}
