using System;
using OblaVo.Bacchus.BusinessObjects.Security;
using System.Collections.Generic;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;


namespace OblaVo.Bacchus.ServiceClient
{
    /// <summary>
    /// This Class realizes the link between the client and the remote metadata server
    /// Implements Dispose Pattern
    /// </summary>
    public class MetadataClient : IDisposable
    {
        #region singleton implementation

        //load on demand singleton
        private static volatile MetadataClient instance;
        private static object padlock = new object();

        public static MetadataClient GetInstance()
        {
            // Unlocked first check keeps the common path lock-free; volatile makes a fully built
            // instance visible to other threads.
            if (instance == null)
            {
                lock (padlock)
                {
                    // Second check under the lock, so two threads that both saw null before
                    // locking build only one instance.
                    if (instance == null)
                        instance = new MetadataClient();
                }
            }
            // Callers share this one instance; nothing here stops a later call from creating a
            // fresh one after Dispose has cleared the static field.
            return MetadataClient.instance;
        }

        /// <summary>    
        ///Hide the default constructor.  
        /// </summary>  
        private MetadataClient()
        {
        }
        #endregion


        #region Dispose Pattern

        private bool mDisposed;
        /// <summary>  
        /// Frees both managed and unmanaged resources.  
        /// Calls the private, virtual method Dispose by passing true.  
        /// Tells Garbage Collecter not to call the object's finalizer.  
        /// </summary>  
        public void Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed because cleanup has already run.
            GC.SuppressFinalize(this);
        }

        /// <summary>  
        /// This method frees managed and unmanaged resources.  
        /// Can be overridden by derived class to free more resources.  
        /// </summary>  
        /// <remarks>   
        /// Dispose(bool dispose) executes in two distinct scenarios:  
        ///  
        /// If dispose is true, this method is called by user's code. Managed   
        /// or unmanaged resources can be disposed.  
        ///   
        /// If disposing is false, this method is called by the runtime from   
        /// inside the finalizer and should not reference other objects.   
        /// Only unmanaged resources can be disposed.  
        /// </remarks>  
        protected virtual void Dispose(bool disposing)
        {
            // Indicate that the instance has been disposed.
            if (!mDisposed)
            {

                // If disposing equals true, dispose all managed   
                // and unmanaged resources.   
                if (disposing)
                {
                    // Release managed resources.
                    if (instance != null)
                        instance = null;

                }

                // Set even when disposing is false, so a second Dispose call does nothing.
                mDisposed = true;
            }
        }


        /// <summary>  
        /// This method overrides the Finalizer of Object.  
        /// </summary>  
        ~MetadataClient()
        {
            // Passes false so that only unmanaged resources may be touched; managed objects may
            // already be finalized.
            Dispose(false);
        }
        #endregion

        #region ServerInvocation Methods


        public System.Collections.ArrayList GetColumnsReferencingObject(string connectionID, string objectName)
        {
            return MetadataServer.GetColumnsReferencingObject(connectionID, objectName);
        }

        /// <summary>
        /// ids is a params array, so callers may pass none, one or many IDs; the server decides
        /// what an empty list means.
        /// </summary>
        public bool IsItemReferenced(string connectionID, string objectName, params int[] ids)
        {
            return MetadataServer.IsItemReferenced(connectionID, objectName, ids);
        }

        /// <summary>
        /// The returned dictionary maps each name to a reference count, as the server supplies it.
        /// </summary>
        public Dictionary<string, int> GetReferencesToObject(string connectionID, string objectName, params int[] ids)
        {
            return MetadataServer.GetReferencesToObject(connectionID, objectName, ids);
        }


 
        /// <summary>
        /// Every BuildSql overload passes its arguments unchanged to the server, which builds the
        /// SQL for the given user, department and context.
        /// </summary>
        public string BuildSql(string connectionID, int userID, int deptID, string context, Condition condition, params Field[] fields)
        {
            return MetadataServer.BuildSql(connectionID, userID, deptID, context, condition, fields);
        }


        public string BuildSql(string connectionID, int userID, int deptID, string context, Condition condition, FieldCollection fields)
        {
            return MetadataServer.BuildSql(connectionID, userID, deptID, context, condition, fields);
        }

        /// <summary>
        /// This overload takes record IDs instead of a Condition.
        /// </summary>
        public string BuildSql(string connectionID,int userID, int deptID, string context, List<int> ids, FieldCollection fields)
        {
            return MetadataServer.BuildSql(connectionID, userID, deptID, context, ids, fields);
        }

        /// <summary>
        /// This overload names fields by path strings instead of Field objects.
        /// </summary>
        public string BuildSql(string connectionID, int userID, int deptID, string context, Condition condition, params string[] paths)
        {
            return MetadataServer.BuildSql(connectionID, userID, deptID, context, condition, paths);
        }


        public string BuildSql(string connectionID, int userID, int deptID, string context, Condition condition)
        {
            return MetadataServer.BuildSql(connectionID, userID, deptID, context, condition);
        }

		
		public string[] GetConfidentialFields(string connectionID)
		{
            return MetadataServer.GetConfidentialFields(connectionID);
		}
        
		#endregion

        #region private methods
        /// <summary>
        /// gets the metadata server
        /// </summary>
        IMetadataServer MetadataServer
        {
            get
            {
                // Looked up on every access rather than cached, so each call goes to whatever
                // metadata server the default proxy returns at that moment.
                return ApplicationServerClientProxy.DefaultInstance().GetMetadataServer();
            }
        }
        #endregion
    }
}
