/*
 * Defines the document review outcome as a managed list item, created with a new session ID,
 * fetched by ID through the session or built from a reader row. An outcome whose ID equals a value
 * of SystemDocumentReviewOutcome cannot be deleted. The item also reports its securable object
 * type and module to the base class.
 */
using System;
using System.Data.SqlClient;
using System.Reflection;

using CSLA;
using CSLA.Data;

using OblaVo.QueryBuilder;
using OblaVo.CSLAUtils.Session;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.DataAccess;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Documents;

using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable]
	public class DocumentReviewOutcome : ManagedListItemBase
	{
		private DocumentReviewOutcome() : base(false) {}

        private DocumentReviewOutcome(int ID)
            : base(ID, false) {}
        #region Static methods
        public static DocumentReviewOutcome NewDocumentReviewOutcome()
		{
			return new DocumentReviewOutcome(Session2.NewID);
		}

		public static DocumentReviewOutcome GetDocumentReviewOutcome(int id)
		{
            return Session2.Instance().GetObject(new BacchusBusinessBase2.DefaultCriteria(id, typeof(DocumentReviewOutcome))) as DocumentReviewOutcome;
		}

		public static DocumentReviewOutcome GetDocumentReviewOutcome(SafeDataReader reader)
		{
			DocumentReviewOutcome item = new DocumentReviewOutcome();
			item.Fetch(reader, false);
			return item;
		}

		/// <summary>
		/// Passes this type's name to the base method, so the returned field list is keyed by the
		/// class name.
		/// </summary>
		public static FieldCollection GetSelectProperties()
		{
			return ManagedListItemBase.GetSelectProperties(typeof(DocumentReviewOutcome).Name, false);
		}

		#endregion //Static methods

		#region overriden methods
		/// <summary>
		/// Loops over every SystemDocumentReviewOutcome value and refuses deletion when the ID
		/// equals one of them as an integer: an ID matching any value returns false, and any other
		/// ID returns true.
		/// </summary>
		public override bool CanDelete()
		{
            foreach (SystemDocumentReviewOutcome outcome in Enum.GetValues(typeof(SystemDocumentReviewOutcome)))
            {
                if ((int)outcome == ID)
                {
                    return false;
                }
            }

			return true;

		}
		/// <summary>
		/// Property extracting the securable object type of this object
		/// </summary>
		/// <value></value>
		protected override SecurableObjectType ObjectType
		{
			get { return SecurableObjectType.DocumentReviewOutcome; }
		}

		protected override ModuleKey Module
		{
			get { return ModuleKey.Office; }
		}
		#endregion //overriden methods
	}
}
