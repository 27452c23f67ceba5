/*
 * A managed list item for the Documents module that is only created or loaded through its static
 * factories. A new item gets its ID from Session2.NewID, a single item is loaded by ID through the
 * session's GetObject call, and list code in the same assembly builds items straight from a data
 * reader row. Both constructors pass true to the base, and GetSelectProperties asks for the
 * extended column set, so what is selected and what the item expects stay aligned.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable()]
	public class DocumentUserDefinedField4 : ManagedListItemBase
	{
        private DocumentUserDefinedField4()
            /* Require use of factory method */
            : base(true) // Use for extended property behaviour
		{  
		}
		
		private DocumentUserDefinedField4(Int32 ID)
            : base(ID, true) // Use for extended property behaviour
		{
		}
		
		public static DocumentUserDefinedField4 NewDocumentUserDefinedField4()
		{
			// The ID is taken from the session when the object is created, so a new item has an ID
			// before it is ever saved.
			return new DocumentUserDefinedField4(Session2.NewID);
		}
		
		public static DocumentUserDefinedField4 GetDocumentUserDefinedField4(Int32 ID)
		{
            return Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(DocumentUserDefinedField4))) as DocumentUserDefinedField4;
		}
		
        internal static DocumentUserDefinedField4 GetDocumentUserDefinedField4(SafeDataReader reader)
		{
			DocumentUserDefinedField4 returnValue = new DocumentUserDefinedField4();
			returnValue.Fetch(reader, false);
			return returnValue;
		}

        public static FieldCollection GetSelectProperties()
		{
            return GetSelectProperties(typeof(DocumentUserDefinedField4).Name, true);  // true with extended properties
		}

        protected override ModuleKey Module
        {
            get { return ModuleKey.Documents; }
        }

        protected override SecurableObjectType ObjectType
        {
            get { return SecurableObjectType.DocumentUserDefinedField4; }
        }

	}
}
