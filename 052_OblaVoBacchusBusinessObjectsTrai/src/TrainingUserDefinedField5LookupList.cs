/*
 * Read-only lookup list of ROTrainingUserDefinedField5 items. The factories create the list or
 * load it through Session2, then register it on the "TrainingUserDefinedField5" channel.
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
    /// LookupCollection TrainingUserDefinedField5LookupList business object (acts as a list for lookup tables)
    /// </summary>
    /// <remarks>
    /// <para>The "RefreshableCollection" method is set to true, so it will be kept up-to-date automatically.</para>
    /// </remarks>
    [Serializable()]
    public class TrainingUserDefinedField5LookupList : BacchusLookupCollectionBase
    {
        #region Constructors

        /// <summary>
        /// Private so every list goes through a factory that registers it on the channel.
        /// </summary>
        private TrainingUserDefinedField5LookupList() { }

        #endregion

        #region Indexers

        /// <summary>
        /// To individual this read only list with this indexer
        /// </summary>
        public new ROTrainingUserDefinedField5 this[int index] { get { return List[index] as ROTrainingUserDefinedField5; } }
        
        #endregion

        #region Factory Methods

        //db TrainingUserDefinedField5LookupList
        public static TrainingUserDefinedField5LookupList NewTrainingUserDefinedField5LookupList()
		{
			// Creates an empty list without going through Session2.
			TrainingUserDefinedField5LookupList returnValue = new TrainingUserDefinedField5LookupList();
            returnValue.RegisterToChannel("TrainingUserDefinedField5");
			return returnValue;
		}
        public static TrainingUserDefinedField5LookupList GetTrainingUserDefinedField5LookupList()
        {
            // The criteria carry only the type, so every entry is requested.
            TrainingUserDefinedField5LookupList returnValue = Session2.Instance().GetList(new DefaultCriteria(typeof(TrainingUserDefinedField5LookupList))) as TrainingUserDefinedField5LookupList;
            returnValue.RegisterToChannel("TrainingUserDefinedField5");
            return returnValue;
        }
        
        public static TrainingUserDefinedField5LookupList GetTrainingUserDefinedField5LookupList(Condition searchCondition)
		{
            // Uses DynamicCriteria so the search condition filters the entries. If the cast fails,
            // returnValue is null and RegisterToChannel throws.
            TrainingUserDefinedField5LookupList returnValue = Session2.Instance().GetList(new DynamicCriteria(searchCondition, typeof(TrainingUserDefinedField5LookupList))) as TrainingUserDefinedField5LookupList;
            returnValue.RegisterToChannel("TrainingUserDefinedField5");
			return returnValue;
		}
        #endregion

        #region Bacchus Lookup Collection Overrides
        
        /// <summary>
        /// Columns come from the read-only item class.
        /// </summary>
        protected override FieldCollection GetSelectFields()
        {
            return ROTrainingUserDefinedField5.GetSelectProperties();
        }
        /// <summary>
        /// Passes textBased through unchanged to the read-only item factory.
        /// </summary>
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ROTrainingUserDefinedField5.GetROTrainingUserDefinedField5(reader, textBased);
        }
		/// <summary>
		/// Uses the same name as the channel registration.
		/// </summary>
		protected override string FetchContext { get { return "TrainingUserDefinedField5"; } }

        /// <summary>
        /// The stored procedure the base class runs to fetch entries.
        /// </summary>
        protected override string FetchSprocName { get { return "SelectTrainingUserDefinedField5s"; } }

        /// <summary>
        /// Only a TrainingUserDefinedField5 is converted. Any other object returns null and gets no
        /// read-only entry.
        /// </summary>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase quickAddedObject)
        {
            if (quickAddedObject is TrainingUserDefinedField5)
            {
                return ROTrainingUserDefinedField5.NewROTrainingUserDefinedField5(quickAddedObject as TrainingUserDefinedField5);
            }
            return null;
        }
        #endregion
    }
}
