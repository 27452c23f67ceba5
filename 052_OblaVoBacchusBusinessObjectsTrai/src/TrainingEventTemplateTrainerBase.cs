using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;

using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{
	/// <summary>
	/// Child Editable TrainingEventTemplateTrainer business object
	/// </summary>
    [Serializable]
    public abstract class TrainingEventTemplateTrainerBase : BacchusBusinessBase2
	{
        #region Fields

        /// <summary>person identity field</summary>
        protected int mPersonID = -1;
        /// <summary>person name field</summary>
        protected string mPersonFullName = string.Empty;
        /// <summary>person department field</summary>
        protected string mPersonDepartment = string.Empty;
        /// <summary>supplier identity field</summary>
        protected int mSupplierID = -1;
        /// <summary>supplier name field</summary>
        protected string mSupplierName = string.Empty;
        /// <summary>IsPersonDeleted.</summary>
        protected bool mIsArchived = false;//as a person can be archived with an event, but the archival status is not recorded in the event, need for displaying warning on load.

        #endregion

        #region Key Properties

        /// <summary>
        /// The display name of each kind of trainer is keyed by its ID field for list display.
        /// </summary>
        [SystemKeyField("PersonID")]
        [Visibility(VisibilityTargets.Lists)]
        protected virtual string PersonFullName { get { return mPersonFullName; } }

        protected virtual string PersonDepartment { get { return mPersonDepartment; } }

        protected virtual int PersonID { get { return mPersonID; } }

        [SystemKeyField("SupplierID")]
        [Visibility(VisibilityTargets.Lists)]
        protected virtual string SupplierName { get { return mSupplierName; } }

        protected virtual int SupplierID { get { return mSupplierID; } }

        /// <summary>
        /// Comes from the IsPersonDeleted column, and is read only for display.
        /// </summary>
        public bool IsArchived { get { return mIsArchived; } }
        #endregion

        #region Fetch and Retrieve

        /// <summary>To retreive the object's data from the provided data reader.</summary>
		protected virtual void Fetch(SafeDataReader reader)
		{
            // AfterFetch must run after the columns are read, since it derives the ID from them.
            FetchViaColumnNames(reader);
			AfterFetch();
		}

        /// <summary>Execute the select statement using the column keys provided.</summary>
		protected virtual void FetchViaColumnNames(SafeDataReader reader)
		{
            // Every column named here must be returned by the fetch procedure; SafeDataReader
            // turns null values into -1-free defaults, so check those against the -1 convention.
            SetParentID(reader.GetInt32("EventTemplateID"));

            mPersonID = reader.GetInt32("PersonID");
            mPersonFullName = reader.GetString("PersonFullName");
            mPersonDepartment = reader.GetString("PersonDepartment");

            mSupplierID = reader.GetInt32("SupplierID");
            mSupplierName = reader.GetString("SupplierName");

            mIsArchived = reader.GetBoolean("IsPersonDeleted");
        }

        /// <summary>No referenceable identity field.</summary>
        protected override void ReFetch()
        {
            //DO NOTHING
        }

        #endregion

		#region Create, Update and Delete

        /// <summary>To provide the parameters for the insert stored procedure.</summary>
		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
            // Selects use the parameters of the derived class.
            if (updateType == BusinessBaseUpdateType.Delete)
            {
                return base.GetParametersCollection(updateType);
            }

            // Only an insert gets parameters; any other update type, such as delete, gets an empty
            // array.
            ArrayList paramArrayList = new ArrayList();

            if (updateType == BusinessBaseUpdateType.Insert)
            {

                // -1 is passed when a value is not set, matching the field defaults.
                paramArrayList.Add(ConnectionFactory.GetParameter("@EventTemplateID", ParentID, -1, "Sql"));
                paramArrayList.Add(ConnectionFactory.GetParameter("@PersonID", mPersonID, -1, "Sql"));
                paramArrayList.Add(ConnectionFactory.GetParameter("@SupplierID", mSupplierID, -1, "Sql"));
            }

            return (IDataParameter[])paramArrayList.ToArray(typeof(IDataParameter));		
		}

		#endregion

        protected TrainingEventTemplateTrainerBase() { }

        /// <summary>To transfer this instance's property values into the DataBaseObject.</summary>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Values are copied from dbObj into this instance, which is the opposite of what the
            // summary says; anything other than a trainer is ignored.
            TrainingEventTemplateTrainerBase o = dbObj as TrainingEventTemplateTrainerBase;
            if (o != null)
            {
                mPersonID = o.PersonID;
                mPersonFullName = o.PersonFullName;
                mPersonDepartment = o.PersonDepartment;
                mSupplierID = o.SupplierID;
                mSupplierName = o.SupplierName;
                mIsArchived = o.IsArchived;
            }
        }


    }
}
