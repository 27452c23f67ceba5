/*
 * Stores a tag on a Revision, with its source, reference and text each capped at 200 characters,
 * plus an optional creation date that is also exposed under a second, read-only name.
 */
using System;
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
	public class DocumentTag : DocumentBaseObject
	{
        private Revision fRevisionID;
		/// <summary>
		/// There is no Persistent attribute here, so XPO derives the column name from the property
		/// name; the value held is the Revision object itself.
		/// </summary>
		[Association("DocumentTagReferencesRevision")]
        public Revision RevisionID
		{
            get { return fRevisionID; }
            set { SetPropertyValue("RevisionID", ref fRevisionID, value); }
        }
        
        private string fTagSource;
		[Size(200)]
        public string TagSource
		{
            get { return fTagSource; }
            set { SetPropertyValue("TagSource", ref fTagSource, value); }
        }
        
        private string fTagReference;
		[Size(200)]
        public string TagReference
		{
            get { return fTagReference; }
            set { SetPropertyValue("TagReference", ref fTagReference, value); }
        }
        
        private string fTagText;
		[Size(200)]
        public string TagText
		{
            get { return fTagText; }
            set { SetPropertyValue("TagText", ref fTagText, value); }
        }
        
        private DateTime? fCreatedDate;
        public DateTime? CreatedDate
		{
            get { return fCreatedDate; }
            set { SetPropertyValue("CreatedDate", ref fCreatedDate, value); }
        }
        
        /// <summary>
        /// Evaluates to the same stored value as CreatedDate, including null when no date was set;
        /// it has no setter.
        /// </summary>
        [PersistentAlias("CreatedDate")]
        public DateTime? CreatedDateTime
		{
            get { return ((DateTime?)(EvaluateAlias("CreatedDateTime"))); }
        }
        
        public DocumentTag(Session session)
            : base(session)
        {
        }
	}
}
