/*
 * Read-only reference item for the third user-defined incident field, adding no fields of its own.
 * Private constructors send creation through static factories. One fills a new item from the
 * current reader row with the inherited Fetch. The others copy a read-only item or an editable
 * OccurrenceIncidentUserDefinedField3. GetSelectProperties returns the inherited field list for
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
    public class ROOccurrenceIncidentUserDefinedField3 : ReferenceItem<ROOccurrenceIncidentUserDefinedField3>
    {
        #region Factory Methods

        /// <summary>
        /// The true flag given to the base matches the true passed to GetSelectProperties, as in
        /// the other user-defined field items.
        /// </summary>
        private ROOccurrenceIncidentUserDefinedField3() : base(true) { }
        private ROOccurrenceIncidentUserDefinedField3(ROOccurrenceIncidentUserDefinedField3 fromItem) : base(fromItem) { }
        private ROOccurrenceIncidentUserDefinedField3(OccurrenceIncidentUserDefinedField3 fromItem) : base(fromItem) { }

        public static FieldCollection GetSelectProperties()
        {
            return GetSelectProperties("OccurrenceIncidentUserDefinedField3", true);
        }

        /// <summary>
        /// The caller positions the reader on a row first; textBased goes unchanged to the
        /// inherited Fetch.
        /// </summary>
        internal static ROOccurrenceIncidentUserDefinedField3 GetROOccurrenceIncidentUserDefinedField3(SafeDataReader reader, bool textBased)
        {
            ROOccurrenceIncidentUserDefinedField3 roOccurrenceLocation = new ROOccurrenceIncidentUserDefinedField3();
            roOccurrenceLocation.Fetch(reader, textBased);
            return roOccurrenceLocation;
        }

        internal static ROOccurrenceIncidentUserDefinedField3 NewROOccurrenceIncidentUserDefinedField3(ROOccurrenceIncidentUserDefinedField3 fromItem)
        {
            return new ROOccurrenceIncidentUserDefinedField3(fromItem);
        }

        internal static ROOccurrenceIncidentUserDefinedField3 NewROOccurrenceIncidentUserDefinedField3(OccurrenceIncidentUserDefinedField3 fromItem)
        {
            return new ROOccurrenceIncidentUserDefinedField3(fromItem);
        }

        #endregion // Factory Methods
    }
}
