/*
 * Read-only lookup list of ROTrainingUserDefinedField6 items. The factories create the list or
 * load it through Session2, then register it on the "TrainingUserDefinedField6" channel.
 * DefaultCriteria loads every entry and DynamicCriteria applies a search condition. The overrides
 * supply the select fields, procedure name, fetch context and row builder. They also turn a
 * quick-added editable item into a read-only entry.
 */
using System;
using System.Data.SqlClient;

using OblaVo.Bacchus.BusinessObjects.Common;

using CSLA.Data;

using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;

using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
    /// <summary>
    /// LookupCollection TrainingUserDefinedField6LookupList business object (acts as a list for lookup tables)
    /// </summary>
    /// <remarks>
    /// <para>The "RefreshableCollection" method is set to true, so it will be kept up-to-date automatically.</para>
    /// </remarks>
    [Serializable()]
    public class TrainingUserDefinedField6LookupList : BacchusLookupCollectionBase
    {
        #region Constructors

        /// <summary>
        /// Private so every list goes through a factory that registers it on the channel.
        /// </summary>
        private TrainingUserDefinedField6LookupList() { }

        #endregion

        #region Indexers

        /// <summary>
        /// To individual this read only list with this indexer
        /// </summary>
        public new ROTrainingUserDefinedField6 this[int index] { get { return List[index] as ROTrainingUserDefinedField6; } }
        
        #endregion

        #region Factory Methods

        //db TrainingUserDefinedField6LookupList
        public static TrainingUserDefinedField6LookupList NewTrainingUserDefinedField6LookupList()
		{
			// Creates an empty list without going through Session2.
			TrainingUserDefinedField6LookupList returnValue = new TrainingUserDefinedField6LookupList();
            returnValue.RegisterToChannel("TrainingUserDefinedField6");
			return returnValue;
		}
        public static TrainingUserDefinedField6LookupList GetTrainingUserDefinedField6LookupList()
        {
            // The criteria carry only the type, so every entry is requested.
            TrainingUserDefinedField6LookupList returnValue = Session2.Instance().GetList(new DefaultCriteria(typeof(TrainingUserDefinedField6LookupList))) as TrainingUserDefinedField6LookupList;
            returnValue.RegisterToChannel("TrainingUserDefinedField6");
            return returnValue;
        }
        
        public static TrainingUserDefinedField6LookupList GetTrainingUserDefinedField6LookupList(Condition searchCondition)
		{
            // Uses DynamicCriteria so the search condition filters the entries. If the cast fails,
            // returnValue is null and RegisterToChannel throws.
            TrainingUserDefinedField6LookupList returnValue = Session2.Instance().GetList(new DynamicCriteria(searchCondition, typeof(TrainingUserDefinedField6LookupList))) as TrainingUserDefinedField6LookupList;
            returnValue.RegisterToChannel("TrainingUserDefinedField6");
			return returnValue;
		}
        #endregion

        #region Bacchus Lookup Collection Overrides
        
        /// <summary>
        /// Columns come from the read-only item class.
        /// </summary>
        protected override FieldCollection GetSelectFields()
        {
            return ROTrainingUserDefinedField6.GetSelectProperties();
        }
        /// <summary>
        /// Passes textBased through unchanged to the read-only item factory.
        /// </summary>
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROTrainingUserDefinedField6.GetROTrainingUserDefinedField6(reader, textBased);
        }
		/// <summary>
		/// Uses the same name as the channel registration.
		/// </summary>
		protected override string FetchContext { get { return "TrainingUserDefinedField6"; } }

        /// <summary>
        /// The stored procedure the base class runs to fetch entries.
        /// </summary>
        protected override string FetchSprocName { get { return "SelectTrainingUserDefinedField6s"; } }

        /// <summary>
        /// Only a TrainingUserDefinedField6 is converted. Any other object returns null and gets no
        /// read-only entry.
        /// </summary>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase quickAddedObject)
        {
            if (quickAddedObject is TrainingUserDefinedField6)
            {
                return ROTrainingUserDefinedField6.NewROTrainingUserDefinedField6(quickAddedObject as TrainingUserDefinedField6);
            }
            return null;
        }
        #endregion
    }
}
