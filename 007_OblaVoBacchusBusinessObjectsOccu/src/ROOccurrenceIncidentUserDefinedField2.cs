/*
 * Read-only reference item for the second user-defined incident field, adding no fields of its
 * own. Private constructors send creation through static factories. One fills a new item from the
 * current reader row with the inherited Fetch. The others copy a read-only item or an editable
 * OccurrenceIncidentUserDefinedField2. GetSelectProperties returns the inherited field list for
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
    public class ROOccurrenceIncidentUserDefinedField2 : ReferenceItem<ROOccurrenceIncidentUserDefinedField2>
    {
        #region Factory Methods

        /// <summary>
        /// The true flag given to the base matches the true passed to GetSelectProperties, as in
        /// the other user-defined field items.
        /// </summary>
        private ROOccurrenceIncidentUserDefinedField2() : base(true) { }
        private ROOccurrenceIncidentUserDefinedField2(ROOccurrenceIncidentUserDefinedField2 fromItem) : base(fromItem) { }
        private ROOccurrenceIncidentUserDefinedField2(OccurrenceIncidentUserDefinedField2 fromItem) : base(fromItem) { }

        public static FieldCollection GetSelectProperties()
        {
            return GetSelectProperties("OccurrenceIncidentUserDefinedField2", true);
        }

        /// <summary>
        /// The caller positions the reader on a row first; textBased goes unchanged to the
        /// inherited Fetch.
        /// </summary>
        internal static ROOccurrenceIncidentUserDefinedField2 GetROOccurrenceIncidentUserDefinedField2(SafeDataReader reader, bool textBased)
        {
            ROOccurrenceIncidentUserDefinedField2 roOccurrenceLocation = new ROOccurrenceIncidentUserDefinedField2();
            roOccurrenceLocation.Fetch(reader, textBased);
            return roOccurrenceLocation;
        }

        internal static ROOccurrenceIncidentUserDefinedField2 NewROOccurrenceIncidentUserDefinedField2(ROOccurrenceIncidentUserDefinedField2 fromItem)
        {
            return new ROOccurrenceIncidentUserDefinedField2(fromItem);
        }

        internal static ROOccurrenceIncidentUserDefinedField2 NewROOccurrenceIncidentUserDefinedField2(OccurrenceIncidentUserDefinedField2 fromItem)
        {
            return new ROOccurrenceIncidentUserDefinedField2(fromItem);
        }

        #endregion // Factory Methods
    }
}
