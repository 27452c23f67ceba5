/*
 * Holds a read-only summary of one document revision, built from a single reader row by
 * GetRODocument through Fetch. Fetch reads the row either by column name or by position, and the
 * positions follow the field order that GetSelectProperties lists. In the name-based path
 * CanViewFile comes from the row's ItemCount column. In the positional path it comes from
 * FetchAttachmentItemsCount, an extra stored-procedure call per row on its own connection. As an
 * IReferenceItem the object is flat, and Name, FullName and FriendlyName all return the title.
 */
using System;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using QueryBuilder = OblaVo.QueryBuilder;
using cslavalid = Csla.Validation;
using cslabase = Csla;
using CSLA.Data;
using System.Security;
using System.Security.Cryptography;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable()]
	public class RODocument : BacchusReadOnlyBase, IReferenceItem
	{
		#region RODocument Members

		/// <summary>
		/// Holds whether the revision has attachment items, that is, whether the fetched item count
		/// is above zero.
		/// </summary>
		private bool	mCanViewFile;// For revision items, count > 0
		/// <summary>
		/// The object's own ID, set through SetID, is the revision ID; this field separately holds
		/// the parent document's ID and stays -1 until Fetch runs.
		/// </summary>
		private int		mDocumentID = -1;
		private string	mRevisionReference = string.Empty;
		private string	mDocumentNumber = string.Empty;
		private string	mTitle = string.Empty;
		private string	mDocumentType = string.Empty;
		private string	mStatus = string.Empty;
		private int		mStatusID = -1;

		#endregion

		#region Constructor

		private RODocument() {}

		#endregion

		#region IReferenceItem Members

		public string Name
		{
			get
			{
				return this.mTitle;
			}
		}

		public string FullName
		{
			get
			{
				return this.mTitle;
			}
		}

		public bool IsHierarchical
		{
			get
			{
				return false;
			}
		}

		public int ParentID
		{
			get
			{
				return -1;
			}
		}

		public bool HasChildren
		{
			get
			{
				return false;
			}
		}

		public void ApplyValues(IReferenceItem fromItem)
		{
			throw new NotImplementedException();
		}

		#endregion

        #region Properties

        public int DocumentID
        {
            get { return mDocumentID; }
        }

        public string RevisionReference
        {
            get { return mRevisionReference; }
        }

        public string Number
        {
            get { return mDocumentNumber; }
        }

        public string Title
        {
            get { return mTitle; }
        }

        public string DocumentTypeDescription
        {
            get { return mDocumentType; }
        }

        public bool CanViewFile
        {
            get { return mCanViewFile; }
        }

        public string Status
        {
            get { return mStatus; }
        }

        public int StatusID
        {
            get
            {
                return mStatusID;
            }
        }

        /// <summary>
        /// For example, reference "B" and status "Approved" give "B Approved"; if either part is
        /// empty the result keeps a leading or trailing space.
        /// </summary>
        public string RevisionStatusText
        {
            get { return string.Format("{0} {1}", RevisionReference, Status); }
        }
        
        #endregion

        #region Methods

        /// <summary>
        /// Positional Fetch reads indexes 0 to 7 in exactly this order, so adding or reordering a
        /// field here shifts what each index means there.
        /// </summary>
        public static QueryBuilder.FieldCollection GetSelectProperties()
		{
            QueryBuilder.FieldCollection fields = new QueryBuilder.FieldCollection();
            fields.Add(new QueryBuilder.Field("Document.Revision.ID"));
            fields.Add(new QueryBuilder.Field("Document.ID"));
            fields.Add(new QueryBuilder.Field("Document.Revision.RevisionReference"));
            fields.Add(new QueryBuilder.Field("Document.Revision.Title"));
            fields.Add(new QueryBuilder.Field("Document.Number"));
            fields.Add(new QueryBuilder.Field("Document.DocumentTypeID.CalculatedPath"));
            fields.Add(new QueryBuilder.Field("Document.Revision.StatusID.Name"));
            fields.Add(new QueryBuilder.Field("Document.Revision.StatusID"));

			return fields;
		}

		/// <summary>
		/// Copies display values from another RODocument; a null argument or a different type
		/// leaves this object unchanged.
		/// </summary>
		public override void ApplyValues(BacchusReadOnlyBase roObject)
		{
			RODocument roDoc = (roObject as RODocument);
			if ( roDoc != null )
			{
                this.mRevisionReference = roDoc.RevisionReference;
                this.mDocumentNumber = roDoc.Number;
                this.mTitle = roDoc.Title;
                this.mDocumentNumber = roDoc.Number;
                this.mDocumentType = roDoc.DocumentTypeDescription;
                mDocumentType = roDoc.DocumentTypeDescription;
                mCanViewFile = roDoc.CanViewFile;
            }
		}

		/// <summary>
		/// The reader must already be positioned on a row; textBased picks reading by column name
		/// (true) or by index (false).
		/// </summary>
		internal static RODocument GetRODocument(SafeDataReader reader, bool textBased)
		{
			RODocument doc = new RODocument();
			doc.Fetch(reader, textBased);

			return doc;
		}

		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
            if (textBased)
            {
                SetID(reader.GetInt32("ID"));
                this.mDocumentID = reader.GetInt32("DocumentID");
                this.mRevisionReference = reader.GetString("RevisionReference");
                this.mTitle = reader.GetString("Title");
                this.mDocumentNumber = reader.GetString("DocNumber");
                this.mDocumentType = reader.GetString("DocumentType");
                // For example, an ItemCount of 3 gives true and 0 gives false.
                mCanViewFile = (reader.GetInt32("ItemCount") > 0);
                this.mStatus = reader.GetString("Status");
                this.mStatusID = reader.GetInt32("StatusID");
            }
            else
            {
                // Index 0 is the revision ID and index 1 the document ID, matching the first two
                // fields of GetSelectProperties.
                SetID(reader.GetInt32(0));
                this.mDocumentID = reader.GetInt32(1);
                this.mRevisionReference = reader.GetString(2);
                this.mTitle = reader.GetString(3);
                this.mDocumentNumber = reader.GetString(4);
                this.mDocumentType = reader.GetString(5);
                this.mStatus = reader.GetString(6);
                this.mStatusID = reader.GetInt32(7);
                // This comes last because the count query is keyed on ID, which SetID assigned
                // above.
                mCanViewFile = FetchAttachmentItemsCount() > 0;
            }
		}

        /// <summary>
        /// Runs the count on a separate connection, not the one behind the reader. The scalar
        /// result is unboxed straight to int, so a null or non-Int32 result throws.
        /// </summary>
        private int FetchAttachmentItemsCount()
        {
            using (IDbConnection connInner = CreateConnection())
            {
                connInner.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    return (int)helper.ExecuteScalar(connInner, "SelectAttachmentItemsCountByRevisionID", ID);
                }
                finally
                {
                    // The connection is also disposed by the using block; closing it in finally
                    // ends the session even when ExecuteScalar throws.
                    connInner.Close();
                }
            }
        }

        #endregion

        #region IReferenceItem Members


        public string FriendlyName
        {
            get { return this.FullName; }
        }

        #endregion
    }
}
