/*
 * An editable list of DocumentUserDefinedField4 items that is loaded through the session and
 * registers on the "DocumentUserDefinedField4" channel after every creation or fetch. The base
 * class calls back into the protected overrides. GetSelectFields and PopulateObject tie the
 * selected columns and the row reading to the item type. GetNewList and AddNew supply fresh
 * instances, and GetFetchContext names the security context. The DoFetchChildren overloads build a
 * condition on the parent ID path to load the items that belong to one parent.
 */
using System;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using System.Collections;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable()]
	public class DocumentUserDefinedField4List : ManagedListBase
	{
		#region Constructor
		private DocumentUserDefinedField4List()
		{ 
			/* Require use of factory method */ 
		}
		#endregion

		#region "Methods"

		public DocumentUserDefinedField4 this[int index]
		{
			get { return List[index] as DocumentUserDefinedField4; }
		}

		/// <summary>
		/// Add and Remove hide the base members with typed versions, so only this item type can be
		/// passed through them; the base still does the work.
		/// </summary>
		public new void Add(DocumentUserDefinedField4 documentUserDefinedField4)
		{
			base.Add(documentUserDefinedField4);
		}

		public new void Remove(DocumentUserDefinedField4 documentUserDefinedField4)
		{
			base.Remove(documentUserDefinedField4);
		}

		public bool Contains(DocumentUserDefinedField4 item)
		{
            return base.Contains(item);
		}
		#endregion

		#region Factory Methods
		public static DocumentUserDefinedField4List NewDocumentUserDefinedField4List()
		{
            var returnValue = new DocumentUserDefinedField4List();
            returnValue.RegisterToChannel("DocumentUserDefinedField4");
            return returnValue;
		}
		
		public static DocumentUserDefinedField4List GetDocumentUserDefinedField4List()
		{
			// The parameterless overload passes a null condition, which the DefaultCriteria
			// receives as its search condition.
			return GetDocumentUserDefinedField4List(null);	
		}
		
        public static DocumentUserDefinedField4List GetDocumentUserDefinedField4List(Condition searchCondition)
		{
			DocumentUserDefinedField4List returnValue = Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(DocumentUserDefinedField4List))) as DocumentUserDefinedField4List;
            returnValue.RegisterToChannel("DocumentUserDefinedField4");
            return returnValue;
		}

		#endregion
		#region Private methods

		/// <summary>
		/// Returns a newly created item with a fresh session ID; this method does not put the item
		/// into the list.
		/// </summary>
		public override ManagedListItemBase AddNew()
		{
			return DocumentUserDefinedField4.NewDocumentUserDefinedField4();
		}

        protected override FieldCollection GetSelectFields()
		{
			return DocumentUserDefinedField4.GetSelectProperties();
		}
		
		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
			return DocumentUserDefinedField4.GetDocumentUserDefinedField4(reader);
		}
		
        protected override BacchusRootCollectionBase2 GetNewList()
		{
			// Goes through the factory so the empty list is already registered on the channel.
			return DocumentUserDefinedField4List.NewDocumentUserDefinedField4List();
		}

		/// <summary>
        /// Returns the fetch context for context-based security purposes
        /// </summary>
        protected override string GetFetchContext()
        {
            return "DocumentUserDefinedField4";
        }

		#endregion
		#region Overrides

		/// <summary>
		/// This overload always filters with equality on parentItem.ID and has no special case for
		/// -1.
		/// </summary>
		protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
		{
            return DocumentUserDefinedField4List.GetDocumentUserDefinedField4List(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
		}

        /// <summary>
        /// A parentID of -1 uses Operator.NoCondition on the parent ID path instead of an equality
        /// test; any other value, for example 12, gives the condition parent ID = 12.
        /// </summary>
        protected override ManagedListBase DoFetchChildren(int parentID)
        {
            if (parentID == -1)
            {
                return DocumentUserDefinedField4List.GetDocumentUserDefinedField4List(new SimpleCondition(GetParentIDPath(), Operator.NoCondition));
            }
            return DocumentUserDefinedField4List.GetDocumentUserDefinedField4List(new SimpleCondition(GetParentIDPath(), "=", parentID));
        }

		#endregion
	}
}
