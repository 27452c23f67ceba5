/*
 * Describes a non-conformance incident: its source type, owner, raiser, the department it was
 * raised against, status and creator, plus its stages and notes.
 */
using System.Collections.Generic;

namespace OblaVo.Bacchus.Security.DTO.NonConformance
{
    public class IncidentDTO : SecurityDTO
    {
        #region Properties
        public int IncidentSourceTypeID { get; set; }
        public int OwnerPersonID { get; set; }
        public int RaisingPersonID { get; set; }
        public int RaisedAgainstDepartmentID { get; set; }
        public int StatusID { get; set; }
        public int CreatedByPersonID { get; set; }
        public List<IncidentStageDTO> Stages { get; set; }
        public List<IncidentNoteDTO> Notes { get; set; } 
        #endregion
        #region Constructors
        public IncidentDTO()
        {
            // Both lists start empty, so a new incident can take stages and notes at once.
            Stages = new List<IncidentStageDTO>();
            Notes = new List<IncidentNoteDTO>();
        }
        #endregion
    }
}
