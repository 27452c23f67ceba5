/*
 * Collects optional filters for querying audits. No namespace is given, so this contract takes the
 * default data contract namespace built from the CLR namespace, not the v1.2 namespace used by its
 * neighbours.
 */
using System.Runtime.Serialization;

namespace IxteLin.Contracts.Data
{
	[DataContract]
	public class AuditQuery
	{
		/// <summary>
		/// A null filter is omitted, while a value of 0 is still sent.
		/// </summary>
		[DataMember(EmitDefaultValue = false)]
        public int? CalendarCategoryID;
        [DataMember(EmitDefaultValue = false)]
        public DateCondition ScheduledDate;
        [DataMember(EmitDefaultValue = false)]
        public int? StatusID;
		[DataMember(EmitDefaultValue = false)]
		public string AuditorName;
        [DataMember(EmitDefaultValue = false)]
		public string Keywords;
        [DataMember(EmitDefaultValue = false)]
        public int[] StatusIDs;
        [DataMember(EmitDefaultValue = false)]
        public AuditScopeItemType? ScopeItemType;
        [DataMember(EmitDefaultValue = false)]
        public int? ScopeItemID;
	}
}
