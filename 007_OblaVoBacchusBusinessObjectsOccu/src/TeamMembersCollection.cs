/*
 * Holds the TeamMember children of one parent. It is loaded either through the Session with a
 * DefaultCriteria keyed on the parent's ID, or straight from a data reader. Each row becomes a
 * TeamMember through PopulateChildObject, and FetchSprocName names the select procedure. Members
 * can be found by person ID, and the parent can be read back as a stage.
 */
using System;
using Csla.Data;
using OblaVo.Bacchus.Core.Components;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Core;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences {
	[Serializable()]
	[Register("___ALL_EVENTS___")]
	public class TeamMembersCollection : BacchusBusinessListBase<TeamMembersCollection, TeamMember> {
		
		#region constructors
		
		/// <summary>
		/// The constructor is private, so instances come only from the factory methods below.
		/// </summary>
		private TeamMembersCollection() { }
		#endregion

		
		#region methods
		
		public TeamMember AddNewTeamMember() {
			TeamMember obj = TeamMember.NewTeamMember();
			Add(obj);
			
			return obj;
		}
		
		public void Remove(int id) {
			// Looks up the item by ID through ItemByID, then calls the base Remove overload that
			// takes the item.
			Remove(this.ItemByID(id));
		}
		#endregion

		
		#region factory methods
		
		internal static TeamMembersCollection NewTeamMembersCollection() {
			return new TeamMembersCollection();
		}
		
		internal static TeamMembersCollection GetTeamMembersCollection(IBacchusGenericBusinessBase parent) {
			// The list is cast, so it fails if the session returns another type.
			return (TeamMembersCollection)(Session.Instance().GetList(new DefaultCriteria(parent.ID, typeof(TeamMembersCollection))));
		}

		internal static TeamMembersCollection GetTeamMembersCollection(Csla.Data.SafeDataReader reader) {
			TeamMembersCollection obj = new TeamMembersCollection();
			obj.Fetch(reader);
			
			return obj;
		}
		
		#endregion
		
		
		protected override TeamMember PopulateChildObject(SafeDataReader reader) {
			return TeamMember.GetTeamMember(reader);
		}
		
		#region extended region
		
		protected override string FetchSprocName {
			get {
				return "SelectTeamMembersByStageID";
			}
		}
		
		/// <summary>
		/// Linear scan: the first member whose PersonID matches wins, and null is returned when
		/// none does.
		/// </summary>
		public TeamMember ItemByPersonID(int personID) {
			foreach (TeamMember m in this) {
				if (m.PersonID == personID)
					return m;
			}

			return null;
		}
		
		public OccurrenceIncidentStage GetParentStage() {
			// Returns null when there is no parent or the parent is not an
			// OccurrenceIncidentStage.
			if (this.Parent != null && this.Parent is OccurrenceIncidentStage) {
				return (OccurrenceIncidentStage)Parent;
			}
			
			return null;
		}
		#endregion
	}
}
