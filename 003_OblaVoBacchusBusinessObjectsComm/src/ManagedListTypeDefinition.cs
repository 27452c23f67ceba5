/*
 * Stores the UseSearch flag of one managed list type. SetUseSearch saves a new instance through
 * Session2, which runs DataPortal_Update, and returns the flag the database reports back.
 */
using System;
using System.Data;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class ManagedListTypeDefinition : CommandBase
	{
		#region variables

        private bool mUseSearch;
	    private string mListType = string.Empty;

		#endregion

		#region constructors

        /// <summary>
        /// Private, so SetUseSearch is the only way to create an instance.
        /// </summary>
        private ManagedListTypeDefinition(string listType, bool useSearch)
        {
            mListType = listType;
            mUseSearch = useSearch;
        }

		#endregion

        #region public methods

        public static bool SetUseSearch(string managedListTypeName, bool useSearch)
        {
            return ((ManagedListTypeDefinition)Session2.Instance().SaveObject(new ManagedListTypeDefinition(managedListTypeName, useSearch))).mUseSearch;
        }

        #endregion

        #region DataPortal methods

        protected override void DataPortal_Update()
        {
            OblaVo.Bacchus.Security.Common.ServicedConnectionInfo connectionInfo = ApplicationServerClientProxy.DefaultInstance().GetConnection(IdentityUtils.GetCurrentUserConnectionID());

            IDbConnection conn = ConnectionFactory.GetConnection(connectionInfo.ConnectionString, connectionInfo.DBType);

            conn.Open();

            // A RepeatableRead transaction wraps the single procedure call. Any exception rolls it
            // back and rethrows, and the connection is closed either way.
            IDbTransaction trans = conn.BeginTransaction(IsolationLevel.RepeatableRead);

            try
            {
                AdoHelper helper = AdoHelper.CreateHelper(connectionInfo.Provider);

                // The procedure's scalar result replaces mUseSearch, so the caller gets the stored
                // value, not necessarily the requested one.
                mUseSearch = (bool)helper.ExecuteScalar(trans, "UpdateManagedListTypeDefinition", mListType, mUseSearch);

                trans.Commit();
            }
            catch (Exception)
            {
                trans.Rollback();
                throw;
            }
            finally
            {
                conn.Close();
            }
        }

        #endregion
    }
}
