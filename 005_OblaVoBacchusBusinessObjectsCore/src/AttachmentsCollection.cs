/*
 * Holds the child list of Attachment objects for one parent business object and loads it through
 * stored procedures whose names come from an IAttachmentSProcProvider built from the parent's type
 * name. Loading goes through Session.Instance().GetList with a private Criteria carrying the
 * parent ID and procedure names. DataPortal_Fetch stores those names before Fetch reads two result
 * sets: attachment rows first, then item rows matched to their attachment by AttachmentID. After
 * that, each attachment's item checksum is computed. The same provider is handed to each child as
 * it is loaded or added, and again to all children when the parent is set.
 */
using System;
using System.Collections;
using System.Data;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    [Serializable]
    public class AttachmentsCollection : BacchusBusinessListBase<AttachmentsCollection, Attachment>
    {
        #region Data members
        
        /// <summary>
        /// Not set by the constructor; DataPortal_Fetch and HandleParentSet assign it, and children
        /// receive whatever value it holds at the time.
        /// </summary>
        protected IAttachmentSProcProvider mSProcNames;
        
        #endregion

        #region Constructors/initialisation

        protected AttachmentsCollection() 
        { 
            RegisterAndSubscribe();
            // As a CSLA child list it is saved through its parent object rather than on its own.
            MarkAsChild();
        }
        
        #endregion

        #region Factory methods
		
		/// <summary>
		/// Create a new transient (not yet persised) AttachmentsCollection collection.		
		/// </summary>
		public static AttachmentsCollection NewAttachmentsCollection()
		{
		    return new AttachmentsCollection();
		}

		/// <summary>
		/// Return a AttachmentsCollection collection based on any related to a parent business object.
		/// </summary>
		public static AttachmentsCollection GetAttachmentsCollection(IBacchusGenericBusinessBase parent)
		{
		    if (parent == null)
		    {
		        throw new ArgumentNullException("parent");
		    }
		    
		    // The provider is keyed on the parent's runtime type name; for example, a parent of
		    // class Order passes "Order".
		    IAttachmentSProcProvider sProcNames = new DefaultAttachmentSProcNames(parent.GetType().Name); 

			// The as-cast yields null if the list returned is not an AttachmentsCollection.
			return Session.Instance().GetList(
			    new Criteria(parent.ID, sProcNames)) as AttachmentsCollection;
		}
		
		public static AttachmentsCollection GetAttachmentsCollection(SafeDataReader reader)
		{
		    AttachmentsCollection returnCollection = new AttachmentsCollection();
		    returnCollection.Fetch(reader);
		    return returnCollection;
		}
        
        #endregion

        #region CSLA specific overrides
        
        [Serializable] 
		private class Criteria : DefaultCriteria 
		{
            /// <summary>
            /// Carries the procedure names across the data portal so DataPortal_Fetch can use them
            /// on the side where it runs.
            /// </summary>
            public IAttachmentSProcProvider SProcNames;
            
		    public Criteria(int parentID, IAttachmentSProcProvider sprocNames) 
				: base(parentID, typeof(AttachmentsCollection))
		    {
		        SProcNames = sprocNames;
		    }
		}
		
		protected override void HandleParentSet()
		{
		    // The names are rebuilt from the new parent's type and pushed into every existing
		    // child, so later saves by those children use procedures for that parent.
		    mSProcNames = new DefaultAttachmentSProcNames(Parent.GetType().Name);
		    foreach(Attachment AttachmentChild in this)
		    {
		        AttachmentChild.SProcNames = mSProcNames;
		    }
		}
		
		protected void OnInsertComplete(int index, object value)
		{
		    Notify("AttachmentAdded", value);
		}

		protected void OnRemoveComplete(int index, object value)
		{
		    Notify("AttachmentRemoved", value);
		}
		
		#endregion

        #region Data access

		protected override void DataPortal_Fetch(object criteria)
		{
		    // A criteria object of any other type gives null here, and the next line then throws a
		    // NullReferenceException.
		    Criteria archiveCriteria = criteria as Criteria;
		    
		    // This must be set before Fetch, because Fetch takes the procedure name from this
		    // field.
		    mSProcNames = archiveCriteria.SProcNames;
		    Fetch(archiveCriteria.ParentID);
		}

		protected override void Fetch(int parentID)
		{
			using (var reader = new SafeDataReader(DatabaseHelper.ExecuteReader(mSProcNames.FetchAttachmentsByID, 
                                    DataAccess.ConnectionFactory.GetParameter("ParentID", parentID, -1, "Sql"), this.ConnectionID)))
			{
				// The first result set has one row per attachment of the parent.
				while (reader.Read())
				{
		            this.Add(Attachment.GetAttachment(mSProcNames, reader));
				}

                // The second result set holds item rows; it is read only after all attachments are
                // added, so each row's AttachmentID can be looked up in this list.
                reader.NextResult();

                // retrieve the associated AttachmentItem Dataset each Aattachment

                while (reader.Read())
                {
                    Attachment attachment = this.ItemByID(reader.GetInt32("AttachmentID"));
                    attachment.FetchAttachmentItem(reader);
                }

                // Checksums are computed only once every item row is loaded, so each covers its
                // attachment's complete item set.
                foreach (Attachment attachment in this)
                {
                    // get the checksum for the current archive
                    attachment.AttachmentItems.CalculateChecksum();
                }
			}
		}

		#endregion

        #region Methods
  
        public virtual Attachment AddNewAttachment()
		{
		    var returnValue = Attachment.NewAttachment();
		    returnValue.SProcNames = mSProcNames;
            this.Add(returnValue);
            return returnValue;
		}
                
        /// <summary>
        /// The list returned is a new ArrayList, so adding to or removing from it leaves the
        /// collection's own deleted list unchanged.
        /// </summary>
        public ArrayList DeletedAttachmentsList
        {
            get
            {
                var result = new ArrayList();
                result.AddRange(base.DeletedList);
                return result;
            }
        }

        public Attachment GetAttachmentAtIndex(int index)
        {
            return this[index];
        }
        
        /// <summary>
        /// Rows read through the base reader overload become attachments using the current
        /// procedure names, which are not set on the reader-based factory path.
        /// </summary>
        protected override Attachment PopulateChildObject(SafeDataReader reader)
        {
            return Attachment.GetAttachment(mSProcNames, reader);
        }

        public void InitialiseAttachmentItems()
        {
            foreach (Attachment attachment in this)
            {
                attachment.InitialiseAttachmentItems();
            }
        }

        #endregion
    }
}
