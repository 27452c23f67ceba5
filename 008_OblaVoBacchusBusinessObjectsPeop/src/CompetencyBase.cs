/*
 * Abstract base for competency business objects. It holds title, description, level ID and level
 * description, builds the field list a query selects, and loads those fields from a data reader
 * either by column name or by position. It also supplies the stored-procedure parameters for
 * saving and validates the title. GetPropertiesForType fixes the column order that FetchViaIndex
 * reads, so the two must change together. Each setter marks the object dirty only when the value
 * actually differs.
 */
using System;
using System.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Traceability;
using OblaVo.QueryBuilder;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    /// <summary>
    /// Base for Competency types.
    /// </summary>
    [Serializable]
    [AuditLogFriendlyName("Title")]
    public abstract class CompetencyBase : BacchusAuditableNonCacheableBase
    {
        /// <summary>
        /// The setter compares first, so assigning the current value raises no dirty notification.
        /// </summary>
        [Visibility(VisibilityTargets.Grid)]
        public virtual string Title
        {
            get { return mTitle; }
            set
            {
                if (value != mTitle)
                {
                    mTitle = value;
                    MarkDirtyNotify("Title", mTitle, string.Empty);
                }
            }
        }

        [Visibility(VisibilityTargets.Grid)]
        public virtual string Description
        {
            get { return mDescription; }
            set
            {
                if (value != mDescription)
                {
                    mDescription = value;
                    MarkDirtyNotify("Description", mDescription, string.Empty);
                }
            }
        }

        public virtual int LevelID
        {
            get { return mLevelID; }
            set
            {
                if (value != mLevelID)
                {
                    mLevelID = value;
                    MarkDirtyNotify("LevelID", mLevelID, string.Empty);
                }
            }
        }

        /// <summary>
        /// Loaded with the other fields but never written back: GetParametersCollection sends only
        /// the LevelID.
        /// </summary>
        [Visibility(VisibilityTargets.Grid)]
        [SystemKeyField("LevelID")]
        public virtual string LevelDescription
        {
            get { return mLevelDescription; }
            set
            {
                if (value != mLevelDescription)
                {
                    mLevelDescription = value;
                    MarkDirtyNotify("LevelDescription", mLevelDescription, string.Empty);
                }
            }
        }

        /// <summary>
        /// A list of fields that need to be selected to populate this type.
        /// </summary>
        public static FieldCollection GetSelectProperties()
        {
            return GetPropertiesForType("Competency");
        }

        /// <summary>
        /// A list of fields that need to be selected to populate this type.
        /// </summary>
        protected static FieldCollection GetPropertiesForType(string typeName)
        {
            // Order matters. FetchViaIndex reads ID, Title, Description, LevelID,
            // LevelID.CalculatedPath and Version at positions 0 to 5, so the fifth field lands in
            // mLevelDescription. Passing "Competency" yields "Competency.ID" and so on, and
            // subclasses pass their own type name to get the same six fields.
            FieldCollection fields = new FieldCollection();
            fields.Add(new Field(typeName + ".ID"));
            fields.Add(new Field(typeName + ".Title"));
            fields.Add(new Field(typeName + ".Description"));
            fields.Add(new Field(typeName + ".LevelID"));
            fields.Add(new Field(typeName + ".LevelID.CalculatedPath"));
            fields.Add(new Field(typeName + ".Version"));
            return fields;
        }

        /// <summary>
        /// Populate the MetaData from the Database.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // textBased chooses name-based or position-based reading. AfterFetch runs in both
            // cases, once every field is set.
            if (textBased)
                FetchViaColumnNames(reader);
            else
                FetchViaIndex(reader);

            AfterFetch();
        }

        protected virtual void FetchViaColumnNames(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            mTitle = reader.GetString("Title");
            mDescription = reader.GetString("Description");
            mLevelID = reader.GetInt32("LevelID");
            mLevelDescription = reader.GetString("LevelDescription");
            // Copies 8 bytes of the Version column into the VersionString buffer, starting at
            // offset 0 on both sides.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
        }

        protected virtual void FetchViaIndex(SafeDataReader reader)
        {
            int col = 0;
            SetID(reader.GetInt32(col++));
            mTitle = reader.GetString(col++);
            mDescription = reader.GetString(col++);
            mLevelID = reader.GetInt32(col++);
            mLevelDescription = reader.GetString(col++);            
            // col is 5 here after five increments, which is the Version position in the select
            // list.
            reader.GetBytes(col, 0, VersionString, 0, 8);
        }

        protected override void ReFetch()
        {
            // Reloads by this object's current ID.
            Fetch(ID);
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Deletes use the base parameters unchanged, while inserts and updates build their own
            // list below.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            System.Collections.ArrayList parameterList = new System.Collections.ArrayList();

            // Only an update sends @ID, so an insert sends just the three data fields. The third
            // arguments mirror the fields' initial values (-1 and empty string).
            if (updateType == BusinessBaseUpdateType.Modify)
                parameterList.Add(ConnectionFactory.GetParameter("@ID", ID, -1));

            parameterList.Add(ConnectionFactory.GetParameter("@Title", mTitle, string.Empty));
            parameterList.Add(ConnectionFactory.GetParameter("@Description", mDescription, string.Empty));
            parameterList.Add(ConnectionFactory.GetParameter("@LevelID", mLevelID, -1));

            return (IDataParameter[])parameterList.ToArray(typeof(IDataParameter));
        }

        /// <summary>
        /// Copy the contents of another object into this instance.
        /// </summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Values flow from dbObj into this instance. A non-CompetencyBase argument leaves
            // everything unchanged, and ID and version are never copied.
            var source = dbObj as CompetencyBase;

            if (source != null)
            {
                mTitle = source.Title;
                mDescription = source.Description;
                mLevelID = source.LevelID;
                mLevelDescription = source.LevelDescription;
            }
        }

        /// <summary>
        /// Check the simple validation rules. 
        /// </summary>
        protected override void CheckSimpleRules()
        {
            // Title must be at most 2000 characters and must be present, and the base rules run
            // after these checks.
            CheckStringLength(mTitle, 2000, "Title");
            MandatoryCheck(mTitle, "Title");
            base.CheckSimpleRules();
        }


        /// <summary>
        /// Protected so subclasses overriding the fetch methods can assign them directly, bypassing
        /// the dirty-notifying setters.
        /// </summary>
        protected string mTitle = string.Empty;
        protected string mDescription = string.Empty;
        protected int mLevelID = -1;
        protected string mLevelDescription = string.Empty;        
    }
}
