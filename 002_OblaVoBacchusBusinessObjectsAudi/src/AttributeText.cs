namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	/// <summary>
	/// Names the audit reads and writes by: its stored procedures, the query fields and entity
	/// types its rules count records by.
	/// </summary>
	public static class AttributeText
	{
		public static class StoredProcNames
		{
			/// <summary>
			/// Renaming a constant here changes the name sent to the database, so it must still
			/// match the procedure there.
			/// </summary>
			public const string IsAuditNumberingEnabled = "IsAuditNumberingEnabled";
			public const string SelectAuditCategoryAuditNumberSequence = "SelectAuditCategoryAuditNumberSequence";
			public const string SelectUpdatedAuditNumberSequenceByPK = "SelectUpdatedAuditNumberSequenceByPK";
			public const string SelectAuditUpdateData = "SelectAuditUpdateData";
			public const string InsertNewAudit = "InsertNewAudit";
			public const string UpdateAuditByPK = "UpdateAuditByPK";
			public const string DeleteAuditByPK = "DeleteAuditByPK";
			public const string UpdateSeriesInfoByPK = "UpdateSeriesInfoByPK";
			public const string DetachIncidentFromAuditByPK = "DetachIncidentFromAuditByPK";
			public const string DetachNCAuditQuestionID = "DetachNCAuditQuestionID";
		}

		public static class Audit
		{
			/// <summary>
			/// Query fields are written as Table.Column.
			/// </summary>
			public const string ID = "Audit.ID";
			public const string Number = "Audit.Number";
		}

		public static class Incident
		{
			public const string AuditID = "Incident.AuditID";
			public const string ClosedDate = "Incident.ClosedDate";
		}

		public static class EntityTypeNames
		{
			/// <summary>
			/// Entity type names match the table names used in the field constants above.
			/// </summary>
			public const string Audit = "Audit";
			public const string Incident = "Incident";
		}
	}

	/// <summary>
	/// The audit's stored procedure parameter names.
	/// </summary>
	public static class ParameterNames
	{
		/// <summary>
		/// The names carry the @ prefix of SQL Server parameters and must match the procedures' own
		/// parameter names.
		/// </summary>
		public const string ID = "@ID";
		public const string AuditCategoryID = "@AuditCategoryID";
		public const string Number = "@Number";
		public const string Title = "@Title";
		public const string BaselineStartDate = "@BaselineStartDate";
		public const string BaselineEndDate = "@BaselineEndDate";
		public const string BaselineDuration = "@BaselineDuration";
		public const string BaselineDurationUnitID = "@BaselineDurationUnitID";
		public const string ScheduledStartDate = "@ScheduledStartDate";
		public const string ScheduledEndDate = "@ScheduledEndDate";
		public const string ScheduledDuration = "@ScheduledDuration";
		public const string ScheduledDurationUnitID = "@ScheduledDurationUnitID";
		public const string ActualStartDate = "@ActualStartDate";
		public const string ActualEndDate = "@ActualEndDate";
		public const string ActualDuration = "@ActualDuration";
		public const string ActualDurationUnitID = "@ActualDurationUnitID";
		public const string AgreedOnDate = "@AgreedOnDate";
		public const string AgreedByPersonID = "@AgreedByPersonID";
		public const string FindingsCompleteDate = "@FindingsCompleteDate";
		public const string ClosedDate = "@ClosedDate";
		public const string ClosedByPersonID = "@ClosedByPersonID";
		public const string UserDefinedField1ID = "@UserDefinedField1ID";
		public const string UserDefinedField2ID = "@UserDefinedField2ID";
		public const string StatusID = "@StatusID";
		public const string Overview = "@Overview";
		public const string SeriesInfo = "@SeriesInfo";
		public const string TargetDate = "@TargetDate";
		public const string CreatedByPersonID = "@CreatedByPersonID";
		public const string TitleSource = "@TitleSource";
		public const string SeriesBehaviour = "@SeriesBehaviour";
	}

	/// <summary>
	/// The database types ConnectionFactory.GetParameter builds parameters for.
	/// </summary>
	public static class ClientTypes
	{
		/// <summary>
		/// This is the only database type named here.
		/// </summary>
		public const string Sql = "Sql";
	}
}
