/*
 * Keeps a root list of approval templates selected by a filter condition, and keeps it in step
 * with later additions and deletions. GetApprovalTemplatesList asks Session2 for a list built from
 * a Criteria that wraps the condition. DataPortal_Fetch then opens a connection, and Fetch builds
 * SQL text from the table name, the condition and SelectFields and loads one ApprovalTemplate per
 * row. Both factory methods subscribe the list to the "ApprovalTemplate" channel, and
 * OnChannelNotification adds or removes templates as "Added" and "Deleted" events arrive.
 * ApplyList merges another list into this one and disposes the source.
 */
using System;
using System.Data;
using CSLA.Data;
using CSLA;

using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using QB = OblaVo.QueryBuilder;
using FCon = OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// This is a generated <see cref="ApprovalTemplatesList"/> business object.
	/// </summary>
	/// <remarks>
	/// This class contains one or more of <see cref="ApprovalTemplate"/> business objects.
	/// </remarks>
	
	[Serializable]
	public class ApprovalTemplatesList : BacchusRootCollectionBase
	{
		#region Collection Business Methods

		/// <summary>
		/// Not serialized, so after deserialization it is null and SelectFields rebuilds it on
		/// first use.
		/// </summary>
		[NonSerialized]
		QB.FieldCollection mSelectFields;

		public ApprovalTemplate this[int index]
		{
			get { return List[index] as ApprovalTemplate; }
		}

	    /// <summary>
	    /// Skips the item when Contains finds an equal one, so repeated Added events or merges do
	    /// not duplicate entries.
	    /// </summary>
	    public void Add(ApprovalTemplate item)
	    {
            if (!this.Contains(item))
                List.Add(item); 
	    }

		public void Remove(ApprovalTemplate item)
		{
            if (this.Contains(item))
                List.Remove(item); 
		}
		#endregion

		#region SelectFields

		/// <summary>
		/// Built once on first access and reused for every later fetch through this instance.
		/// </summary>
		public QB.FieldCollection SelectFields
		{
			get
			{
				if (mSelectFields == null)
					mSelectFields = GetSelectFields();
				return mSelectFields;
			}
		}

		/// <summary>
		/// The SQL selects only these six columns, so the row handed to
		/// ApprovalTemplate.GetApprovalTemplate carries no others.
		/// </summary>
		private QB.FieldCollection GetSelectFields()
		{
			QB.FieldCollection fields = new QB.FieldCollection();
			fields.Add(new QB.Field("ApprovalTemplate.ID"));
			fields.Add(new QB.Field("ApprovalTemplate.Name"));
			fields.Add(new QB.Field("ApprovalTemplate.Description"));
			fields.Add(new QB.Field("ApprovalTemplate.CreatedByPersonID"));
            fields.Add(new QB.Field("ApprovalTemplate.Version"));
			fields.Add(new QB.Field("ApprovalTemplate.UseDraftApproved"));
			return fields;			
		}
		#endregion
		
        #region Contains

        /// <summary>
        /// Determines whether a <see cref="ApprovalTemplate"/> item is in the collection.
        /// </summary>
        /// <param name="item">The ApprovalTemplate item to search for.</param>
        /// <returns><c>true</c> if the <see cref="ApprovalTemplate"/> is a collection item; otherwise, <c>false</c>.</returns>
        public bool Contains(ApprovalTemplate item)
        {
			foreach (ApprovalTemplate existing in List)
				if (existing.Equals(item))
					return true;
                
            return false;   
        }

        /// <summary>
        /// Matches by ID rather than by Equals.
        /// </summary>
        public bool Contains(int id)
        {
			foreach (ApprovalTemplate existing in List)
				if (existing.ID.Equals(id))
					return true;
                
            return false;
        }
        #endregion

		#region Constructors

		private ApprovalTemplatesList() 
		{ 
			/* Require use of factory method */ 
		}
		#endregion	
		
        public override void ApplyList(RootCollectionBase coll)
        {
            // Anything that is not an ApprovalTemplatesList is ignored and left undisposed.
            if (!(coll is ApprovalTemplatesList))
                return;
            ApprovalTemplatesList approvalTemplates = (coll as ApprovalTemplatesList);
            try 
            {
                // Adding between BeginUpdate and EndUpdate batches the changes, and templates
                // already present are skipped by Add.
                BeginUpdate();
                foreach (ApprovalTemplate template in approvalTemplates)
                    this.Add(template);
                EndUpdate();
            } 
            finally
            {
                // The source list is disposed even if adding fails, so it must not be used after
                // this call.
                approvalTemplates.Dispose();
            }
        }

        protected override void OnChannelNotification(global::Observer.EventBase evt)
        {
            global::Observer.ChannelEvent channelEvent = evt as global::Observer.ChannelEvent;
            ApprovalTemplate approvalTemplate = channelEvent.Value as ApprovalTemplate;
            // Events with any other name leave the list unchanged.
            if (channelEvent.Name.Equals("Added"))
            {
                this.Add(approvalTemplate);
            }
            else if (channelEvent.Name.Equals("Deleted"))
            {
                this.Remove(approvalTemplate);
            }
        }

		#region Factory Methods
	
		public static ApprovalTemplatesList NewApprovalTemplatesList()
        {
            ApprovalTemplatesList tmp = new ApprovalTemplatesList();
            // Subscribing here means even an empty new list picks up templates added later.
            tmp.RegisterToChannel("ApprovalTemplate");
			return tmp;
		}


		/// <summary>
		/// Gets all ApprovalTemplate business objects not ordered.
		/// </summary>
		public static ApprovalTemplatesList GetApprovalTemplatesList(FCon.Condition condition)
		{
			// The cast yields null when Session2 returns another type.
			ApprovalTemplatesList col = Session2.Instance().GetList(new Criteria(condition)) as ApprovalTemplatesList;
            col.RegisterToChannel("ApprovalTemplate");
            return col;
		}
		#region DataPortal_Fetch
		protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    this.Fetch(conn, crit);
                }
                finally
                {
                    conn.Close();
                }
            }
        }
        
        private void Fetch(IDbConnection conn, Criteria crit)
		{

			FCon.Condition condition = crit.mSearchCondition;

			string sql = SQLBuilder.BuildSql("ApprovalTemplate", condition, SelectFields);

			AdoHelper helper = AdoHelper.CreateHelper(Provider);
			// The statement runs as plain text rather than as a stored procedure, on the
			// connection opened by DataPortal_Fetch.
			using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, CommandType.Text, sql)))
			{
				while (reader.Read())
                    List.Add(ApprovalTemplate.GetApprovalTemplate(reader));
			}
		}
		#endregion

		#endregion

		#region Criteria
        
        [Serializable]
		private class Criteria : CriteriaBase
		{
			/// <summary>
			/// Kept in the criteria so that it travels with the data portal call to Fetch.
			/// </summary>
			public FCon.Condition mSearchCondition;

            public Criteria(FCon.Condition condition) : base(typeof(ApprovalTemplatesList)) 
			{
				mSearchCondition = condition;
			}
		}
		#endregion
	}
}
