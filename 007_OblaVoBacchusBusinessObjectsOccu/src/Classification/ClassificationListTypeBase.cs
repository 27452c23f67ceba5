/*
 * Provides the shared state and persistence for classification list types: name, sort type,
 * archive flag, creation date, creator and managed flag. Setters raise PropertyHasChanged only
 * when a value actually changes. One ordered field list drives both the SELECT columns and the
 * by-position reader, while a second reader path goes by column name. Parameters for saving depend
 * on the update kind: creation data is sent only on insert, and deletes use the base parameters.
 * CopyValuesFrom copies refreshed values into this instance, and the client-side rules require a
 * name of at most 200 characters.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using Csla;
using Csla.Data;
using Csla.Validation;
using static Csla.Validation.CommonRules;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.DataAccess;
using Security = OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Classification
{
    /// <summary>
    /// ClassificationListTypeBase is the base class for base ClassificationListType business object.
    /// </summary>
    [Serializable()]
    public abstract class ClassificationListTypeBase<T> : BacchusAuditableBase<T>
       where T : ClassificationListTypeBase<T>
    {
        #region Data Members

        protected string mName = string.Empty;
        /// <summary>
        /// -1 means no sort type chosen. The derived constructor replaces it.
        /// </summary>
        protected int mBaseSortType = -1;
        /// <summary>
        /// Constructed with emptyIsMin true, so an empty date reads as the minimum date, and that
        /// choice carries into every fetch.
        /// </summary>
        protected SmartDate mDateCreated = new SmartDate(true);
        /// <summary>
        /// -1 means no creator is set yet. The derived AssignServerDefaults checks for it.
        /// </summary>
        protected int mCreatedByPersonID = -1;
        protected bool mIsArchived;
        protected bool mManagedType;

        #endregion

        #region Properties
        [VisibilityAttribute(VisibilityTargets.List)]
        public virtual string Name
        {
            get
            {
                return mName;
            }
            set
            {
                // Assigning the same value again skips PropertyHasChanged.
                if (value != mName)
                {
                    mName = value;
                    PropertyHasChanged("Name");
                }
            }
        }

        public virtual int BaseSortType
        {
            get
            {
                return mBaseSortType;
            }
            set
            {
                if (value != mBaseSortType)
                {
                    mBaseSortType = value;
                    PropertyHasChanged("BaseSortType");
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.List)]
        public virtual bool IsArchived
        {
            get
            {
                return mIsArchived;
            }
            set
            {
                if (value != mIsArchived)
                {
                    mIsArchived = value;
                    PropertyHasChanged("IsArchived");
                }
            }
        }

        public virtual string DateCreated
        {
            get
            {
                // The format is applied to the stored field by reference before its text is read,
                // so the getter also changes mDateCreated's format.
                SmartDateFormat.ApplyFormat(ref mDateCreated);
                return mDateCreated.Text;
            }
            set
            {
                if (value != mDateCreated.Text)
                {
                    mDateCreated.Text = value;
                    PropertyHasChanged("DateCreated");
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.List)]
        public virtual DateTime DateCreatedTime
        {
            // Returns the raw date. An empty date gives the minimum value, because of emptyIsMin.
            get { return mDateCreated.Date; }
        }

        [ReferenceTypeName("Person")]
        public virtual int CreatedByPersonID
        {
            get
            {
                return mCreatedByPersonID;
            }
            set
            {
                if (value != mCreatedByPersonID)
                {
                    mCreatedByPersonID = value;
                    PropertyHasChanged("CreatedByPersonID");
                }
            }
        }

        [VisibilityAttribute(VisibilityTargets.List)]
        public virtual bool ManagedType
        {
            get
            {
                return mManagedType;
            }
            set
            {
                if(value==mManagedType)
                    return;

                mManagedType = value;
                PropertyHasChanged("ManagedType");
            }
        }
        #endregion

        #region Factory Methods

        public static FieldCollection GetSelectProperties()
        {
            return GetPropertiesForType("ClassificationListType");
        }

        /// <summary>
        /// The column order here is the order FetchViaIndex reads, positions 0 to 7. Adding or
        /// moving a field means changing FetchViaIndex to match.
        /// </summary>
        protected static FieldCollection GetPropertiesForType(string typeName)
        {
            FieldCollection selectFields = new FieldCollection();

            selectFields.Add(new Field(string.Format("{0}.ID",typeName)));
            selectFields.Add(new Field(string.Format("{0}.Name",typeName)));
            selectFields.Add(new Field(string.Format("{0}.SortType",typeName)));
            selectFields.Add(new Field(string.Format("{0}.IsArchived",typeName)));
            selectFields.Add(new Field(string.Format("{0}.DateCreated",typeName)));
            selectFields.Add(new Field(string.Format("{0}.CreatedByPersonID",typeName)));
            selectFields.Add(new Field(string.Format("{0}.Version",typeName)));
            selectFields.Add(new Field(string.Format("{0}.ManagedType",typeName)));

            return selectFields;
        }

        /// <summary>
        /// The derived fields are set before base.Fetch runs, whichever path reads them.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
                FetchViaColumnNames(reader);
            else
                FetchViaIndex(reader);
            
            base.Fetch(reader, textBased);
        }

        protected virtual void FetchViaColumnNames(SafeDataReader reader)
        {
            base.SetID(reader.GetInt32("ID"));
            mName = reader.GetString("Name");
            mBaseSortType = reader.GetInt32("SortType");
            mIsArchived = reader.GetBoolean("IsArchived");
            mDateCreated = reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            // Copies 8 bytes from the Version column into the base VersionString buffer.
            reader.GetBytes("Version", 0, base.VersionString, 0, 8);
            mManagedType = reader.GetBoolean("ManagedType");
        }

        protected virtual void FetchViaIndex(SafeDataReader reader)
        {
            base.SetID(reader.GetInt32(0));
            mName = reader.GetString(1);
            mBaseSortType = reader.GetInt32(2);
            mIsArchived = reader.GetBoolean(3);
            mDateCreated = reader.GetSmartDate(4, mDateCreated.EmptyIsMin);
            mCreatedByPersonID = reader.GetInt32(5);
            // Position 6 is Version, the seventh field added in GetPropertiesForType.
            reader.GetBytes(6, 0, base.VersionString, 0, 8);
            mManagedType = reader.GetBoolean(7);
        }

        /// <summary>
        /// Reloads this object from the database by its current ID through the base fetch.
        /// </summary>
        protected override void ReFetch()
        {
            base.Fetch(this.ID);
        }
		#endregion

        #region Data Access
        protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Deletes use only the base parameters. Name and the other fields are not sent.
            if (updateType == BusinessBaseUpdateType.Delete)
                return base.GetParametersCollection(updateType);

            Collection<IDataParameter> parameterCollection = new Collection<IDataParameter>();

            // Example: Modify sends ID, Name, SortType and IsArchived. Insert sends Name,
            // SortType, IsArchived, DateCreated, CreatedByPersonID and ManagedType. So the
            // creation data and ManagedType are only ever written on insert.
            if (updateType == BusinessBaseUpdateType.Modify)
                parameterCollection.Add(ConnectionFactory.GetParameter("ID", this.ID, -1));

            parameterCollection.Add(ConnectionFactory.GetParameter("Name", mName, string.Empty));
            parameterCollection.Add(ConnectionFactory.GetParameter("SortType", mBaseSortType, -1));
            parameterCollection.Add(ConnectionFactory.GetParameter("IsArchived", mIsArchived, null));

            if (updateType == BusinessBaseUpdateType.Insert)
            {
                parameterCollection.Add(ConnectionFactory.GetParameter("DateCreated", mDateCreated.DBValue, null));
                parameterCollection.Add(ConnectionFactory.GetParameter("CreatedByPersonID", mCreatedByPersonID, -1));
                parameterCollection.Add(ConnectionFactory.GetParameter("ManagedType", mManagedType, null));
            }

            return parameterCollection;
        }

        /// <summary>
        /// A null refreshed object leaves every field unchanged. The ID is not copied here, and the
        /// date is copied as its formatted text.
        /// </summary>
        protected override void CopyValuesFrom(T refreshed)
        {
            if (refreshed != null)
            {
                mName = refreshed.Name;
                mBaseSortType = refreshed.BaseSortType;
                mIsArchived = refreshed.IsArchived;
                mDateCreated.Text = refreshed.DateCreated;
                mCreatedByPersonID = refreshed.CreatedByPersonID;
                mManagedType = refreshed.ManagedType;
            }
        }
        #endregion

        #region Validation Rules

        protected override void AddClientSideRules()
        {
            // Name must be present and no longer than 200 characters.
            ValidationRules.AddRule(CommonRules.StringMaxLength, new MaxLengthRuleArgs("Name", "", 200));

            ValidationRules.AddRule(CommonRules.StringRequired, new RuleArgs("Name", ""));
        }
        #endregion
    }
}
