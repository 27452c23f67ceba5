/*
 * Person-derived business object that holds AcademyID and LastAcademySyncDate and writes them back
 * through the UpdateUserSyncByPK stored procedure. Instances are fetched through Session2 by ID or
 * built from a reader row. Two static helpers run stored procedures directly on an XPO session
 * chosen by Session2.Location. On insert and modify it defers to PersonBase and then records a
 * UserSync event. ApplySecurity reads permissions for the calling thread's BacchusIdentity.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CSLA;
using CSLA.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Xpo.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Security.Common;
using System.Threading;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.People
{
	[Serializable()]
    public class UserSync : PersonBase
	{
        #region " Factory Methods "
        /// <summary>
        /// Because of the as cast, this returns null rather than throwing if the session hands back
        /// an object that is not a UserSync.
        /// </summary>
        public static UserSync GetUserSync(int ID)
        {
            Session2 session = Session2.Instance();
            return session.GetObject(new DefaultCriteria(ID, typeof(UserSync))) as UserSync;
        }

        /// <summary>
        /// Always passes textBased as false, so Fetch takes the FetchViaIndex branch.
        /// </summary>
        internal static UserSync GetUserSync(SafeDataReader reader)
        {
            UserSync obj = new UserSync();
            obj.Fetch(reader, false);
            return obj;
        }

        #endregion

        #region " SprocSupport Methods "

        public static void BulkUpdatePersonNoAcademy(string userSyncList)
        {
            // GetSession is an instance method because its server branch reads ConnectionID, so a
            // throwaway instance is created just to pick the session.
            UserSync dummy = new UserSync();
            Session session = dummy.GetSession();

            session.ExecuteSproc("BulkUpdatePersonWithNoAcademyAccount", new OperandValue(userSyncList));
        }

        public static void UpdateUserSyncByPK(int personId, int academyId, DateTime lastAcademySyncDate)
        {
            UserSync dummy = new UserSync();
            Session session = dummy.GetSession();

            session.ExecuteSproc("UpdateUserSyncByPK", new OperandValue(personId), new OperandValue(academyId), new OperandValue(lastAcademySyncDate));
        }


        #endregion

        #region " Private interface "

        /// <summary>
        /// A Location of 'client', in any letter case, gets a client session with a null argument.
        /// Any other value gets a server session for this object's ConnectionID.
        /// </summary>
        private Session GetSession()
        {
            Session ses;
            if (Session2.Location.Equals("client", StringComparison.InvariantCultureIgnoreCase))
            {
                ses = XpoClientSession.CreateSession(null);
            }
            else
            {
                ses = XpoServerSession.CreateSession(ConnectionID);
            }

            return ses;

        }

        #endregion

        #region " Data Access "

        protected override void Fetch(SafeDataReader reader, bool textBased)
		{
            if (textBased)
                this.FetchViaColumnNames(reader);
            else
                FetchViaIndex(reader);

            // AfterFetch runs after either branch, so both read paths finish the same way.
            AfterFetch();

        }

        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// The base insert runs first; the 'Added' event is added to args only after it returns
			// without throwing.
			base.DoInsertUpdate(helper, args);
			args.AddEvent("UserSync","Added");
		}

		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			base.DoModifyUpdate(helper, args);
			args.AddEvent("UserSync","Updated");
		}
		#endregion

        protected override void ApplySecurity()
        {
            SecurityClient sc = SecurityClient.GetInstance();
            // The cast throws InvalidCastException if the thread's identity is not a
            // BacchusIdentity.
            BacchusIdentity bi = (BacchusIdentity)Thread.CurrentPrincipal.Identity;
            ExtendedSecurityInfo = sc.GetInstanceSpecificPermissions(bi.SessionID, this, SecurableObjectType.UserSync, bi.UserID, this.ID);
            this.mCanView = sc.CanView(bi.SessionID, this, SecurableCommandID.UserSync_View);
        }


        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            // Inserts use PersonBase's parameters unchanged. For other update types the list holds
            // only these sync fields, with @ID placed first for Modify.
            if (updateType == BusinessBaseUpdateType.Insert)
                return base.GetParametersCollection(updateType);


            System.Collections.ArrayList parameters = new System.Collections.ArrayList();

            if (updateType == BusinessBaseUpdateType.Modify)
                parameters.Add(ConnectionFactory.GetParameter("@ID", ID, -1));

            parameters.Add(ConnectionFactory.GetParameter("@AcademyID", mAcademyID, -1));
            parameters.Add(ConnectionFactory.GetParameter("@LastAcademySyncDate", mLastAcademySyncDate.DBValue, string.Empty));

            return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
        }

        #region " Query Parameters "

        protected override string UpdateSProcName
        {
            get { return "UpdateUserSyncByPK"; }
        }

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.UserSync; }
        }

        protected override ModuleKey Module
        {
            get { return ModuleKey.People; }
        }

        #endregion
    }
}
