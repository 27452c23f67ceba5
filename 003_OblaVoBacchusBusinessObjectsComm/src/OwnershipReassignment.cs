/*
 * Reassigns ownership of records from one person ID (OldId) to another (NewId) through a list of
 * actions, each built from a filter condition, metadata path, title and module. A caller queues
 * actions with Add and then calls the public Save, which runs the private Save through a
 * delegate's BeginInvoke and hands the object to the session's SaveObject. DataPortal_Update does
 * the work: it first fills each action's record IDs from its SQL, then for each action it reports
 * progress, saves, resolves display names, writes audit entries and inserts OldId into
 * ArchivedUsersToBeProcessed. Finally it passes a unit of work to the message trigger client, and
 * DoSaveCompleted gives the completion callback either the result or the exception.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Runtime.Remoting.Messaging;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    using CSLA;

    using OblaVo.Bacchus.BusinessObjects.CommonTypes;
    using OblaVo.Bacchus.BusinessObjects.Security;
    using OblaVo.Bacchus.DataAccess;
    using OblaVo.Bacchus.Messaging.ServerInterface;
    using OblaVo.Bacchus.Security.Common;
    using OblaVo.Bacchus.ServiceClient;
    using OblaVo.QueryBuilder;
    using OblaVo.Utilities.ThreadUtils;

    using Field = QueryBuilder.Field;
    using IProgress = Utilities.IProgress;

    [Serializable]
    public class OwnershipReassignment
    {
        /// <summary>
        /// Full names keyed by person ID, kept for the life of the object so that ResolvePerson
        /// queries each ID at most once; a null name from the query is cached as well.
        /// </summary>
        Dictionary<int, string> mPersonCache = new Dictionary<int, string>();
        /// <summary>
        /// Actions run in the order they were added; only the public constructor creates this list.
        /// </summary>
        private List<OwnershipReassignmentAction> mOwnershipActions;

        /// <summary>
        /// Set by the private Save from the event args; null means no progress reporting, and every
        /// progress call and the cancellation test check for it.
        /// </summary>
        private IProgress mProgress;

        #region Data

        /// <summary>
        /// Matches the private Save so that it can be started with BeginInvoke and recovered in
        /// DoSaveCompleted through AsyncResult.AsyncDelegate.
        /// </summary>
        private delegate OwnershipReassignment SaveDelegate(OwnershipReassignmentEventArgs args);

        #endregion

        #region Constructors

        public OwnershipReassignment(int oldId, int newId, string reason)
        {
            mOwnershipActions = new List<OwnershipReassignmentAction>();
            OldId = oldId;
            NewId = newId;
            Reason = reason;
        }

        protected OwnershipReassignment()
        {
        }

        #endregion

        #region Properties

        public int OldId { get; set; }

        public int NewId { get; set; }

        public virtual string Reason { get; set; }

        #endregion

        /// <summary>
        /// Only queues the action; no database work happens until Save, when
        /// ResolveActionsFromFilter turns the filter into record IDs.
        /// </summary>
        public void Add(Filters.Conditions.Condition filterCondition, string metaDataPath, Field countField, string title,
            ModuleKey moduleKey, string recordColumnName)
        {
            mOwnershipActions.Add(new OwnershipReassignmentAction(
                filterCondition, metaDataPath, countField, title, moduleKey, recordColumnName));
        }

        #region Public Methods

        public virtual IEnumerable<OwnershipReassignmentAction> OwnershipActions
        {
            get
            {
                return mOwnershipActions;
            }
        }

        #endregion

        #region Server Methods

        protected void DataPortal_OnDataPortalInvoke(DataPortalEventArgs args)
        {
        }

        protected void DataPortal_OnDataPortalInvokeComplete(DataPortalEventArgs args)
        {
        }

        protected void DataPortal_Update()
        {
            var connInfo = ApplicationServerClientProxy.DefaultInstance().
                GetConnection(IdentityUtils.GetCurrentUserConnectionID());
            // IDs must be resolved before the loop, because Save, the name lookup and the audit
            // all walk each action's IDs.
            ResolveActionsFromFilter(connInfo);

            InitializeProgress();
            // Starts at 0, so with three actions the progress positions reported are 0, 1 and 2
            // against a total of 3.
            int position = 0;
            mOwnershipActions.ForEach(item =>
                {
                    // This return leaves only the lambda for the current action; ForEach still
                    // visits the rest, which skip in the same way, and the unit of work below is
                    // still processed.
                    if (mProgress != null && mProgress.Cancelled)
                    {
                        return;
                    }
                    UpdateProgress(item.Title, position++);
                    item.Save(OldId, NewId, connInfo);

                    // Runs over every action on each pass, not just the current one; after the
                    // first pass the title tokens are already replaced, so later passes leave
                    // titles as they are.
                    RelsolveFriendlyNames(connInfo);

                    InsertAuditLogEntry(item);

                    IDbConnection conn = ConnectionFactory.GetConnection(
                        connInfo.ConnectionString, connInfo.DBType);
                    conn.Open();
                    try
                    {
                        // Runs once per action, so a list of three actions inserts OldId three
                        // times.
                        string identityTableInsert = "INSERT INTO ArchivedUsersToBeProcessed VALUES(" + OldId + ")";
                       GotDotNet.ApplicationBlocks.Data.AdoHelper adoHelper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(connInfo.Provider);
                        adoHelper.ExecuteScalar(conn,
                            CommandType.Text, identityTableInsert);
                    }
                    finally
                    {
                        conn.Close();
                    }
                });
            var unitOfWork = new BacchusBusinessBaseUnitOfWork(this);
            ProcessUnitOfWork(unitOfWork);
        }

        /// <summary>
        /// Saves the reassignment asynchronously.
        /// </summary>
        /// <returns>The result of the asynchronous save.</returns>
        public IAsyncResult Save(IProgress progress, EventHandler<OwnershipReassignmentCompletedEventArgs> 
            completionCallback)
        {
            var args = new OwnershipReassignmentEventArgs(progress, completionCallback);
            // Returns at once while the private Save runs on a thread-pool thread; args travels as
            // AsyncState so DoSaveCompleted can find the callback and the result.
            return new SaveDelegate(Save).BeginInvoke(args, DoSaveCompleted, args);
        }

        private OwnershipReassignment Save(OwnershipReassignmentEventArgs args)
        {
            mProgress = args.Progress;
            // The as cast gives null if SaveObject returns anything other than an
            // OwnershipReassignment.
            args.Result = OblaVo.CSLAUtils.Session.Session2.Instance().SaveObject(this) as OwnershipReassignment;
            return args.Result;
        }

        private static void DoSaveCompleted(IAsyncResult asyncResult)
        {
            var ar = (AsyncResult)asyncResult;
            var saveDelegate = (SaveDelegate)ar.AsyncDelegate;
            var args = (OwnershipReassignmentEventArgs)asyncResult.AsyncState;
            OwnershipReassignment result = null;
            Exception exception = null;

            try
            {
                // EndInvoke rethrows any exception from the private Save; it is caught here and
                // handed to the callback as the error rather than thrown on the pool thread.
                saveDelegate.EndInvoke(asyncResult);
                result = args.Result;
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            // The callback gets a null sender, and the cancelled flag is always false even when
            // progress was cancelled.
            ThreadUtils.ProcessDelegate(args.CompletionCallback, 
				null,new object[] { null, new OwnershipReassignmentCompletedEventArgs(result, exception, false)});			
        }

        private static void ProcessUnitOfWork(BacchusBusinessBaseUnitOfWork unitOfWork)
        {
            // When the message trigger client is disabled no unit of work is sent.
            if (!OblaVo.Bacchus.Messaging.ServiceClient.MessageTriggerClient.Instance().Enabled)
            {
                return;
            }

            ServicedConnectionInfo connInfo = ApplicationServerClientProxy.DefaultInstance().
                GetConnection(IdentityUtils.GetCurrentUserConnectionID());

            // Built from the same current-user connection ID as the data connection, plus the
            // user's culture.
            OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo conn =
                new OblaVo.Bacchus.Messaging.ServerInterface.ConnectionInfo(IdentityUtils.GetCurrentUserConnectionID(), connInfo.ConnectionString,
                                   connInfo.Provider,
                                   connInfo.DBType, IdentityUtils.GetCurrentuserCulture());

            Messaging.ServiceClient.MessageTriggerClient.Instance().ProcessUnitOfWork(
                System.Threading.Thread.CurrentPrincipal, conn, unitOfWork);
        }

        #endregion

        #region Implementation

        private void ResolveActionsFromFilter(ServicedConnectionInfo currentConnectionInfo)
        {
            // Each row of the action's query adds the integer in its first column as a record ID.
            mOwnershipActions.ForEach(actionToResolve =>
                {
                    string sql = actionToResolve.BuildSql();
                    ExecuteReaderSql(sql,
                         reader => { actionToResolve.AddRecordId(reader.GetInt32(0)); }
                        , currentConnectionInfo);
                });
        }

        private void InitializeProgress()
        {
            // An OperationException from the progress object is ignored, so a failure to report
            // progress does not stop the save.
            try
            {
                if (mProgress != null)
                {
                    mProgress.InitializeProgress(mOwnershipActions.Count);
                }
            }
            catch (Belikov.GenuineChannels.OperationException)
            {

            }
        }

        private void UpdateProgress(string progressText, int progress)
        {
            try
            {
                if (mProgress != null)
                {
                    var result = mProgress.UpdateProgress(progressText, progress);
                }
            }
            catch (Belikov.GenuineChannels.OperationException) { }
        }

        #endregion

        #region Auditing

        private void InsertAuditLogEntry(IReassignAction action)
        {
            var auditLogger = new OwnershipReassignmentAuditLogger(IdentityUtils.GetCurrentUserConnectionID());
            // If the audit logger is not installed, nothing is logged for any action.
            if (!auditLogger.Installed) return;

            foreach (int recordId in action.IDs)
            {
                // Each successfully reassigned record gets its own begin and commit around one log
                // entry; failed records are not logged.
                if (action.ReassignmentSuccessful(recordId))
                {
                    auditLogger.BeginTransaction();
                    DoInsertAuditLogEntry(recordId, action, auditLogger);
                    auditLogger.CommitTransaction();
                }
            }
        }

        private void DoInsertAuditLogEntry(
            int recordId,
            IReassignAction action,
            OwnershipReassignmentAuditLogger auditLogger)
        {
            auditLogger.PopulateLogEntry(recordId, action, Reason,
                SecurableObjectType.OwnershipReassignmentModuleObject);
        }

        /// <summary>
        /// Looks in the cache first; otherwise reads FullName for the ID in a read-committed
        /// transaction that is rolled back in the finally block, since it only reads, and caches
        /// the name before returning it.
        /// </summary>
        private string ResolvePerson(int id, ServicedConnectionInfo currentConnectionInfo)
        {
            string result;
            if (mPersonCache.TryGetValue(id, out result))
            {
                return result;
            }
            IDbConnection conn = ConnectionFactory.GetConnection(
                                    currentConnectionInfo.ConnectionString, currentConnectionInfo.DBType);
            conn.Open();
            IDbTransaction transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);
            try
            {
                string query = string.Format("SELECT [FullName] FROM [Person] WHERE [ID] = {0}", id);
                string name = (string)GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(
                    currentConnectionInfo.Provider).ExecuteScalar(transaction,
                    CommandType.Text, query);

                mPersonCache.Add(id, name);
                return name;
            }
            finally
            {
                transaction.Rollback();
                transaction.Dispose();
                conn.Close();
            }
        }

        private void RelsolveFriendlyNames(ServicedConnectionInfo currentConnectionInfo)
        {
            ICustomizationServer customisationServerInstance = ApplicationServerClientProxy.DefaultInstance().GetCustomizationServer();
            
            var auditLogger = new OwnershipReassignmentAuditLogger(IdentityUtils.GetCurrentUserConnectionID());
            // Returns only when both the audit logger is missing and messaging is disabled,
            // because either of them uses the names and titles.
            if (!auditLogger.Installed && !OblaVo.Bacchus.Messaging.ServiceClient.MessageTriggerClient.Instance().Enabled)
                return;
            mOwnershipActions.ForEach(item =>
            {
                // Each {token} in the title is replaced by the label the customization server
                // returns for that token in the user's culture; for "{Contacts} owner" the token
                // passed is "Contacts" and the rest of the text is kept.
                item.Title = System.Text.RegularExpressions.Regex.Replace(item.Title, @"{(?<token>[^}]*)}",
                match => customisationServerInstance.GetLabel(IdentityUtils.GetCurrentUserSessionID(), 
                    match.Result("${token}"), IdentityUtils.GetCurrentuserCulture(), false));
                foreach (int recordId in item.IDs)
                {

                    if (item.ReassignmentSuccessful(recordId))
                    {
                        // Derived from the action's metadata path, so it is the same for every
                        // record of one action.
                        string tableName = GetTableName(item.MetaDataPath);
                        try
                        {
                            var friendlyNameFetcher =
                                Ownership_Reassignment.FriendNameFetcherFactory.CreateFetcher(
                                    tableName,
                                    recordId);
                            // A null fetcher means the table has no friendly-name support, so that
                            // record gets no names and From and To stay as they were.
                            if (friendlyNameFetcher != null)
                            {
                                item.AddFriendlyNames(recordId, friendlyNameFetcher);
                                // From and To are the same for every record; after the first call
                                // both come from the person cache.
                                item.FromValue = ResolvePerson(OldId, currentConnectionInfo);
                                item.ToValue = ResolvePerson(NewId, currentConnectionInfo);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Builds SQL for the metadata path rooted at its first dot-separated segment, finds the
        /// first alias such as N1 in "N1.[Col]", then takes the bracketed name just before that
        /// alias; for "[Account] N1" the result is "Account", and with no match the result is an
        /// empty string.
        /// </summary>
        private static string GetTableName(string metaDataPath)
        {
            string[] parts = metaDataPath.Split('.');
            string snippet = SQLBuilder.BuildSql(parts[0], null, new[] { metaDataPath });

            const string matchTableReferenceRegEx = @"(N\d+)\.\[(\w*)]";
            const string matchTableReferenceSelectRegEx = @"\[(\w*)]\W*{0}";

            Match match = Regex.Match(snippet, matchTableReferenceRegEx);
            Match selectMatch = Regex.Match(snippet, string.Format(matchTableReferenceSelectRegEx, match.Groups[1].Value));

            string tableName = selectMatch.Groups[1].Value;
            return tableName;
        }

        /// <summary>
        /// Opens its own connection and read-committed transaction, calls action once per row, then
        /// closes the reader, rolls back and closes the connection in finally blocks, so this runs
        /// even if action throws.
        /// </summary>
        protected static void ExecuteReaderSql(string sql, Action<IDataReader> action,
            ServicedConnectionInfo currentConnectionInfo)
        {
               IDbConnection conn = ConnectionFactory.GetConnection(
                                    currentConnectionInfo.ConnectionString,
                            currentConnectionInfo.DBType);
            conn.Open();
            IDbTransaction transaction = conn.BeginTransaction(IsolationLevel.ReadCommitted);

            try
            {
                GotDotNet.ApplicationBlocks.Data.AdoHelper helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(
                    currentConnectionInfo.Provider);
                IDataReader reader = helper.ExecuteReader(transaction, CommandType.Text, sql);
                try
                {
                    while (reader.Read())
                    {
                        action(reader);
                    }
                }
                finally
                {
                    reader.Close();
                }
            }
            finally
            {
                transaction.Rollback();
                transaction.Dispose();
                conn.Close();
            }
        }

        #endregion
    }

    /// <summary>
    /// Carries the progress object and completion callback into the background save and carries the
    /// saved object back out in Result.
    /// </summary>
    [Serializable]
    public class OwnershipReassignmentEventArgs : EventArgs
    {
        public OwnershipReassignmentEventArgs(IProgress progress,
            EventHandler<OwnershipReassignmentCompletedEventArgs> completionCallback)
        {
            Progress = progress;
            CompletionCallback = completionCallback;
        }

        public EventHandler<OwnershipReassignmentCompletedEventArgs> CompletionCallback { get; private set; }

        public IProgress Progress { get; private set; }

        public OwnershipReassignment Result { get; set; }

        public bool Cancel { get; set; }
    }

    /// <summary>
    /// Completion arguments for the callback: ActionList is the saved object or null, and the error
    /// comes from the base class.
    /// </summary>
    [Serializable]
    public class OwnershipReassignmentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        public OwnershipReassignmentCompletedEventArgs(OwnershipReassignment actionList, Exception error, bool cancel)
            : base(error, cancel, null)
        {
            ActionList = actionList;
        }

        public OwnershipReassignment ActionList { get; private set; }
    }
}
