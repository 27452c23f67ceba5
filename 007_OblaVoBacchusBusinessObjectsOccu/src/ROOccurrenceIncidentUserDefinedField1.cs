/*
 * Read-only reference item for the first user-defined incident field, adding no fields of its own.
 * Private constructors send creation through static factories. One fills a new item from the
 * current reader row with the inherited Fetch. The others copy a read-only item or an editable
 * OccurrenceIncidentUserDefinedField1. GetSelectProperties returns the inherited field list for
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
    public class ROOccurrenceIncidentUserDefinedField1 : ReferenceItem<ROOccurrenceIncidentUserDefinedField1>
    {
        #region Factory Methods

        /// <summary>
        /// The true flag given to the base matches the true passed to GetSelectProperties, unlike
        /// the priority and status items, which pass false to both.
        /// </summary>
        private ROOccurrenceIncidentUserDefinedField1() : base(true) { }
        private ROOccurrenceIncidentUserDefinedField1(ROOccurrenceIncidentUserDefinedField1 fromItem) : base(fromItem) { }
        private ROOccurrenceIncidentUserDefinedField1(OccurrenceIncidentUserDefinedField1 fromItem) : base(fromItem) { }

        public static FieldCollection GetSelectProperties()
        {
            return GetSelectProperties("OccurrenceIncidentUserDefinedField1", true);
        }

        /// <summary>
        /// The caller positions the reader on a row first; textBased goes unchanged to the
        /// inherited Fetch.
        /// </summary>
        internal static ROOccurrenceIncidentUserDefinedField1 GetROOccurrenceIncidentUserDefinedField1(SafeDataReader reader, bool textBased)
        {
            ROOccurrenceIncidentUserDefinedField1 roOccurrenceIncidentUserDefinedField1 = new ROOccurrenceIncidentUserDefinedField1();
            roOccurrenceIncidentUserDefinedField1.Fetch(reader, textBased);
            return roOccurrenceIncidentUserDefinedField1;
        }

        internal static ROOccurrenceIncidentUserDefinedField1 NewROOccurrenceIncidentUserDefinedField1(ROOccurrenceIncidentUserDefinedField1 fromItem)
        {
            return new ROOccurrenceIncidentUserDefinedField1(fromItem);
        }

        internal static ROOccurrenceIncidentUserDefinedField1 NewROOccurrenceIncidentUserDefinedField1(OccurrenceIncidentUserDefinedField1 fromItem)
        {
            return new ROOccurrenceIncidentUserDefinedField1(fromItem);
        }

        #endregion // Factory Methods
    }
}
