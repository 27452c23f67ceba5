/*
 * Holds RecipientBO children of a parent object and adds duplicate-aware mutators and
 * stored-procedure fetching. Add, Remove and the Contains checks compare items with Equals in a
 * linear scan, and Add stamps the parent's ID on new items. AddNewBasedOn relies on the subclass's
 * CreateNewItem for the concrete item type, then copies the source's data into it. Fetching adds
 * each reader row straight to List through PopulateChildObject, bypassing Add.
 */
using System;
using System.Data;

using GotDotNet.ApplicationBlocks.Data;

using CSLA;
using CSLA.Data;
using CSLA.Core;

using OblaVo.CSLAUtils.Session;

using OblaVo.Bacchus.BusinessObjects.Common;

using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Messaging
{
    [Serializable]
    public abstract class RecipientBOList : BacchusBusinessCollectionBase2
    {
        #region Concrete Implementations
        protected abstract RecipientBO CreateNewItem();
        #endregion

        #region Indexer
        /// <summary>
        /// Hides the base indexer; an element that is not a RecipientBO comes back as null.
        /// </summary>
        new public RecipientBO this[int index]
        {
            get
            {
                return List[index] as RecipientBO;
            }
        }
        #endregion

        #region Collection Mutators
        public void Add( RecipientBO item )
        {
            // A duplicate is ignored silently; ParentID is set only when the list has a Parent.
            if ( !Contains( item ) )
            { 
                if ( Parent != null )
                    item.ParentID = Parent.ID;
                List.Add( item );
            }
        }
        public void AddNewBasedOn( RecipientBO item )
        {
            // The copy gets its concrete type from the subclass, then the source's data through
            // CopyFrom, and then passes through the same duplicate check in Add.
            RecipientBO newItem = CreateNewItem();
            newItem.CopyFrom( item );
            Add( newItem );
        }

        public void Remove( RecipientBO item )
        {
            if ( Contains( item ) )
                List.Remove( item );
        }
        #endregion

        #region Contains
        public bool Contains( RecipientBO item )
        {
            foreach ( RecipientBO BO in List )
            {
                if ( BO.Equals( item ) )
                    return true;
            }
            return false;
        }

        public bool ContainsDeleted( RecipientBO item )
        {
            // Scans deletedList from the base class instead of the live List.
            foreach ( RecipientBO BO in deletedList )
            {
                if ( BO.Equals( item ) )
                    return true;
            }
            return false;
        }
        #endregion


        #region Constructors
        protected RecipientBOList()
        {
            base.AllowSort = true;
            base.AllowFind = true;
            base.AllowEdit = true;
            base.AllowNew = true;
            MarkAsChild();
        }
        #endregion

        #region Fetching
        protected virtual void InternalFetch( int parentID, IDbConnection conn, AdoHelper helper, string storedProc )
        {
            // A parentID of -1 means no parent value, and null is then passed in place of the
            // whole params array; a parentID of 42 calls the procedure with the single value 42.
            if ( parentID != -1 )
                this.InternalFetch( parentID, conn, helper, storedProc, parentID );
            else
                this.InternalFetch( parentID, conn, helper, storedProc, null );
        }

        protected virtual void InternalFetch( int parentID, IDbConnection conn, AdoHelper helper, string storedProc, params object[] sprocParms )
        {
            using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader( conn, storedProc, sprocParms )))
            {
                try
                {
                    while (reader.Read())
                        List.Add(PopulateChildObject(reader));
                }
                finally
                {
                    reader.Close();
                }
            }
        }
        #endregion
    }
}
