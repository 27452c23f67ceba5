/*
 * Read-only non-conformance finding filled from a reader row by column name. It keeps the raising
 * customer description and person name separately. RaisedBy shows the customer description when
 * there is one and the person name otherwise. The finding list creates these through the static
 * factory for the second result set of its procedure.
 */
namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    #region Using Directives
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Csla;
    using Csla.Data;

    using OblaVo.Filters.Conditions;
    using OblaVo.Bacchus.BusinessObjects.Core;
    using OblaVo.QueryBuilder;

    using OblaVo.Bacchus.BusinessObjects.Common;

    #endregion

    [Serializable]
    /// <summary>
    /// Read only abstraction over the OccurrenceIncidentNCFinding object
    /// </summary>
    public class ROOccurrenceIncidentNCFindingInfo : ROOccurrenceIncidentFindingInfo
    {
        /// <summary>
        /// This is the name of the raising person in the organisation (might be empty if the non conforming party is external to the organisation)
        /// </summary>
        public string RaisedByPersonName { get { return mRaisingPersonName; } }

        public override string Type
        {
            get { return Strings.SNonConformanceFindingType; }
        }

        #region Private Member Variables
        /// <summary>
        /// Both sources are kept so RaisedByPersonName still gives the person even when RaisedBy
        /// shows the customer description.
        /// </summary>
        private string mRaisingCustomerDescription;
        private string mRaisingPersonName;
        private SmartDate mRaisedDate;
        #endregion
        #region Overrides of ROOccurrenceIncidentFindingInfo

        /// <summary>
        /// Columns are read by name, so their order does not matter. textBased is ignored, and
        /// unlike the observation subclass this override does not call base.Fetch.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            SetID(reader.GetInt32("ID"));
            this.IncidentID = reader.GetInt32("IncidentID");
            this.StageID = reader.GetInt32("StageID");
            this.FindingType = FindingType.NonConformance;
            this.FindingNumber = reader.GetString("Number");
            this.Status = reader.GetString("Status");
            this.Description = reader.GetString("Details");
            this.mRaisingCustomerDescription = reader.GetString("CustomerDescription");
            this.mRaisingPersonName = reader.GetString("RaisingPersonName");
            this.mRaisedDate = reader.GetSmartDate("RaisedDate", true);
            // RaisedDateTime takes the plain DateTime out of the SmartDate that was read with the
            // true flag.
            this.RaisedDateTime = this.mRaisedDate.Date;
            // Example: description "External supplier" and person "Duty manager" give RaisedBy
            // "External supplier". An empty or null description falls back to the person name.
            this.RaisedBy = String.IsNullOrEmpty(this.mRaisingCustomerDescription)
                ? this.mRaisingPersonName : this.mRaisingCustomerDescription;
        }

        #endregion

        /// <summary>
        /// Static factory used for each non-conformance row; it passes false as textBased, which
        /// this Fetch does not use.
        /// </summary>
        public static ROOccurrenceIncidentNCFindingInfo GetROOccurrenceIncidentNCFindingInfo(SafeDataReader dr)
        {
            ROOccurrenceIncidentNCFindingInfo reOccurrenceIncidentNCFindingInfo = new ROOccurrenceIncidentNCFindingInfo();
            reOccurrenceIncidentNCFindingInfo.Fetch(dr, false);
            return reOccurrenceIncidentNCFindingInfo;
        }
    }
}
