using System;
using Csla;
using Csla.Data;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Observer;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	/// <summary>
	/// Read-only view of one stage team member; it decides whether the member can still be removed.
	/// </summary>
	[Serializable]
    public class ROIncidentStageTeamMemberInfo : BacchusReadOnlyBase<ROIncidentStageTeamMemberInfo>
    {
        protected ROIncidentStageTeamMemberInfo() // prevent direct creation
        {
        }

        /// <summary>
        /// Fetches the team member from the reader.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // Binary reads fill only the ID; every other field is set only by the text-based,
            // name-keyed read.
            if (!textBased)
            {
                SetID(reader.GetInt32(0));
            }
            else
            {
                // Organisation falls back in order: supplier, then customer, then department
                // description, taking the first non-empty one.
                DepartmentOrganisation = reader.GetString("SupplierDescription");
                if (string.IsNullOrEmpty(DepartmentOrganisation))
                {
                    DepartmentOrganisation = reader.GetString("CustomerDescription");
                    if (string.IsNullOrEmpty(DepartmentOrganisation))
                    {
                        DepartmentOrganisation = reader.GetString("DepartmentDescription"); 
                    }
                }
                    
                
                StageID = reader.GetInt32("StageID");
                IncidentID = reader.GetInt32("IncidentID");
                PersonID = reader.GetInt32("PersonID");
                PersonName = reader.GetString("PersonName");
                Note = reader.GetString("Note");
                // The item ID is the person ID, so lookups by ID in the list match on person
                // rather than on a row key.
                SetID(PersonID);
                mStageClosedDate = reader.GetSmartDate("StageClosedDate");
                mStageClosedByPersonID = reader.GetInt32("StageClosedByPersonID");
                mIncidentStatus = reader.GetInt32("IncidentStatusID");
            }

            base.Fetch(reader, textBased);
        }

        #region Columns

        /// <summary>
        /// Gets the person ID.
        /// </summary>
        /// <value>The person ID.</value>
        public virtual int PersonID { get; private set; }
        /// <summary>
        /// Gets the incident ID.
        /// </summary>
        /// <value>The incident ID.</value>
        public virtual int IncidentID { get; private set; }
        /// <summary>
        /// Gets the stage ID.
        /// </summary>
        /// <value>The stage ID.</value>
        public virtual int StageID { get; private set; }
        /// <summary>
        /// Gets the name of the person.
        /// </summary>
        /// <value>The name of the person.</value>
        public string PersonName { get; private set; }
        /// <summary>
        /// Gets the department organisation.
        /// </summary>
        /// <value>The department organisation.</value>
        public string DepartmentOrganisation { get; private set; }
        /// <summary>
        /// Gets the note.
        /// </summary>
        /// <value>The note.</value>
        public string Note { get; private set; }

        #endregion

        /// <summary>
        /// Gets a value indicating whether [stage closed].
        /// </summary>
        /// <value><c>true</c> if [stage closed]; otherwise, <c>false</c>.</value>
        public bool StageClosed
        {
            // Closed needs a closed date and a closed-by person other than -1; either alone leaves
            // the stage open.
            get { return !mStageClosedDate.IsEmpty && mStageClosedByPersonID != -1; }
        }


        /// <summary>
        /// Gets a value indicating whether [incident closed].
        /// </summary>
        /// <value><c>true</c> if [incident closed]; otherwise, <c>false</c>.</value>
        public bool IncidentClosed
        {
            // The incident counts as closed when its status ID is the closed system status.
            get { return mIncidentStatus == (int)SystemOccurrenceIncidentStatus.Closed; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can remove team member.
        /// </summary>
        /// <value><c>true</c> if this instance can remove team member; otherwise, <c>false</c>.</value>
        public bool CanRemoveTeamMember
        {
            // A member can be removed only while both the stage and its incident are open.
            get { return !StageClosed && !IncidentClosed; }
        }

        private Csla.SmartDate mStageClosedDate;
        private int mStageClosedByPersonID;
        private int mIncidentStatus;

        /// <summary>
        /// Gets the RO incident stage team member information.
        /// </summary>
        /// <param name="dr">The dr.</param>
        /// <param name="textBased">if set to <c>true</c> [text based].</param>
        /// <returns>ROIncidentStageTeamMemberInfo.</returns>
        public static ROIncidentStageTeamMemberInfo GetROIncidentStageTeamMemberInfo(SafeDataReader dr, bool textBased)
        {
            var info = new ROIncidentStageTeamMemberInfo();
            info.Fetch(dr, textBased);
            return info;
        }

        /// <summary>
        /// Copies values from a live team member; the parent stage and incident must be reachable
        /// from it.
        /// </summary>
        internal void UpdateFromTeamMember(TeamMember member)
        {
            PersonID = member.ID;
            var iIncident = member.GetParentStage().GetParentIncident();
            var iStage = member.GetParentStage();
            IncidentID = iIncident.ID;
            StageID = iStage.ID;
            PersonName = member.PersonName;
            DepartmentOrganisation = member.DepartmentOrganisation;
            Note = member.Note;
            // EndUpdate tells listeners that this view's values have changed.
            Notify(SimpleEventNames.EndUpdate, this);
        }

		#region Permissions
		protected override void ApplySecurity()
		{
			// Every team member view is visible; no per-instance permission is checked.
			mCanView = true;
		}
		#endregion
    }
}
