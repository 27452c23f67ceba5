/*
 * Stores a named, described set of copy holder templates that can be loaded, validated, saved and
 * then stamped onto a document's copy holder list, together with a root list that finds such sets
 * by a search condition. The list builds its SQL from a fixed five-column field list and hands
 * each row to the template's positional Fetch, which reads the columns in that same order and
 * leaves the child templates unloaded until first asked for. Saving a template queues an "Added"
 * event and deleting one publishes a "Deleted" event on the "CopyholderTemplate" channel. Lists
 * created through their factories subscribe to that channel and add or remove the object, so open
 * lists follow saves and deletes without reloading.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using Observer;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;


namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// Summary description for CopyHolderListTemplate.
	/// </summary>
	[Serializable()]
    public class CopyHolderListTemplate : BacchusAuditableBase
	{
        #region Constants

        /// <summary>
        /// Upper limits, in characters of the trimmed text, checked by CheckSimpleRules.
        /// </summary>
        private const int NameLength = 200;
        private const int DescriptionLength = 2000;

        #endregion

        #region Business Methods

        string mName = string.Empty;
        string mDescription = string.Empty;
        /// <summary>
        /// -1 marks a creator not yet set; AssignServerDefaults replaces it with the current user
        /// before saving, and only an insert sends it to the database.
        /// </summary>
        int mCreatedByPersonID = -1;
        /// <summary>
        /// Starts as an empty collection for new objects, while positional Fetch sets it to null so
        /// the CopyHolderTemplatesCollection getter loads it on first use; null therefore means not
        /// yet loaded, not empty.
        /// </summary>
        [AutoObserve]
        [AutoDispose]
        CopyHolderTemplatesCollection mCopyHolderTemplatesCollection = CopyHolderTemplatesCollection.NewCopyHolderTemplatesCollection();
        
       
        #endregion

        #region Constructors

        private CopyHolderListTemplate()
        { 
            /* require use of factory */
        }
        
        private CopyHolderListTemplate(int ID) 
            : this()
        {
            SetID(ID);
        }

        /// <summary>
        /// The new object gets a fresh session ID first, then only the child templates are copied
        /// from the existing one; Name and Description start empty.
        /// </summary>
        private CopyHolderListTemplate(CopyHolderListTemplate existing) : this(OblaVo.CSLAUtils.Session.Session2.NewID)
        {
            CopyFromExisting(existing);
        }
                
        #endregion

       
        #region Properties
        
        [Visibility(VisibilityTargets.PublicField)] 
        public string Name
        {
            get { return mName; }
            set
            {
                // Assigning an equal value does nothing, so the object is marked dirty and
                // observers are notified only on a real change.
                if (value != mName)
                {
                    mName = value;
                    MarkDirtyNotify("Name",mName);
                }
            }
        }
        [Visibility(VisibilityTargets.PublicField)] 
        public string Description
        {
            get { return mDescription; }
            set
            {
                if (value != mDescription)
                {
                    mDescription = value;
                    MarkDirtyNotify("Description", mDescription);
                }
            }
        }
       
        [Visibility(VisibilityTargets.PublicField)]             
        public int CreatedByPersonID
        {
            get {return mCreatedByPersonID; }
        }
        
        [Visibility(VisibilityTargets.PublicField)]
        public CopyHolderTemplatesCollection CopyHolderTemplatesCollection
        {
            get
            {
                // Null means the object came through a list fetch; the children are loaded with
                // this object as parent, and the parent's current EditLevel is handed with them to
                // LazyLoadManager.
                if (mCopyHolderTemplatesCollection == null)
                {
                    mCopyHolderTemplatesCollection = CopyHolderTemplatesCollection.GetCopyHolderTemplatesCollection(this);
                    LazyLoadManager.CompleteLazyLoad(this, mCopyHolderTemplatesCollection, EditLevel);

                }
                return mCopyHolderTemplatesCollection;
            }
        }
        /// <summary>
        /// Lets callers test whether the templates are in memory without triggering the database
        /// load that the CopyHolderTemplatesCollection getter performs.
        /// </summary>
        public bool CopyHolderTemplatesCollectionLoaded
        {
            get
            {
                return mCopyHolderTemplatesCollection != null;
            }
        }

        #endregion

        #region From Existing

        void CopyFromExisting(CopyHolderListTemplate existing)
        {
            // Reads the source through its property, loading it if needed, and passes it to Add on
            // the fresh collection set by the field initialiser.
            mCopyHolderTemplatesCollection.Add(existing.CopyHolderTemplatesCollection);
        }
        #endregion




        #region Apply to Document
        //called from the DocumentType to apply the saved settings to the new document
        internal void ApplyTo(Document document, bool replace)
        {
            // With replace set, the document's existing holders are cleared first; otherwise the
            // template's holders are appended after them.
            if (replace)
            {
                document.CopyHoldersCollection.Clear();
            }

            // Uses the property, so templates fetched through a list are loaded here; one template
            // can yield several holders when it names a group.
            foreach (CopyHolderTemplate template in CopyHolderTemplatesCollection )
            {
                document.CopyHoldersCollection.AddNewCopyHolder(template);
            }

        }

        #endregion

        #region Factory Methods

        public static CopyHolderListTemplate NewCopyHolderListTemplate()
        {
            // New objects get their ID from Session2.NewID before any save.
            return new CopyHolderListTemplate(OblaVo.CSLAUtils.Session.Session2.NewID);
        }

        public static CopyHolderListTemplate NewCopyHolderListTemplate(CopyHolderListTemplate existing)
        {
            return new CopyHolderListTemplate(existing);
        }

        /// <summary>
        /// Get a CopyHolderListTemplate from the data store
        /// </summary>
        /// <param name="ID"></param>
        public static CopyHolderListTemplate GetCopyHolderListTemplate(int ID)
        {
            // Goes through the session, which ends in DataPortal_Fetch with this DefaultCriteria;
            // the as cast yields null if the result is not a CopyHolderListTemplate.
            return OblaVo.CSLAUtils.Session.Session2.Instance().GetObject(new
                BacchusBusinessBase2.DefaultCriteria(ID, typeof(CopyHolderListTemplate))) as CopyHolderListTemplate;
        }

        internal static CopyHolderListTemplate GetCopyHolderListTemplate(SafeDataReader reader)
        {
            // Uses the constructor without an ID because Fetch sets the ID from the reader.
            CopyHolderListTemplate copyholdertemplate = new CopyHolderListTemplate();
            // false selects positional reading, which matches the column order of
            // CopyHolderListTemplatesList.GetSelectFields.
            copyholdertemplate.Fetch(reader, false);
            return copyholdertemplate;
        }
        
        #endregion



        #region Data Access

        protected override void DataPortal_Fetch(object criteria)
        {
            BacchusBusinessBase2.DefaultCriteria crit = (BacchusBusinessBase2.DefaultCriteria)criteria;
            // Only the ID from the criteria is used; it goes to the base Fetch by ID.
            Fetch(crit.mID);

        }
        /// <summary>
        /// fetch the object out of the data reader.
        /// This method can be called by derived classes
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="textBased"></param>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // The name-based branch looks columns up by name and loads the child templates
            // straight away; the positional branch expects ID, Name, Description,
            // CreatedByPersonID and Version at ordinals 0 to 4 and defers the children.
            if (textBased)
            {
            SetID(reader.GetInt32("ID"));
            mName = reader.GetString("Name");
            mDescription = reader.GetString("Description");
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");

            // Copies 8 bytes of the Version column into VersionString.
            reader.GetBytes("Version", 0, VersionString, 0, 8);

            // The collection is fetched with this object as parent, so the ID must already be set
            // by SetID above.
            mCopyHolderTemplatesCollection = CopyHolderTemplatesCollection.GetCopyHolderTemplatesCollection(this);


            }
            else
            {
            SetID(reader.GetInt32(0));
            mName = reader.GetString(1);
            mDescription = reader.GetString(2);
            mCreatedByPersonID = reader.GetInt32(3);
            reader.GetBytes(4, 0, VersionString, 0, 8);
            //this must have fetch on demand
            mCopyHolderTemplatesCollection = null;

            }
            // After either branch mOID takes the fetched ID, and MarkOld flags the object as
            // existing so the next save updates rather than inserts.
            mOID = ID;
            MarkOld();

        }//eo Fetch

        /// <summary>
        /// After the base insert or update, an "Added" event is queued on args for the
        /// "CopyholderTemplate" channel; lists add the object on it, and their Add skips one
        /// already present, so the same event after an update leaves one entry.
        /// </summary>
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            //pass to inherited
            base.DoInsertUpdate (helper, args);
            //make event for insert/update
            args.AddEvent("CopyholderTemplate", "Added");
        
        }//eo DoInsertUpdate

        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            // A null collection was never loaded and so holds no changes; skipping it avoids
            // loading children only to save them.
            if (mCopyHolderTemplatesCollection != null)
            {
                mCopyHolderTemplatesCollection.Update(this, args);
            }
        }

        protected override void PublishDeletedEvent(BacchusCachableBase obj)
        {
            // Publishes this object on the channel the lists listen to, so they can remove it from
            // their contents.
            PublishToChannel("CopyholderTemplate","Deleted", this);
        }
        
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Copies Name and Description from the given object into this one by writing the
            // fields directly, so no dirty mark or notification is raised; an object of another
            // type leaves this unchanged.
            CopyHolderListTemplate copyholdertemplate = dbObj as CopyHolderListTemplate;

            if (copyholdertemplate != null)
            {
                mName = copyholdertemplate.Name;
                mDescription = copyholdertemplate.Description;
            }
        }

        protected override void CheckDelayedRules()
        {
            // Counts CopyHolderListTemplate records matching a condition built from the name and
            // this object's ID; any count above zero breaks NameNotUnique. It queries the
            // database.
            RecordsCount rc = RecordsCount.GetRecordsCount(ConditionUtils.GetUniqueNameCondition(
                "CopyHolderListTemplate", mName, ID), "CopyHolderListTemplate");

            //You can not have 2 records with the same Name
            BrokenRules.Assert("NameNotUnique", "The name specified is not unique within the system", "Name", rc.Count > 0);

            base.CheckDelayedRules();
        }



        protected override void CheckSimpleRules()
        {
            // All three checks use the trimmed text, as GetParametersCollection sends it: a Name
            // of "  " fails NameNotSpecified, and 205 characters without outer spaces fail
            // NameLengthExceeded.
            BrokenRules.Assert("NameNotSpecified", "You must specify a name for the ApprovalTemplate", "Name", mName.Trim().Length == 0);

            BrokenRules.Assert("NameLengthExceeded", string.Format("The Name has exceeded the maximum length of {0}", NameLength),
                "Name", mName.Trim().Length > NameLength);

            BrokenRules.Assert("DescriptionLengthExceeded", string.Format("The Description has exceeded the maximum length of {0}", DescriptionLength),
                "Description", mDescription.Trim().Length > DescriptionLength);
            
            base.CheckSimpleRules();
        }

       

        protected override void AssignServerDefaults()
        {
            // Only a still-unset creator (-1) is filled, so a creator read by Fetch is kept.
            if (mCreatedByPersonID == -1)
            {
                mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
            }
            base.AssignServerDefaults();
        }
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Delete uses the base parameters unchanged.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            // Modify yields @ID, @Name, @Description; Insert yields @Name, @Description,
            // @CreatedByPersonID; so the creator is written only at insert.
            System.Collections.ArrayList Parameters = new ArrayList();

            if (updateType == BusinessBaseUpdateType.Modify)
            {
                Parameters.Add(ConnectionFactory.GetParameter("@ID", ID,-1));
            }

            Parameters.Add(ConnectionFactory.GetParameter("@Name", mName.Trim(), string.Empty));
            Parameters.Add(ConnectionFactory.GetParameter("@Description", mDescription.Trim(), string.Empty));
            
            if (updateType == BusinessBaseUpdateType.Insert)
            {
                Parameters.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1));
            }

            // ToArray with the element type returns a typed array that can be cast to
            // IDataParameter[].
            return (IDataParameter[])Parameters.ToArray(typeof(IDataParameter));
        }


		
		#endregion

        
		#region Helper methods
		
        protected override void ReFetch()
        {
            // Reloads by the current ID through the base Fetch.
            Fetch(this.ID);
        }
		
		#endregion

        #region Permissions
        
        public override string FriendlyName
        {
            get { return  this.Name; }
        }
        
        /// <summary>
        /// These two identify this object to the base class as a CopyHolderListTemplate in the
        /// Documents module.
        /// </summary>
        protected override SecurableObjectType ObjectType
        {
            get{ return SecurableObjectType.CopyHolderListTemplate;}
        }
        
        protected override ModuleKey Module
        {
            get { return ModuleKey.Documents; }
        }

        #endregion

	}//eo CopyHolderListTemplate
	
	#region CopyHolderListTemplatesList

	/// <summary>
	/// Root list of templates filled by a search condition; its factories subscribe it to the
	/// "CopyholderTemplate" channel.
	/// </summary>
	[Serializable()]
	public class CopyHolderListTemplatesList : BacchusRootCollectionBase
	{

        /// <summary>
        /// Not serialized, so after the list crosses the data portal it is null and the
        /// SelectFields getter rebuilds it.
        /// </summary>
        [NonSerialized]
        private OblaVo.QueryBuilder.FieldCollection mSelectFields;
        
        #region Business Methods

		public CopyHolderListTemplate this[int index]
		{
			get {return List[index] as CopyHolderListTemplate;}
		}

		public void Add(CopyHolderListTemplate item)
		{
			// Items already present per Equals are ignored, so a repeated "Added" event for one
			// object leaves a single entry.
			if (!Contains(item))
			{
				List.Add(item);
			}
		}//eo Add

		public void Remove(CopyHolderListTemplate item)
		{
			// Removing an absent item does nothing.
			if (Contains(item))
			{
				List.Remove(item);
			}
		}
        public QueryBuilder.FieldCollection SelectFields
        {
            get
            {
                if (mSelectFields == null)
                {
                    mSelectFields = GetSelectFields();
                }
                return mSelectFields;
            }
        }

        /// <summary>
        /// This field order is the ordinal order that CopyHolderListTemplate.Fetch reads in its
        /// positional branch; adding or reordering fields must change both.
        /// </summary>
        private QueryBuilder.FieldCollection GetSelectFields()
        {
            QueryBuilder.FieldCollection fc = new QueryBuilder.FieldCollection();
            fc.Add(new QueryBuilder.Field("CopyHolderListTemplate.ID"));
            fc.Add(new QueryBuilder.Field("CopyHolderListTemplate.Name"));
            fc.Add(new QueryBuilder.Field("CopyHolderListTemplate.Description"));
            fc.Add(new QueryBuilder.Field("CopyHolderListTemplate.CreatedByPersonID"));
            fc.Add(new QueryBuilder.Field("CopyHolderListTemplate.Version"));
            return fc;
        }

        /// <summary>
        /// Linear scan using the items' Equals.
        /// </summary>
        public bool Contains(CopyHolderListTemplate item)
		{
			foreach (CopyHolderListTemplate loopinfo in List)
			{
				if (loopinfo.Equals(item))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Matches by ID rather than by Equals.
		/// </summary>
		public bool Contains(int ID)
		{
			foreach (CopyHolderListTemplate loopinfo in List)
			{
				if (loopinfo.ID.Equals(ID))
				{
					return true;
				}
			}
			return false;
		}
		#endregion
		
		#region Constructors

		private CopyHolderListTemplatesList()
		{ /* require use of factory method */ }

        /// <summary>
        /// Add the contents of the other collection to this
        /// </summary>
        /// <param name="coll"></param>
        public override void ApplyList(RootCollectionBase coll)
        {
            // Any other collection type is ignored.
            if (!(coll is CopyHolderListTemplatesList))
                return;

            CopyHolderListTemplatesList list = coll as CopyHolderListTemplatesList;
            try
            {
                // Items go through Add, so ones already present are skipped; BeginUpdate and
                // EndUpdate bracket the batch.
                BeginUpdate();
                foreach (CopyHolderListTemplate item in list)
                {
                    Add(item);
                }
                EndUpdate();
            }
            finally
            {
                // The source list is disposed even when adding fails, so the caller must not use
                // it after this call.
                list.Dispose();
            }
        }

        protected override void OnChannelNotification(EventBase evt)
        {
            // Expects a ChannelEvent whose Value is the template; "Added" and "Deleted" come from
            // DoInsertUpdate and PublishDeletedEvent.
            ChannelEvent de = evt as ChannelEvent;

            CopyHolderListTemplate copyholdertemplateext = de.Value as CopyHolderListTemplate;

            if (de.Name.Equals("Added"))
            {
                //add to the collection
                this.Add(copyholdertemplateext);
            }
            else if (de.Name.Equals("Deleted"))
            {
                //remove from the collection
                this.Remove(copyholdertemplateext);
            }
        }


        #endregion

		#region Factory Methods

        public static CopyHolderListTemplatesList NewCopyHolderListTemplatesList()
		{
			CopyHolderListTemplatesList coll = new CopyHolderListTemplatesList();
			// Registering makes the list receive later saves and deletes.
			coll.RegisterToChannel("CopyholderTemplate");
			return (coll);
		}

        public static CopyHolderListTemplatesList GetCopyHolderListTemplatesList(Filters.Conditions.Condition condition)
        {

            // The session call ends in DataPortal_Fetch below; registration follows it, so events
            // raised before it returns are not received.
            CopyHolderListTemplatesList list = OblaVo.CSLAUtils.Session.Session2.Instance().GetList(new
                CopyHolderListTemplatesList.Criteria(condition)) as CopyHolderListTemplatesList;

            list.RegisterToChannel("CopyholderTemplate");

            return list;
        }
       
        #endregion

		#region Data Access

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// Carried through the data portal to DataPortal_Fetch, which reads it when building
            /// the SQL.
            /// </summary>
            public Filters.Conditions.Condition mSearchCondition;

            public Criteria(Filters.Conditions.Condition condition)
                : base(typeof(CopyHolderListTemplatesList))
            {
                mSearchCondition = condition;
            }
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            CopyHolderListTemplatesList.Criteria crit = (CopyHolderListTemplatesList.Criteria)criteria;

            // The connection is closed in finally and disposed by the using block, on success or
            // failure.
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();

                try
                {
                    Fetch(conn, crit);
                }
                finally
                {
                    conn.Close();
                }
            }
        }
        
        private void Fetch(IDbConnection conn, Criteria crit)
        {
            
            // The SQL selects the SelectFields columns from CopyHolderListTemplate, filtered by
            // the condition.
            string sql = SQLBuilder.BuildSql("CopyHolderListTemplate", crit.mSearchCondition, SelectFields ); 
            
            AdoHelper helper = AdoHelper.CreateHelper(Provider);

            using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, CommandType.Text, sql)))
            {
                try
                {
                    while (reader.Read())
                    {
                        // Each row becomes a template through positional Fetch, with child
                        // templates left for lazy load; List.Add bypasses the duplicate check in
                        // Add.
                        List.Add(CopyHolderListTemplate.GetCopyHolderListTemplate(reader));
                    }
                }
                finally
                {
                    reader.Close();
                }
            }
        }
        
        #endregion
	}//eo CopyHolderListTemplatesList
	#endregion
}//eo Namespace
