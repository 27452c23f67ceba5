/*
 * Describes an occurrence by its recorder, reporter and report type IDs, the incident it belongs
 * to, and whether it was rejected.
 */
namespace OblaVo.Bacchus.Security.DTO.Occurrences
{
    public class OccurrenceDTO : SecurityDTO
    {
        #region Properties
        public int RecordedByPersonID { get; set; }
        public int ReportedByPersonID { get; set; }
        public int ReportTypeID { get; set; }
        /// <summary>
        /// Stays 0, the int default, until an incident ID is assigned.
        /// </summary>
        public int IncidentID { get; set; }
        public bool IsRejected { get; set; } 
        #endregion
        #region Constructors
        public OccurrenceDTO()
        {
        }
        #endregion
    }
}
