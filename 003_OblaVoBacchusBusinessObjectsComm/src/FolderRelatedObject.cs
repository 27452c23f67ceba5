/*
 * Links objects to folders: each FolderRelatedObject keeps the object ID as its ID and the folder
 * ID as its parent ID. Before saving, it runs a count procedure for the folder and object pair. It
 * calls the base insert or update only when that count is zero, so an existing link is not written
 * a second time. The abstract collection creates links through a subclass factory and removes them
 * either by object or by ID.
 */
using System;
using CSLA;
using CSLA.Data;
using System.Data;
using System.Collections;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects;

namespace OblaVo.Bacchus.BusinessObjects.Common 
{
	#region FolderRelatedObject

	[Serializable()]
	public abstract class FolderRelatedObject : BacchusBusinessBase2
    {
            protected FolderRelatedObject()
            {
            }

            #region Business

            #region Properties
            public int FolderID
            {
                get {return ParentID;}
            }

            public int FolderObjectID
            {
                get {return ID;}
            }
            #endregion

            #region Insert/Update Functionality
            protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args) 
            {
                // The procedure gets the parent ID, then the object ID, inside the save
                // transaction; its scalar result is cast to int.
                int isAssociated = (int)helper.ExecuteScalar(args.Transaction, CountSprocName, this.ParentID, this.ID);
                if (isAssociated == 0)
                    base.DoInsertUpdate(helper, args);
            }

            protected virtual string CountSprocName
            {
                // Built from the runtime type name: a subclass named FolderDocument would call
                // "CountFolderDocuments".
                get { return string.Format("Count{0}s", this.GetType().Name); }
            }

            #endregion

            #region From SafeDataReader
            /// <summary>
            /// Fetch
            /// </summary>
            /// <param name="reader">SafeDataReader</param>
            protected void Fetch(SafeDataReader reader)
            {
                // The ObjectID column becomes the ID and the FolderID column becomes the parent,
                // matching FolderObjectID and FolderID above.
                SetID(reader.GetInt32("ObjectID"));
                SetParentID(reader.GetInt32("FolderID"));

                MarkOld();
            }
            #endregion

            #region UnSaved ID cleanup
            protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
            {
                return parentServerObject == null
                        || parentServerObject.ID < 0
                        ? null
                        : (parentServerObject as Folder).FolderRelatedObjects.ItemByID(ID);
            }
            #endregion

            #region Updatable properties

            /// <summary>
            /// The same two parameters are built for every update type, delete included.
            /// </summary>
            protected override System.Data.IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
            {
                ArrayList paramList = new ArrayList();

                paramList.Add(ConnectionFactory.GetParameter("@ObjectID", ID, -1));
                paramList.Add(ConnectionFactory.GetParameter("@FolderID", FolderID, -1));

                return (IDataParameter[])paramList.ToArray(typeof(IDataParameter));
            }

            #endregion

            #region Required by Base
            protected override void ReFetch()
            {
            }

            #endregion
            #endregion
        }

	#endregion

    #region FolderObjectsCollection

    [Serializable()]
    public abstract class FolderRelatedObjectsCollection : BacchusBusinessCollectionBase2
    {
        protected FolderRelatedObjectsCollection()
        {
        }

        protected abstract FolderRelatedObject CreateNewRelatedObject(int objectID);
        public void AddNewRelatedObject(int ID)
        {
            // Nothing is checked here; a link already stored is skipped at save time by the count
            // in DoInsertUpdate.
            base.AddItem(CreateNewRelatedObject(ID));
        }

        public void RemoveRelatedObject(FolderRelatedObject relatedObject)
        {
            base.RemoveItem(relatedObject);
        }

        public void RemoveRelatedObject(int ID)
        {
            // Passes the ID to the base collection's removal by ID.
            Remove(ID);
        }
    }

    #endregion
}
