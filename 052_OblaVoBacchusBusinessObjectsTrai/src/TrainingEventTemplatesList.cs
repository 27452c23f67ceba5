/*
 * Root collection of TrainingEventTemplate objects, loaded through Session2 with an optional
 * search Condition or paged through a callback. Every factory except the paged one registers the
 * list on the "TrainingEventTemplate" channel before handing it out. The overrides let the base
 * class build the query and rows: select fields come from TrainingEventTemplate, each reader row
 * becomes a TrainingEventTemplate, and new lists are made through the same registering factory.
 */
using System;
using System.Data.SqlClient;

using CSLA;
using CSLA.Data;

using OblaVo.QueryBuilder;

using OblaVo.Filters.Conditions;

using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;


namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
	//db TrainingEventTemplatesList

	#region TrainingEventTemplatesList

	/// <summary>TrainingEventTemplatesList business object (acts as a collection)</summary>
	/// <remarks>
    /// <para>When using CriteriaType.Search, conditions should allow for a collection result!</para>
    /// </remarks>
	[Serializable()]
	public class TrainingEventTemplatesList : BacchusRootCollectionBase2
	{
        #region Constructors

        /// <summary>
        /// Private so lists are only made through the factories, which perform the channel
        /// registration.
        /// </summary>
        private TrainingEventTemplatesList() : base () { } // require use of factory methods

        #endregion

		#region Indexers
		///<summary>To individual this list with this indexer</summary>
		public new TrainingEventTemplate this[int index]
		{
			// The as cast returns null rather than throwing if an item at that index is not a
			// TrainingEventTemplate.
			get { return List[index] as TrainingEventTemplate; }
		}
		#endregion
	
		#region Add and Remove
		///<summary>To add an TrainingEventTemplate to this list</summary>
        public void Add(TrainingEventTemplate type)
		{
            // Call base class
            base.Add(type);
			
		}
        /// <summary>
        /// Typed wrapper that forwards to the base removal.
        /// </summary>
        public void Remove(TrainingEventTemplate type)
		{
            // Call base class
            base.Remove(type);
		}
		///<summary>Determines if this list contains an TrainingEventTemplate</summary>
        public bool Contains(TrainingEventTemplate type)
		{
            // Typed wrapper over the base lookup, so only TrainingEventTemplate arguments are
            // accepted.
            return base.Contains(type);
		}
		#endregion

		#region Factory Methods
		/// <summary>
		/// Creates an empty list that is already on the channel, without touching Session2.
		/// </summary>
		public static TrainingEventTemplatesList NewTrainingEventTemplatesList()
		{
			TrainingEventTemplatesList returnValue = new TrainingEventTemplatesList();
			returnValue.RegisterToChannel("TrainingEventTemplate");
			return returnValue;
		}
		/// <summary>
		/// A null condition means no search filter is applied.
		/// </summary>
		public static TrainingEventTemplatesList GetTrainingEventTemplatesList()
		{
			return GetTrainingEventTemplatesList(null);
		}
        public static TrainingEventTemplatesList GetTrainingEventTemplatesList(Condition searchCondition)
		{
			// The result is cast with as. If GetList returned anything else, returnValue would be
			// null and RegisterToChannel would throw.
			TrainingEventTemplatesList returnValue = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(TrainingEventTemplatesList))) as TrainingEventTemplatesList;
			returnValue.RegisterToChannel("TrainingEventTemplate");
			return returnValue;
		}

        /// <summary>
        /// Returns nothing directly. Pages arrive through listPaged, with state handed along, and
        /// no channel registration is made here.
        /// </summary>
        public static void PageTrainingEventTemplatesList(Condition condition, ListPagedCallback listPaged, object state)
        {
            Session2.Instance().PageList(new DefaultCriteria(condition, typeof(TrainingEventTemplatesList)), listPaged, state);
        }
        #endregion

        #region Bacchus Business Collection Overrides

        /// <summary>
        /// The select fields come from TrainingEventTemplate, so list columns stay in step with the
        /// item class.
        /// </summary>
        protected override FieldCollection GetSelectFields()
        {
            return TrainingEventTemplate.GetSelectProperties();
        }
        /// <summary>
        /// Builds one TrainingEventTemplate per reader row.
        /// </summary>
        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return TrainingEventTemplate.GetTrainingEventTemplate(reader);
        }
        /// <summary>
        /// Routes through NewTrainingEventTemplatesList, so lists the base creates are registered
        /// too.
        /// </summary>
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewTrainingEventTemplatesList();
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Ties fetches to the same name used for channel registration.
        /// </summary>
        protected override string GetFetchContext()
        {
            return "TrainingEventTemplate";
        }

        #endregion
    }
	#endregion 
	
}
