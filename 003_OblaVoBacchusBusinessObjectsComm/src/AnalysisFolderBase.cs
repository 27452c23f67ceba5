/*
 * Abstract base for analysis folders that adds a few fields to Folder: a document definition, a
 * simple search condition with an on/off flag, a trend flag and a module key. It also maps these
 * fields to and from the database. Each property setter marks the object dirty only when the value
 * actually changes. Fetch reads one row, either by column name or by ordinal, then calls
 * AfterFetch and loads the published-to items. GetParametersCollection builds the stored-procedure
 * parameters for insert and modify. CopyValuesTo pulls the extra fields from another analysis
 * folder into this one.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using CSLA;
using CSLA.Data;
using System.IO;
using System.Xml.Serialization;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Common;
using System.Data.SqlTypes;
using OblaVo.Utilities;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.Filters;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Summary description for AnalysisFolder.
    /// </summary>
    [Serializable()]
	public abstract class AnalysisFolderBase: Folder, IAnalysisFolder, ICloneable
	{
		protected string mDocDef;
		/// <summary>
		/// Starts as true, so a new folder has its simple filter active until it is set or fetched.
		/// </summary>
		protected bool mIsSimpleFilterActive = true;
		protected ModuleKey mModuleKey;
		/// <summary>
		/// Kept separate from the base search condition; each is serialized by ConditionUtils into
		/// its own column.
		/// </summary>
		protected Condition mSimpleSearchCondition;
        protected bool mIsTrendFolder;

        private const int NameLength = 200;
        private const int CommentLength = 200;

        #region Properties
		public string DocumentDef
		{
			get{return mDocDef;}
		    set
		    {
                // Comparing first means an unchanged value neither marks the object dirty nor
                // raises a notification.
                if (value != mDocDef)
                {
                    mDocDef = value;
                    MarkDirtyNotify("DocumentDef", mDocDef, string.Empty);
                }
		    }
		}

		public Condition SimpleSearchCondition
		{
			get{return mSimpleSearchCondition;}
			set
			{
				// Assigning null to a condition that is already null does nothing; any other
				// change marks the object dirty under the name SearchCondition.
				if (value != mSimpleSearchCondition)
				{
					mSimpleSearchCondition = value;
					MarkDirtyNotify("SearchCondition", mSimpleSearchCondition, string.Empty);
				}
			}
		}

		public bool IsSimpleFilterActive
		{
			get{return mIsSimpleFilterActive;}
			set
			{
                if (value != mIsSimpleFilterActive)
                {
                    mIsSimpleFilterActive = value;
                    MarkDirtyNotify("IsSimpleFilterActive", mIsSimpleFilterActive, string.Empty);
                }
			}
		}

        public bool IsTrendFolder
        {
            get
            {
                return mIsTrendFolder;
            }
            set
            {
                if (value != mIsTrendFolder)
                {
                    mIsTrendFolder = value;
                    MarkDirtyNotify("IsTrendFolder", mIsTrendFolder, string.Empty);
                }
            }
        }
		#endregion

		protected AnalysisFolderBase()
		{}

        #region Static Functions

        /// <summary>
        /// Prefixes every column with the given type name; for example, "SearchFolder" gives
        /// "SearchFolder.ID", "SearchFolder.Name" and so on. The order of this list matches the
        /// ordinals that Fetch reads when textBased is false (ID at 0 through LastModified at 18),
        /// so the two must be changed together.
        /// </summary>
        protected static FieldCollection GetAnalysisFolderSelectProperties(string folderTypeName)
		{
            FieldCollection fields = new FieldCollection
			{
				new Field(string.Format("{0}.ID", folderTypeName)),
				new Field(string.Format("{0}.Name", folderTypeName)),
				new Field(string.Format("{0}.Comment", folderTypeName)),
				new Field(string.Format("{0}.FolderCategoryID", folderTypeName)),
				new Field(string.Format("{0}.FolderCategoryID.Name", folderTypeName)),
				new Field(string.Format("{0}.CreatedByPersonID", folderTypeName)),
				new Field(string.Format("{0}.DateCreated", folderTypeName)),
				new Field(string.Format("{0}.SearchCriteria", folderTypeName)),
				new Field(string.Format("{0}.SimpleSearchCriteria", folderTypeName)),
				new Field(string.Format("{0}.IsVisible", folderTypeName)),
				new Field(string.Format("{0}.Status", folderTypeName)),
				new Field(string.Format("{0}.FolderType", folderTypeName)),
				new Field(string.Format("{0}.Version", folderTypeName)),
				new Field(string.Format("{0}.ModuleKey", folderTypeName)),
				new Field(string.Format("{0}.DocumentDef", folderTypeName)),
				new Field(string.Format("{0}.IsSimpleSearchActive", folderTypeName)),
                new Field(string.Format("{0}.IsTrend", folderTypeName)), 
                new Field(string.Format("{0}.CreatedByPersonID.FullName", folderTypeName)),
                new Field(string.Format("{0}.LastModified", folderTypeName))
			};
			return fields;
		}
        #endregion


        /// <summary>
        /// Serializes the string as an XmlSerializer string element and returns the bytes decoded
        /// as UTF-8 text; DeserializeDefInfo reverses this.
        /// </summary>
        private String SerializeDefInfo(string def)
        {
            String serializedDef = String.Empty;
            using (MemoryStream mem = new MemoryStream())
            {
                XmlSerializer xs = new XmlSerializer(typeof(string));
                xs.Serialize(mem, def);
                // Copy the stream to a byte[].
                byte[] saveData = mem.ToArray();
                // Convert the byte[] into a string.
                serializedDef = System.Text.Encoding.UTF8.GetString(saveData);
            }
            return serializedDef;
        }

        /// <summary>
        /// Expects text in the form SerializeDefInfo produces; input that is not a serialized
        /// string element makes Deserialize throw.
        /// </summary>
        private String DeserializeDefInfo(string def)
        {
            String deserializedDef = String.Empty;
            // Convert the string into a byte[]. 
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(def);

            // Convert the byte[] into a memory stream. 
            XmlSerializer xs = new XmlSerializer(typeof(string));
            using (MemoryStream mem = new MemoryStream(buffer))
            {
                deserializedDef = (String)xs.Deserialize(mem);
            }
            return deserializedDef;
        }

        #region SPs
        /// <summary>
        /// textBased chooses between reading columns by name and reading them by ordinal; both
        /// branches must set the same fields, or a folder would load differently depending on the
        /// path taken.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
            {
                SetID(reader.GetInt32("ID"));
                mName = reader.GetString("Name");
                mComment = reader.GetString("Comment");
                mFolderCategoryID = reader.GetInt32("FolderCategoryID");
                mFolderCategoryName = reader.GetString("FolderCategoryName");
                mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
                // The field's current EmptyIsMin setting is passed through, so the fetched date
                // treats an empty value the same way the field already does.
                mDateCreated = reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
                // Both search conditions are stored as serialized text and rebuilt here, the
                // reverse of what GetParametersCollection sends.
                mSearchCondition = ConditionUtils.DeserializeCondition(reader.GetString("SearchCriteria"));
                mSimpleSearchCondition = ConditionUtils.DeserializeCondition(reader.GetString("SimpleSearchCriteria"));
                mIsVisible = reader.GetBoolean("IsVisible");
                mFolderStatus = (FolderStatus)reader.GetInt32("Status");
                mFolderType = (FolderType)reader.GetInt32("FolderType");
                mDocDef = reader.GetString("DocumentDef");
                // Copies up to 8 bytes of the Version column into the existing VersionString
                // buffer, which is filled in place rather than assigned.
                reader.GetBytes("Version", 0, this.VersionString, 0, 8);
                mModuleKey = (ModuleKey)reader.GetInt32("ModuleKey");
                mIsSimpleFilterActive = reader.GetBoolean("IsSimpleSearchActive");
                mCreatedByPersonName = reader.GetString("CreatedByPersonName");
                mLastModifiedDate = reader.GetSmartDate("LastModified", mLastModifiedDate.EmptyIsMin);
                mIsTrendFolder = reader.GetBoolean("IsTrend");
                
            }
            else
            {
                // Ordinal positions follow GetAnalysisFolderSelectProperties. That is why
                // ModuleKey (13) comes before DocumentDef (14) here, while the named branch reads
                // them in the other order.
                SetID(reader.GetInt32(0));
                mName = reader.GetString(1);
                mComment = reader.GetString(2);
                mFolderCategoryID = reader.GetInt32(3);
                mFolderCategoryName = reader.GetString(4);
                mCreatedByPersonID = reader.GetInt32(5);
                mDateCreated = reader.GetSmartDate(6, mDateCreated.EmptyIsMin);
                mSearchCondition = ConditionUtils.DeserializeCondition(reader.GetString(7));
                mSimpleSearchCondition = ConditionUtils.DeserializeCondition(reader.GetString(8));
                mIsVisible = reader.GetBoolean(9);
                mFolderStatus = (FolderStatus)reader.GetInt32(10);
                mFolderType = (FolderType)reader.GetInt32(11);
                reader.GetBytes(12, 0, this.VersionString, 0, 8);
                mModuleKey = (ModuleKey)reader.GetInt32(13);
                mDocDef = reader.GetString(14);
                mIsSimpleFilterActive = reader.GetBoolean(15);
                mIsTrendFolder = reader.GetBoolean(16);
                mCreatedByPersonName = reader.GetString(17);
                mLastModifiedDate = reader.GetSmartDate(18, mLastModifiedDate.EmptyIsMin);
            }
            // AfterFetch runs only after every field is set; the published-to items are then
            // loaded and replace any earlier collection.
            AfterFetch();
            mPublishedToItemsCollection = FetchPublishedToItems();
        }


        /// <summary>
        /// Analysis folders load no related objects, so null is returned instead of a collection.
        /// </summary>
        protected override FolderRelatedObjectsCollection FetchRelatedObjects()
        {
            return null;
        }

        /// <summary>
        /// Only the published-to items are saved as children, and this step is skipped when that
        /// collection was never loaded.
        /// </summary>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            if (mPublishedToItemsCollection != null)
                mPublishedToItemsCollection.Update(this, args);
        }

        /// <summary>
        /// Delete uses the base parameters unchanged; insert and modify get the full list built
        /// below.
        /// </summary>
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            //dataset to include the ID
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            ArrayList parameterArray = new ArrayList();

            if (updateType == BusinessBaseUpdateType.Modify)
            {
                // Only modify sends @ID; an insert passes no ID.
                parameterArray.Add(ConnectionFactory.GetParameter("@ID", ID, (-1), "Sql"));
            }

            // The name is trimmed before saving, so "  Sales " is stored as "Sales"; mName must
            // not be null here.
            parameterArray.Add(ConnectionFactory.GetParameter("@Name", mName.Trim(), string.Empty, "Sql"));
            parameterArray.Add(ConnectionFactory.GetParameter("@Comment", mComment, string.Empty, "Sql"));
            parameterArray.Add(ConnectionFactory.GetParameter("@FolderCategoryID", mFolderCategoryID, (-1), "Sql"));

            if (updateType == BusinessBaseUpdateType.Insert)
            {
                // Creator and creation date are sent only on insert; a modify does not pass them.
                parameterArray.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, (-1), "Sql"));
                parameterArray.Add(ConnectionFactory.GetParameter("@DateCreated", mDateCreated.DBValue, null, "Sql"));
            }

            parameterArray.Add(ConnectionFactory.GetParameter("@IsVisible", mIsVisible, null, "Sql"));
            parameterArray.Add(ConnectionFactory.GetParameter("@Status", (int) mFolderStatus, (-1), "Sql"));
            parameterArray.Add(ConnectionFactory.GetParameter("@FolderType", (int) mFolderType, (-1), "Sql"));
            parameterArray.Add(ConnectionFactory.GetParameter("@DocumentDef", mDocDef, string.Empty, "Sql"));

            // Both conditions go out serialized by ConditionUtils, matching how Fetch reads them
            // back.
            parameterArray.Add(ConnectionFactory.GetParameter("@SearchCriteria", ConditionUtils.SerializeCondition(mSearchCondition), null, "Sql"));
            parameterArray.Add(ConnectionFactory.GetParameter("@SimpleSearchCriteria", ConditionUtils.SerializeCondition(mSimpleSearchCondition), null, "Sql"));
            parameterArray.Add(ConnectionFactory.GetParameter("@IsSimpleSearchActive", mIsSimpleFilterActive, null, "Sql"));
            parameterArray.Add(ConnectionFactory.GetParameter("@IsTrend", mIsTrendFolder, null, "Sql"));
            parameterArray.Add(ConnectionFactory.GetParameter("@LastModified", mLastModifiedDate.DBValue, null, "Sql"));

            parameterArray.Add(ConnectionFactory.GetParameter("@ModuleKey", (int)mModuleKey, (-1), "Sql"));

            // ToArray with the element type produces an IDataParameter array, which is what the
            // cast requires.
            return (IDataParameter[])parameterArray.ToArray(typeof(IDataParameter));
        }

        #endregion

        protected override void CheckSimpleRules()
        {
            base.CheckSimpleRules();
            // The final argument is false, so the NoSearchCriteria rule is asserted as not broken;
            // analysis folders therefore pass this check without a search condition.
            BrokenRules.Assert("NoSearchCriteria",
                                "You must specify a Search Criteria for a Search Folder",
                                "SearchCriteria",
                                false) ;
        }

		protected override CriteriaBase NewCriteria()
		{
			// The criteria carry this folder's ID and its runtime type, so criteria built from a
			// subclass instance name that subclass.
			return new BacchusBusinessBase2.DefaultCriteria(ID, GetType());
		}

		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			base.CopyValuesTo(dbObj);
			// Values flow from dbObj into this object; if dbObj is not an AnalysisFolderBase, only
			// the base copy happens.
			AnalysisFolderBase analysisFolder = dbObj as AnalysisFolderBase;

			if (analysisFolder != null)
			{
				mIsSimpleFilterActive = analysisFolder.IsSimpleFilterActive;
			    mIsTrendFolder = analysisFolder.IsTrendFolder;
				// A null simple condition on the source leaves this object's condition unchanged.
				// Otherwise a clone is stored, so the two folders do not share one Condition
				// instance.
				if (analysisFolder.SimpleSearchCondition != null)
				{
					mSimpleSearchCondition = analysisFolder.SimpleSearchCondition.Clone();
				}
				mDocDef = analysisFolder.DocumentDef;
			}
		}

		public FolderPublishedToItemsCollection PublishedToItemsCollection
		{
            get { return mPublishedToItemsCollection; }
        }

        #region IAnalysisFolder Members based on analyse folders

        /// <summary>
        /// These explicit interface members forward to the base edit methods, so callers that hold
        /// only an IAnalysisFolder still begin and apply edits through Folder.
        /// </summary>
        void IAnalysisFolder.ApplyEdit()
        {
            base.ApplyEdit();
        }

        void IAnalysisFolder.BeginEdit()
        {
            base.BeginEdit();
        }

        #endregion
    }
}
