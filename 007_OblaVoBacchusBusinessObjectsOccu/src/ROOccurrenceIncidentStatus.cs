/*
 * Read-only reference item for incident statuses with no fields of its own. Private constructors
 * send creation through static factories. One fills a new item from the current reader row with
 * the inherited Fetch. The others copy a read-only or an editable status. GetSelectProperties
 * returns the inherited field list for the OccurrenceIncidentStatus context.
 */
namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    #region Using Directives
    using System;
    using System.Data.SqlClient;
    using Csla;
    using Csla.Data;

    using OblaVo.Filters.Conditions;

    using OblaVo.Bacchus.BusinessObjects.Core;

    using OblaVo.QueryBuilder;
    using OblaVo.Bacchus.BusinessObjects.Common;

    #endregion

    [Serializable]
    public class ROOccurrenceIncidentStatus : ReferenceItem<ROOccurrenceIncidentStatus>
    {
        #region Factory Methods

        /// <summary>
        /// The false flag given to the base matches the false passed to GetSelectProperties.
        /// </summary>
        private ROOccurrenceIncidentStatus() : base(false) { }
        private ROOccurrenceIncidentStatus(ROOccurrenceIncidentStatus fromItem) : base(fromItem) { }
        private ROOccurrenceIncidentStatus(OccurrenceIncidentStatus fromItem) : base(fromItem) { }

        public static FieldCollection GetSelectProperties()
        {
            return GetSelectProperties("OccurrenceIncidentStatus", false);
        }

        /// <summary>
        /// The caller positions the reader on a row first; textBased goes unchanged to the
        /// inherited Fetch.
        /// </summary>
        internal static ROOccurrenceIncidentStatus GetROOccurrenceIncidentStatus(SafeDataReader reader, bool textBased)
        {
            ROOccurrenceIncidentStatus roOccurrenceIncidentStatus = new ROOccurrenceIncidentStatus();
            roOccurrenceIncidentStatus.Fetch(reader, textBased);
            return roOccurrenceIncidentStatus;
        }

        internal static ROOccurrenceIncidentStatus NewROOccurrenceIncidentStatus(ROOccurrenceIncidentStatus fromItem)
        {
            return new ROOccurrenceIncidentStatus(fromItem);
        }

        internal static ROOccurrenceIncidentStatus NewROOccurrenceIncidentStatus(OccurrenceIncidentStatus fromItem)
        {
            return new ROOccurrenceIncidentStatus(fromItem);
        }

        #endregion // Factory Methods
    }
}
