/*
 * Serves as the abstract base for requirement objects that hold an event template ID and a title,
 * handling their loading, save parameters, copying and validation. The select field list and
 * FetchViaIndex share one column order (ID, EventTemplateID, Title, Version), and
 * FetchViaColumnNames reads the same columns by name. Derived types can override either fetch
 * path. After either path, Fetch calls AfterFetch.
 */
using System;
using System.Collections;
using System.Data;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.DataProvider;
using OblaVo.Bacchus.Traceability;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.People
{
    /// <summary>
    /// Summary description for Requirement.
    /// </summary>
    [Serializable()]
    [AuditLogFriendlyName("Title")]
    public abstract class RequirementBase : BacchusBusinessBase2
    {
        #region Properties

        /// <summary>
        /// Defaults to -1, the same value GetParametersCollection treats as empty when saving.
        /// </summary>
        protected int mEventTemplateID = -1;
        protected string mTitle = string.Empty;

        public virtual int EventTemplateID
        {
            get { return this.mEventTemplateID; }
            set
            {
                // Only a real change marks the object dirty and raises the notification; assigning
                // the current value does nothing.
                if (value != this.mEventTemplateID)
                {
                    this.mEventTemplateID = value;
                    this.MarkDirtyNotify("EventTemplateID", mEventTemplateID, "");
                }
            }
        }

        [SystemKeyField("EventTemplateID")]
        [Visibility(VisibilityTargets.ListBox)]
        public virtual string Title
        {
            get { return this.mTitle; }
            set
            {
                if (value != this.mTitle)
                {
                    this.mTitle = value;
                    this.MarkDirtyNotify("Title", mTitle, "");
                }
            }
        }
        #endregion

        #region Data Access

        public static FieldCollection GetSelectProperties()
        {
            return GetPropertiesForType("Requirement");
        }

        /// <summary>
        /// Auto-generates the select clause for a derived object.
        /// </summary>
        /// <param name="typeName">Derived type to use.</param>
        /// <returns>Generated SQL fields list.</returns>
        protected static FieldCollection GetPropertiesForType(string typeName)
        {
            FieldCollection retVal = new FieldCollection();
            // For typeName "Requirement" this yields Requirement.ID, Requirement.EventTemplateID,
            // Requirement.Title and Requirement.Version, in the order FetchViaIndex reads them as
            // columns 0 to 3.
            retVal.Add(new Field(string.Format("{0}.ID", typeName)));
            retVal.Add(new Field(string.Format("{0}.EventTemplateID", typeName)));
            retVal.Add(new Field(string.Format("{0}.Title", typeName)));
            retVal.Add(new Field(string.Format("{0}.Version", typeName)));
            return retVal;
        }
        #endregion

        #region BacchusBusinessBase Overrides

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
            this.AfterFetch();
        }

        protected virtual void FetchViaColumnNames(SafeDataReader reader)
        {
            this.SetID(reader.GetInt32("ID"));
            this.mEventTemplateID = reader.GetInt32("EventTemplateID");
            this.mTitle = reader.GetString("Title");
            // Copies up to eight bytes of the Version column into the VersionString buffer.
            reader.GetBytes("Version", 0, this.VersionString, 0, 8);
        }

        protected virtual void FetchViaIndex(SafeDataReader reader)
        {
            // Depends on the select order from GetPropertiesForType; adding or reordering fields
            // there shifts these indexes.
            this.SetID(reader.GetInt32(0));
            this.mEventTemplateID = reader.GetInt32(1);
            this.mTitle = reader.GetString(2);
            reader.GetBytes(3, 0, this.VersionString, 0, 8);
        }

        protected override void ReFetch()
        {
            // Reloads this object by its current ID through the ID-based Fetch overload.
            this.Fetch(ID);
        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Deletes use the base parameter set unchanged.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            ArrayList paramsList = new ArrayList();

            // Only updates pass @ID; other non-delete update types send just the template and
            // title.
            if (updateType == BusinessBaseUpdateType.Modify)
            {
                paramsList.Add(ConnectionFactory.GetParameter("@ID", this.ID, -1, DataProviders.Sql));
            }
            // -1 means a matching value is sent as a database null.
            paramsList.Add( ConnectionFactory.GetParameter("@EventTemplateID", this.mEventTemplateID, -1, DataProviders.Sql));
            // Title uses string.Empty in the same role as -1 above.
            paramsList.Add( ConnectionFactory.GetParameter("@Title", this.mTitle, string.Empty, DataProviders.Sql));
            return (IDataParameter[])paramsList.ToArray(typeof(IDataParameter));
        }

        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            RequirementBase source = dbObj as RequirementBase;
            // Anything that is not a RequirementBase leaves this object untouched.
            if (source != null)
            {
                this.mEventTemplateID = source.EventTemplateID;
                this.mTitle = source.Title;
            }
        }

        #endregion

        protected override void CheckSimpleRules()
        {
            // Title must be present and at most 2000 characters; the base class rules run after
            // these two checks.
            this.CheckStringLength(this.mTitle, 2000, "Title");
            this.MandatoryCheck(this.mTitle, "Title");
            base.CheckSimpleRules();
        }
    }
}
