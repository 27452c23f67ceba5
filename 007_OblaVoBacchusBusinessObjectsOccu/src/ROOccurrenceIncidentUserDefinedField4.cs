/*
 * Read-only reference item for the fourth user-defined incident field, adding no fields of its
 * own. Private constructors send creation through static factories. One fills a new item from the
 * current reader row with the inherited Fetch. The others copy a read-only item or an editable
 * OccurrenceIncidentUserDefinedField4. GetSelectProperties returns the inherited field list for
 * its context.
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
    public class ROOccurrenceIncidentUserDefinedField4 : ReferenceItem<ROOccurrenceIncidentUserDefinedField4>
    {
        #region Factory Methods

        /// <summary>
        /// The true flag given to the base matches the true passed to GetSelectProperties, as in
        /// the other user-defined field items.
        /// </summary>
        private ROOccurrenceIncidentUserDefinedField4() : base(true) { }
        private ROOccurrenceIncidentUserDefinedField4(ROOccurrenceIncidentUserDefinedField4 fromItem) : base(fromItem) { }
        private ROOccurrenceIncidentUserDefinedField4(OccurrenceIncidentUserDefinedField4 fromItem) : base(fromItem) { }

        public static FieldCollection GetSelectProperties()
        {
            return GetSelectProperties("OccurrenceIncidentUserDefinedField4", true);
        }

        /// <summary>
        /// The caller positions the reader on a row first; textBased goes unchanged to the
        /// inherited Fetch.
        /// </summary>
        internal static ROOccurrenceIncidentUserDefinedField4 GetROOccurrenceIncidentUserDefinedField4(SafeDataReader reader, bool textBased)
        {
            ROOccurrenceIncidentUserDefinedField4 roOccurrenceLocation = new ROOccurrenceIncidentUserDefinedField4();
            roOccurrenceLocation.Fetch(reader, textBased);
            return roOccurrenceLocation;
        }

        internal static ROOccurrenceIncidentUserDefinedField4 NewROOccurrenceIncidentUserDefinedField4(ROOccurrenceIncidentUserDefinedField4 fromItem)
        {
            return new ROOccurrenceIncidentUserDefinedField4(fromItem);
        }

        internal static ROOccurrenceIncidentUserDefinedField4 NewROOccurrenceIncidentUserDefinedField4(OccurrenceIncidentUserDefinedField4 fromItem)
        {
            return new ROOccurrenceIncidentUserDefinedField4(fromItem);
        }

        #endregion // Factory Methods
    }
}
