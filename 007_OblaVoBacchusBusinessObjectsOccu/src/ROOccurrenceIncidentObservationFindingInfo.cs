/*
 * Read-only observation finding filled from a reader row by column name. It fixes FindingType to
 * Observation and Status to an empty string. It then runs the inherited Fetch. The finding list
 * builds these through the static factory for the first result set of its procedure.
 */
namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    #region Using Directives
    using System;
    
    using Csla;
    using Csla.Data;

    using OblaVo.QueryBuilder;
    using OblaVo.Bacchus.BusinessObjects.Common;
    #endregion

    [Serializable]
    public class ROOccurrenceIncidentObservationFindingInfo : ROOccurrenceIncidentFindingInfo
    {
        public override string Type
        {
            get { return Strings.SObservationFindingType; }
        }

        #region Private Member Variables

        /// <summary>
        /// Starts as an empty SmartDate and is replaced by each Fetch.
        /// </summary>
        private SmartDate mRaisedDate = new SmartDate(true);
        #endregion

        #region Overrides of ROOccurrenceIncidentFindingInfo

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            SetID(reader.GetInt32("ID"));
            this.IncidentID = reader.GetInt32("IncidentID");
            this.StageID = reader.GetInt32("StageID");
            this.FindingNumber = reader.GetString("Number");
            this.FindingType = FindingType.Observation;
            // Status is set rather than read, so it is empty, not null, after Fetch.
            this.Status = string.Empty;
            this.Description = reader.GetString("Description");
            this.RaisedBy = reader.GetString("RaisedByPersonName");
            this.mRaisedDate = reader.GetSmartDate("RaisedDate", true);
            this.RaisedDateTime = this.mRaisedDate.Date;

            // The inherited Fetch runs after the fields are set, and only for observations; the
            // non-conformance subclass skips it.
            base.Fetch(reader, textBased);
        }

        #endregion

        /// <summary>
        /// The finding list calls this for each row of the first result set; textBased is fixed to
        /// false.
        /// </summary>
        public static ROOccurrenceIncidentObservationFindingInfo GetROOccurrenceIncidentObvservationFindingInfo(SafeDataReader dr)
        {
            ROOccurrenceIncidentObservationFindingInfo reOccurrenceIncidentNCFindingInfo = new ROOccurrenceIncidentObservationFindingInfo();
            reOccurrenceIncidentNCFindingInfo.Fetch(dr, false);
            return reOccurrenceIncidentNCFindingInfo;
        }
    }
}
