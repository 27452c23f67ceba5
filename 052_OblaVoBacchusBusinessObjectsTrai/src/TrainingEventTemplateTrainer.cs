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
    public class TrainingEventTemplateTrainer : TrainingEventTemplateTrainerBase
	{
        #region Constructors

        /// <summary>
        /// An internal trainer: only the person ID is set, and the supplier ID stays -1, so
        /// IsPerson is true and IsSupplier is false.
        /// </summary>
        private TrainingEventTemplateTrainer(ROPerson fromPerson)
            : this()
        {
            mPersonID = fromPerson.ID;
            // The object ID is the person ID, which lets ItemByID find this trainer inside the
            // parent's Trainers.
            SetID(mPersonID);

            mPersonFullName = fromPerson.FullName;
            mPersonDepartment = fromPerson.DepartmentDescription;
            mIsArchived = fromPerson.IsArchived;
        }

        /// <summary>
        /// An external trainer: the person ID stays -1, and the object ID is the supplier ID.
        /// </summary>
        private TrainingEventTemplateTrainer(ROSupplier fromSupplier)
            : this()
        {
            mSupplierID = fromSupplier.ID;
            SetID(mSupplierID);

            mSupplierName = fromSupplier.Name;
        }

        //db TrainingEventTemplateTrainer
		private TrainingEventTemplateTrainer()
		{ /* Must use factory methods */ 
			// Must be marked as a child before registering, so it is saved through its parent
			// collection rather than on its own.
			MarkAsChild();
			RegisterToObjects();
        }
        #endregion

        #region Properties
        /// <summary>To get the trainer's department if an internal trainer.</summary>
        public string Department
        {
            get 
            {
                // Suppliers have no department, so the empty string is returned for them.
                if (IsPerson) return PersonDepartment;
                return string.Empty;
            }
        }
        /// <summary>To determine if is an internal trainer.</summary>
        public bool IsPerson { get{ return mPersonID > -1;} }
        /// <summary>To determine if is an external trainer.</summary>
        public bool IsSupplier { get { return mSupplierID > -1; } }
        /// <summary>To get the trainer's name.</summary>
        public string Name
        {
            get 
            {
                // Person takes precedence if both IDs are set; an empty name is returned when
                // neither is.
                if(IsPerson) return PersonFullName;
                if(IsSupplier) return SupplierName;
                return string.Empty;
            }
        }
        #endregion

        #region BacchusBusinessBase Overrides

        /// <summary>It is called after the data has been retreived from the database.</summary>
        protected override void AfterFetch()
        {
            // Fetched rows do not carry an object ID, so it is rebuilt the same way as in the
            // constructors; otherwise GetServerObject could not match this trainer.
            SetID(mPersonID > -1? mPersonID : mSupplierID);
            base.AfterFetch();
        }

        /// <summary>To provide the parameters for the select, insert and delete stored procedures.</summary>
		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if(updateType == BusinessBaseUpdateType.Delete)
            {
                ArrayList paramArrayList = new ArrayList();
                // A select is keyed on the template and both trainer IDs, with -1 passed for the
                // kind of trainer that is not in use.
                paramArrayList.Add(ConnectionFactory.GetParameter("@EventTemplateID", this.ParentID, -1, "Sql"));
                paramArrayList.Add(ConnectionFactory.GetParameter("@PersonID", this.PersonID, -1, "Sql"));
                paramArrayList.Add(ConnectionFactory.GetParameter("@SupplierID", this.SupplierID, -1, "Sql"));
                return (IDataParameter[])paramArrayList.ToArray(typeof(IDataParameter));		
			}
			else
				return base.GetParametersCollection(updateType);
		}
        #endregion

        #region System Methods

        /// <summary>To retrieve the corresponding server-side object of this client-side object.</summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // Matches on ID alone, so a person and a supplier with the same number would collide.
            return parentServerObject == null ? null : (parentServerObject as TrainingEventTemplate).Trainers.ItemByID(ID);
        }

        #endregion

        #region Factory Methods

        internal static TrainingEventTemplateTrainer NewTrainingEventTemplateTrainer(ROPerson fromPerson)
        {
            return new TrainingEventTemplateTrainer(fromPerson);
        }
        
        internal static TrainingEventTemplateTrainer NewTrainingEventTemplateTrainer(ROSupplier fromSupplier)
        {
            return new TrainingEventTemplateTrainer(fromSupplier);
        }

        internal static TrainingEventTemplateTrainer GetTrainingEventTemplateTrainer(SafeDataReader reader)
		{
            TrainingEventTemplateTrainer returnValue = new TrainingEventTemplateTrainer();
			returnValue.Fetch(reader);
			return returnValue;
		}

        #endregion
        
        #region Pseudo Equality
        
        /// <summary>To determine one if this class object is equals to another object.</summary>
        public override bool Equals(object obj)
        {
            // Return false if obj is null, or if it doesnt have the same type.
            if (obj == null || !obj.GetType().Equals(this.GetType()))
                return false;

            // Equality uses only the two trainer IDs; the parent template and the names do not
            // take part.
            TrainingEventTemplateTrainer compareTo = obj as TrainingEventTemplateTrainer;
            return mPersonID == compareTo.mPersonID && mSupplierID == compareTo.mSupplierID;
        }

        /// <summary>To provide a hash code for this class object.</summary>
        public override int GetHashCode()
        {
            // Built from the same two IDs as Equals, for example
            // "TrainingEventTemplateTrainer/12/-1", so equal objects hash the same.
            return (GetType().Name + "/" + PersonID.ToString() + "/" + SupplierID.ToString()).GetHashCode();
        }

        #endregion
        
        #region Display Members

        /// <summary>To get the friendly name of this class object.</summary>
        public override string FriendlyName
        {
            get { return Name; }
        }
        #endregion

        #region Authorization

        /// <summary>To apply any user security checks, for this business object instance.</summary>
        protected override void ApplySecurity()
        {
            base.ApplySecurity();

            // Viewing is always allowed after the base checks, whatever those decided.
            mCanView = true;
        }

        #endregion
    }
}
