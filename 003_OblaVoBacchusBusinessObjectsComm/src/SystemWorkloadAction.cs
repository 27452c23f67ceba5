/*
 * A business object that records a workload entry made of a description, a search condition and a
 * module. Objects are only ever created new and inserted: saving one that is already saved does
 * nothing, and there is no fetch. The insert runs in its own transaction and calls a procedure
 * whose name is built from the module. For example, Audits gives "InsertNewAuditWorkload", and the
 * ID the procedure returns replaces the one given by the session. The condition is serialized to
 * text for the @SearchCriteria parameter.
 */
using System;
using System.Data;
using System.Collections;
using CSLA;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable]
	public class SystemWorkloadAction : BacchusBusinessBase
	{
        /* attributes */
        private string mDescription = string.Empty;
	    /// <summary>
	    /// Stays null until it is set.
	    /// </summary>
	    private Condition mSearchCondition = null;
        private ModuleKey mModuleKey = ModuleKey.None;

		#region Constructors
		private SystemWorkloadAction()
		{
			/* require use of factory methods */
		}

		private SystemWorkloadAction(int ID) : this()
		{
			SetID(ID);
		}
		#endregion

		#region Public Properties
		public string Description
		{
			get { return mDescription;}
			set 
			{ 
				// Marks dirty and notifies only when the value really changes.
				if (value != mDescription) 
				{
					mDescription = value;
					MarkDirtyNotify("Description", mDescription);
				}
			}
		}

        public OblaVo.Filters.Conditions.Condition SearchCondition
        {
            get
            {
                return mSearchCondition;
            }
            set
            {
                // This compares references: assigning a different but equal condition still marks
                // dirty, while assigning the same instance does not.
                if ((object)value != (object)mSearchCondition)
                {
                    mSearchCondition = value;
                    MarkDirtyNotify("SearchCondition", mSearchCondition);
                }
            }
        }

        public ModuleKey ModuleKey
        {
            get
            {
                return mModuleKey;
            }
            set
            {
                if (value != mModuleKey)
                {
                    mModuleKey = value;
                    MarkDirtyNotify("ModuleKey", mModuleKey);
                }
            }
        }

        /// <summary>
        /// Turns the module key into the word used in the procedure name: People stays "People",
        /// and None or any unlisted value gives "", which makes "InsertNewWorkload".
        /// </summary>
        private string Module
        {
            get
            {
                switch (mModuleKey)
                {
                    case ModuleKey.Incidents:
                        return "Incident";
                    case ModuleKey.Audits:
                        return "Audit";
                    case ModuleKey.Customers:
                        return "Customer";
                    case ModuleKey.Documents:
                        return "Document";
                    case ModuleKey.People:
                        return "People";
                    case ModuleKey.None:
                    default:
                        return "";
                }
            }
        }
		#endregion

		#region Factory Methods
		/// <summary>
		/// Create a new instance.
		/// </summary>
		public static SystemWorkloadAction NewSystemWorkloadAction()
		{
            // This ID holds until the insert returns the stored ID.
            return new SystemWorkloadAction(Session2.NewID);
		}
		#endregion

		#region Data Access
		/// <summary>
		/// Only new objects are written; for objects already saved the call has no effect.
		/// </summary>
		protected internal override void DoDataPortalUpdate(UpdateEventArgs args)
		{
			if (IsNew)
			{
				// do the insert
				using (IDbConnection connection = CreateConnection())
				{
					connection.Open();
					try
					{
						// The transaction is kept on args so that DoInsertUpdate's ExecuteScalar
						// runs inside it through args.Transaction.
						args.mTransaction = connection.BeginTransaction(UpdateTransactionIsolationLevel);

						AdoHelper helper = AdoHelper.CreateHelper(Provider);
						DoInsertUpdate(helper, args);

						// MarkOld comes after Commit, so if Commit throws the object stays new
						// and the next save inserts it again.
						args.mTransaction.Commit();
						MarkOld();
					}
					finally
					{
						// The connection is closed in finally, whether the commit worked or not.
						connection.Close();
					}
				}
			}
		}

		/// <summary>
		/// Do the insert update is a method of pulling out common code when we cannot pass an 
		/// object by reference (ex. Insert()). It also provides a little more flexibility.
		/// </summary>
		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
            string sProcName =  String.Format("InsertNew{0}Workload", Module);
			// The scalar result is taken as the new int ID; when it is null the session-assigned
			// ID stays.
			object newID = helper.ExecuteScalar(args.Transaction, sProcName, GetParametersCollection(BusinessBaseUpdateType.Insert));
			if (newID != null)
			{
				SetID((int)newID);
			}
        }

        /// <summary>
        /// Gives the same two parameters for any updateType; the module key only chooses the
        /// procedure and is not sent.
        /// </summary>
        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            ArrayList parameters = new ArrayList();

            parameters.Add(ConnectionFactory.GetParameter("@Description", mDescription, String.Empty));
            parameters.Add(ConnectionFactory.GetParameter("@SearchCriteria", ConditionUtils.SerializeCondition(mSearchCondition), String.Empty));

            return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
        }

		#endregion

		#region Overridden Protected Methods
		/// <summary>
		/// The criteria carry the current ID, which replaces the field's -1 default.
		/// </summary>
		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(ID);
		}

		#endregion

		#region Criteria
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public int mID = -1;
			public Criteria(int ID) : base(typeof(SystemWorkloadAction))
			{
				mID = ID;
			}
		}
		#endregion

		#region Overridden Protected Members
		protected override void ReFetch()
		{
		}

		/// <summary>
		/// The friendly name is the numeric ID as text.
		/// </summary>
		public override string FriendlyName
		{
			get { return ID.ToString(); }
		}

		#endregion
	}
}
