using System;

namespace OblaVo.Bacchus.BusinessObjects.Security
{
	/// <summary>
	/// The features a licence switches on or off (the names its callers ask for).
	/// </summary>
	[Serializable]
	public enum BooleanKeyType {
		Audit,
		EditCompetenciesInTraineeForm,
		EditConfidentialInformation,
		EditTrainingPlanCourseDetails,
		EditTrainingPlanTrainerColumn,
		EditTrainingPlanTrainingDate,
		FunctionalityWithOccurrences,
		IncidentsModule,
		OCCINC_DUALUSE,
		OccurrenceIndicatorAllowed,
		PMs
	}
}
