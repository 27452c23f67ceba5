using System;
using System.Collections;
using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
	/// One row of the Deputy table: the user account (DeputorID) lets another person (DeputeeID)
	/// use one of its commands between StartDate and EndDate.
	/// </summary>
	[Serializable]
	public class Deputy : BacchusBusinessBase
	{
		private int mDeputorID = -1;
		private int mDeputeeID = -1;
		private SecurableCommandID mSecurableCommandID = SecurableCommandID.None;
		private int mSecurableObjectTypeID = -1;
		/// <summary>
		/// With CSLA SmartDate, true makes an empty start date the earliest date and false makes an
		/// empty end date the latest. A blank date therefore leaves the range open at that end.
		/// </summary>
		private SmartDate mStartDate = new SmartDate(true);
		private SmartDate mEndDate = new SmartDate(false);

		private Deputy()
		{
			MarkAsChild();
		}

		public int DeputorID
		{
			get { return mDeputorID; }
		}

		public int DeputeeID
		{
			get { return mDeputeeID; }
			set
			{
				if (value != mDeputeeID)
				{
					mDeputeeID = value;
					MarkDirtyNotify("DeputeeID", mDeputeeID);
				}
			}
		}

		public SecurableCommandID SecurableCommandID
		{
			get { return mSecurableCommandID; }
			set
			{
				if (value != mSecurableCommandID)
				{
					mSecurableCommandID = value;
					MarkDirtyNotify("SecurableCommandID", mSecurableCommandID);
				}
			}
		}

		public int SecurableObjectTypeID
		{
			get { return mSecurableObjectTypeID; }
			set
			{
				if (value != mSecurableObjectTypeID)
				{
					mSecurableObjectTypeID = value;
					MarkDirtyNotify("SecurableObjectTypeID", mSecurableObjectTypeID);
				}
			}
		}

		public string StartDate
		{
			get { return mStartDate.Text; }
			set
			{
				if (value != mStartDate.Text)
				{
					mStartDate.Text = value;
					MarkDirtyNotify("StartDate", mStartDate);
				}
			}
		}

		public string EndDate
		{
			get { return mEndDate.Text; }
			set
			{
				if (value != mEndDate.Text)
				{
					mEndDate.Text = value;
					MarkDirtyNotify("EndDate", mEndDate);
				}
			}
		}

		public override string FriendlyName
		{
			get { return ID.ToString(); }
		}

		internal static Deputy NewDeputy()
		{
			Deputy deputy = new Deputy();
			// A new deputy takes its ID from Session2.NewID, not from the database.
			deputy.SetID(Session2.NewID);
			return deputy;
		}

		internal static Deputy GetDeputy(SafeDataReader reader)
		{
			Deputy deputy = new Deputy();
			deputy.SetID(reader.GetInt32("ID"));
			deputy.mDeputorID = reader.GetInt32("DeputorID");
			deputy.mDeputeeID = reader.GetInt32("DeputeeID");
			deputy.mSecurableCommandID = (SecurableCommandID)reader.GetInt32("SecurableCommandID");
			deputy.mSecurableObjectTypeID = reader.GetInt32("SecurableObjectTypeID");
			// These use the same empty flags as the field defaults, so a null column reads back as
			// an open end.
			deputy.mStartDate = reader.GetSmartDate("StartDate", true);
			deputy.mEndDate = reader.GetSmartDate("EndDate", false);
			deputy.mOID = deputy.ID;
			// Marked old so the next save runs a modify, not an insert.
			deputy.MarkOld();
			return deputy;
		}

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// The deputising account is the one saving its deputies.
			mDeputorID = args.Parent.ID;
			// DeputorID has no setter and is written only here, so a deputy saved by modify keeps
			// the DeputorID it was read with.
			base.DoInsertUpdate(helper, args);
		}

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			// A non-null parent that is not a UserAccount makes the cast throw.
			return parentServerObject == null ? null : ((UserAccount)parentServerObject).Deputys.ItemByID(ID);
		}

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if (updateType == BusinessBaseUpdateType.Delete)
			{
				return base.GetParametersCollection(updateType);
			}
			ArrayList parameters = new ArrayList();
			if (updateType == BusinessBaseUpdateType.Modify)
			{
				// @ID is sent only for a modify. An insert sends the fields without it, and a
				// delete uses the base parameters.
				parameters.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
			}
			parameters.Add(ConnectionFactory.GetParameter("@DeputorID", mDeputorID, -1));
			parameters.Add(ConnectionFactory.GetParameter("@DeputeeID", mDeputeeID, -1));
			parameters.Add(ConnectionFactory.GetParameter("@SecurableObjectTypeID", mSecurableObjectTypeID, -1));
			parameters.Add(ConnectionFactory.GetParameter("@SecurableCommandID", (int)mSecurableCommandID, -1));
			// An empty SmartDate goes to the database as DBNull through DBValue.
			parameters.Add(ConnectionFactory.GetParameter("@StartDate", mStartDate.DBValue));
			parameters.Add(ConnectionFactory.GetParameter("@EndDate", mEndDate.DBValue));
			return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
		}

		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(ID);
		}

		/// <summary>
		/// Does nothing, because a deputy is not reloaded on its own.
		/// </summary>
		protected override void ReFetch()
		{
		}

		[Serializable]
		private class Criteria : CriteriaBase
		{
			public int mID;

			public Criteria(int id) : base(typeof(Deputy))
			{
				mID = id;
			}
		}
	}

	/// <summary>
	/// The deputies a user account has named; saved with the account.
	/// </summary>
	[Serializable]
	public class DeputyCollection : BacchusBusinessCollectionBase
	{
		private DeputyCollection()
		{
			AllowSort = true;
			AllowFind = true;
			MarkAsChild();
		}

		public Deputy this[int index]
		{
			get { return List[index] as Deputy; }
		}

		public Deputy AddNewDeputy()
		{
			Deputy deputy = Deputy.NewDeputy();
			List.Add(deputy);
			return deputy;
		}

		internal static DeputyCollection NewDeputyCollection()
		{
			return new DeputyCollection();
		}

		internal static DeputyCollection GetDeputyCollection(UserAccount parent)
		{
			DeputyCollection deputies = new DeputyCollection();
			deputies.Fetch(parent);
			return deputies;
		}

		private void Fetch(UserAccount parent)
		{
			using (IDbConnection cn = CreateConnection())
			{
				cn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					// Only the deputies this account has named are loaded, matched on DeputorID.
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(cn, CommandType.Text,
						"SELECT ID, DeputorID, DeputeeID, SecurableObjectTypeID, SecurableCommandID, StartDate, EndDate FROM Deputy WHERE DeputorID = @DeputorID",
						ConnectionFactory.GetParameter("@DeputorID", parent.ID))))
					{
						while (reader.Read())
						{
							List.Add(Deputy.GetDeputy(reader));
						}
					}
				}
				finally
				{
					cn.Close();
				}
			}
		}
	}
}
