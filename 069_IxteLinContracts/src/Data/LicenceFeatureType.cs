/*
 * Names licensed features with implicit values 0 to 14; inserting a member anywhere but the end
 * renumbers every member after it.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContractAttribute(Namespace = "http://www.servicehost.example/IxteLin/v1.2/")]
	public enum LicenceFeatureType
	{
		/// <summary>
		/// None is 0, so an unset feature reads as None.
		/// </summary>
		[EnumMember]
		None,
		[EnumMember]
		AuditTrail,
		[EnumMember]
		Signatures,
		[EnumMember]
		UserLockOut,
		[EnumMember]
		SessionTimeOut,
		[EnumMember]
		IncidentOccurrenceModule,
		[EnumMember]
		OfflineAuditing,
		[EnumMember]
		WebReporting,
		[EnumMember]
		Audit,
		[EnumMember]
		EditCompetenciesInTraineeForm,
		[EnumMember]
		EditConfidentialInformation,
		[EnumMember]
		EditTrainingPlanCourseDetails,
		[EnumMember]
		EditTrainingPlanTrainerColumn,
		[EnumMember]
		EditTrainingPlanTrainingDate,
		[EnumMember]
		PMs
	}
}
