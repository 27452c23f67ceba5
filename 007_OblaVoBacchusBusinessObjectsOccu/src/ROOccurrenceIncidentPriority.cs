/*
 * Read-only reference item for incident priorities with no fields of its own. Private constructors
 * send creation through static factories. One fills a new item from the current reader row with
 * the inherited Fetch. The others copy a read-only or an editable priority through the base copy
 * constructor. GetSelectProperties returns the inherited field list for the
 * OccurrenceIncidentPriority context.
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
    public class ROOccurrenceIncidentPriority : ReferenceItem<ROOccurrenceIncidentPriority>
    {
        #region Factory Methods

        /// <summary>
        /// The false flag given to the base matches the false passed to GetSelectProperties.
        /// </summary>
        private ROOccurrenceIncidentPriority() : base(false) { }
        private ROOccurrenceIncidentPriority(ROOccurrenceIncidentPriority fromItem) : base(fromItem) { }
        private ROOccurrenceIncidentPriority(OccurrenceIncidentPriority fromItem) : base(fromItem) { }

        public static FieldCollection GetSelectProperties()
        {
            return GetSelectProperties("OccurrenceIncidentPriority", false);
        }

        /// <summary>
        /// The caller positions the reader on a row before calling; textBased goes unchanged to
        /// Fetch.
        /// </summary>
        internal static ROOccurrenceIncidentPriority GetROOccurrenceIncidentPriority(SafeDataReader reader, bool textBased)
        {
            ROOccurrenceIncidentPriority roOccurrenceIncidentPriority = new ROOccurrenceIncidentPriority();
            roOccurrenceIncidentPriority.Fetch(reader, textBased);
            return roOccurrenceIncidentPriority;
        }

        internal static ROOccurrenceIncidentPriority NewROOccurrenceIncidentPriority(ROOccurrenceIncidentPriority fromItem)
        {
            return new ROOccurrenceIncidentPriority(fromItem);
        }

        internal static ROOccurrenceIncidentPriority NewROOccurrenceIncidentPriority(OccurrenceIncidentPriority fromItem)
        {
            return new ROOccurrenceIncidentPriority(fromItem);
        }

        #endregion // Factory Methods
    }
}
