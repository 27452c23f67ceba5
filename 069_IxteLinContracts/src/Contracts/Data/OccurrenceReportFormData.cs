/*
 * Carries one occurrence report form: its ID, name, description and Version string, a single
 * RootFormItem, any Errors, and two separate flags for active and archived.
 */
using System;
using System.Runtime.Serialization;
using IxteLin.Contracts.Data;

namespace IxteLin.Contracts.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public class OccurrenceReportFormData
	{
		[DataMemberAttribute]
		public int ReportFormID;

		[DataMemberAttribute]
		public string Version;

		[DataMemberAttribute]
		public OccurrenceReportFormItem RootFormItem;

		[DataMemberAttribute]
		public string[] Errors;

		/// <summary>
		/// IsActive and IsArchived are independent fields, so both may be true at once.
		/// </summary>
		[DataMemberAttribute]
		public bool IsActive;

		[DataMemberAttribute]
		public bool IsArchived;

		[DataMemberAttribute]
		public string ReportFormName;

		[DataMemberAttribute]
		public string ReportFormDescription;
	}
}
