/*
 * Holds the shared state and persistence for job-role-like objects: title, description,
 * responsibilities, an archived flag, and a lazily loaded competencies collection. Property
 * setters mark the object dirty and notify only when the value changes, while Archive and
 * Reinstate always do. Loading goes through Fetch, which reads columns by name or by position,
 * then calls AfterFetch, then loads or resets children only when mCanView is set. Saving builds
 * stored procedure parameters from the fields and pushes competency changes through
 * DoUpdateChildCollections. CheckSimpleRules requires a title of at most 200 characters.
 */
using System;
using System.Linq;
using System.Collections;
using System.ComponentModel;
using System.Data;

using CSLA.Data;
using DevExpress.Xpo;
using CSLA;

using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Traceability;

namespace OblaVo.Bacchus.BusinessObjects.People
{
	/// <summary>
	/// Abstract class provided for any object that potentially has a many-to-many relationship to the JobRoles.
	/// </summary>
	[Serializable()]
    [AuditLogFriendlyName("Title")]
	public abstract class JobRoleBase : BacchusAuditableBase
    {
        #region Constructors

        /// <summary>
        /// Has no setter. It changes only through Archive, Reinstate, a fetch, or CopyValuesTo.
        /// </summary>
        protected bool mIsArchived;

        #endregion

        #region Business Properties

        /// <summary>
        /// These fields start as empty strings, so a new object never holds null text until a fetch
        /// or a setter assigns one.
        /// </summary>
        protected string mTitle = string.Empty;
	    protected string mDescription = string.Empty;
	    protected string mResponsibilities = string.Empty;

        /// <summary>
        /// Starts as an empty collection for a new object. Null means the collection has not been
        /// loaded yet: the Competencies getter then loads it, and CompetenciesLoaded reports false.
        /// </summary>
        [AutoObserve]
        [AutoDispose]
	    protected JobRoleCompetenciesCollection mCompetencies = JobRoleCompetenciesCollection.NewJobRoleCompetenciesCollection();

		#endregion

		#region Constructors

        protected JobRoleBase()
        { /* require use of factory methods */
        }

        #endregion

        #region Business Properties

        [VisibilityAttribute(VisibilityTargets.Administrator | VisibilityTargets.User)]
        public virtual string Title
	    {
            get { return mTitle; }
            set
            {
                // Setting the same value again neither marks the object dirty nor raises a
                // notification.
                if( value != mTitle)
                {
                    mTitle = value;
                    MarkDirtyNotify("Title", mTitle);
                }
            }		  
		}


        [VisibilityAttribute(VisibilityTargets.Administrator | VisibilityTargets.User)]
        public virtual string Description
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

        [VisibilityAttribute(VisibilityTargets.Administrator | VisibilityTargets.User)]
        public virtual string Responsibilities
        {
            get { return mResponsibilities; }
            set
            {
                if (value != mResponsibilities)
                {
                    mResponsibilities = value;
                    MarkDirtyNotify("Responsibilities", mResponsibilities);
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.Administrator | VisibilityTargets.User)]
        public virtual bool IsArchived
        {
            get { return mIsArchived; }
        }

        #endregion

        #region Public Methods


        /// <summary>
        /// Hide an object so that it appears as if it has been removed from the database.
        /// </summary>
        public void Archive()
        {
            // Marks the object dirty even when it was already archived. Reinstate behaves the same
            // way.
            mIsArchived = true;
            MarkDirtyNotify("IsArchived", mIsArchived);
        }

        /// <summary>
        /// Restore an archived object so that it appears within the database once more.
        /// </summary>
        public void Reinstate()
        {
            mIsArchived = false;
            MarkDirtyNotify("IsArchived", mIsArchived);
        }

        #endregion

        #region Job Role Properties

        [VisibilityAttribute(VisibilityTargets.Administrator | VisibilityTargets.User)]
        public virtual JobRoleCompetenciesCollection Competencies
        {
            get
            {
                // On first access after a lazy fetch, the collection is loaded by this object's ID
                // and handed to LazyLoadManager together with the current EditLevel.
                if (mCompetencies == null)
                {
                    mCompetencies = JobRoleCompetenciesCollection.GetJobRoleCompetenciesCollection(this);
                    LazyLoadManager.CompleteLazyLoad(this, mCompetencies, EditLevel);
                }
                return mCompetencies;
            }
        }

        public bool CompetenciesLoaded
        {
            get
            {
                // Lets callers test whether the competencies are in memory without triggering the
                // load that the Competencies getter would start.
                return mCompetencies != null;
            }
        }

        #endregion

        #region Fetch and Get Methods

        public static FieldCollection GetSelectProperties()
        {
            // Subclasses stored under another name can call GetPropertiesForType with their own
            // prefix, for example "X" gives "X.ID", "X.Title", and so on.
            return GetPropertiesForType("JobRole");
        }

        protected static FieldCollection GetPropertiesForType(string typeName)
        {
            // The field order must match the indices in FetchViaIndex (ID 0 through Version 5).
            // Changing one requires changing the other.
            var fields = new FieldCollection();
            fields.Add(new Field(string.Format("{0}.ID", typeName)));
            fields.Add(new Field(string.Format("{0}.Title", typeName)));
            fields.Add(new Field(string.Format("{0}.Description", typeName)));
            fields.Add(new Field(string.Format("{0}.Responsibilities", typeName)));
            fields.Add(new Field(string.Format("{0}.IsArchived", typeName)));
            fields.Add(new Field(string.Format("{0}.Version", typeName)));
            return fields;
        }

        /// <summary>
        /// Fetch this object and its children
        /// </summary>
        /// <param name="reader">Data reader</param>
        /// <param name="textBased">True if the data reader is column name based</param>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
            {
                FetchViaColumnNames(reader);
            }
            else
            {
                FetchViaIndex(reader);
            }
            AfterFetch();
            // When mCanView is false, children are neither loaded nor reset, so mCompetencies
            // keeps whatever it held; for a newly built object that is its empty initial
            // collection.
            if (mCanView)
            {
                FetchChildren(textBased);
            }
        }

        protected virtual void FetchViaColumnNames(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            mTitle = reader.GetString("Title");
            mDescription = reader.GetString("Description");
            mResponsibilities = reader.GetString("Responsibilities");
            mIsArchived = reader.GetBoolean("IsArchived");
            // Copies 8 bytes of the Version column into the VersionString buffer, starting at
            // offset 0.
            reader.GetBytes("Version", 0, VersionString, 0, 8);
        }

        protected virtual void FetchViaIndex(SafeDataReader reader)
        {
            SetID(reader.GetInt32(0));
            mTitle = reader.GetString(1);
            mDescription = reader.GetString(2);
            mResponsibilities = reader.GetString(3);
            mIsArchived = reader.GetBoolean(4);
            reader.GetBytes(5, 0, VersionString, 0, 8);
        }

        /// <summary>
        /// Fetch passes textBased as load. A column-name fetch therefore loads competencies at
        /// once. An index-based fetch sets the field to null and calls DoGetLazyLoadData, deferring
        /// the load to the first Competencies read. Either way RegisterToObjects runs after the
        /// field is replaced.
        /// </summary>
        protected virtual void FetchChildren(bool load)
        {
            if (load)
            {
                mCompetencies = JobRoleCompetenciesCollection.GetJobRoleCompetenciesCollection(this);
            }
            else
            { 
                mCompetencies = null; 
                DoGetLazyLoadData(); 
            }
            RegisterToObjects();
        }

        #endregion

        #region Overriden Methods

        protected override void ReFetch()
        {
            Fetch(ID);
        }

        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            // A null collection was never loaded, so there are no child changes to save.
            if (mCompetencies != null)
            {
                mCompetencies.Update(this, args);
            }
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // A delete uses only the base parameters. Insert and modify build the full list below.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            var parameters = new ArrayList();
            // @ID is added only for Modify, so an insert sends just Title, Description,
            // Responsibilities and IsArchived, in that order.
            if (updateType == BusinessBaseUpdateType.Modify)
                parameters.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
            parameters.Add(ConnectionFactory.GetParameter("@Title", mTitle, string.Empty));
            parameters.Add(ConnectionFactory.GetParameter("@Description", mDescription, string.Empty));
            parameters.Add(ConnectionFactory.GetParameter("@Responsibilities",mResponsibilities, string.Empty));
            parameters.Add(ConnectionFactory.GetParameter("@IsArchived", mIsArchived));
            return (IDataParameter[]) parameters.ToArray(typeof (IDataParameter));
        }

        #endregion

        #region Copy values

        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Copies only the four scalar fields from another JobRoleBase. Competencies and
            // version are not copied, and an object of any other type is ignored without error.
            var role = dbObj as JobRoleBase;
            if (role != null)
            {
                mTitle = role.Title;
                mDescription = role.Description;
                mResponsibilities = role.Responsibilities;
                mIsArchived = role.IsArchived;                
            }
        }
        #endregion

        #region Broken rules

        protected override void CheckSimpleRules()
        {
            // The length check runs before the mandatory check, so a title can be checked for both
            // in one pass.
            CheckStringLength(mTitle, 200, "Title");
            MandatoryCheck(mTitle, "Title");
            base.CheckSimpleRules();
        }
        #endregion
    }


}
