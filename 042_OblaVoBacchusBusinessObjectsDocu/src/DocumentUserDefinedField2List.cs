using System;

using CSLA;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

using OblaVo.Bacchus.Security.Common;

using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// This is a generated <see cref="DocumentUserDefinedField2List"/> business object.
	/// </summary>
	/// <remarks>
	/// This class is an <see cref="ManagedListBase"/> collection, which is a 1:m relation to <see cref="DocumentUserDefinedField2"/>.<br/>
	/// The items of the collection are <see cref="DocumentUserDefinedField2"/> objects.
	/// <list type="table">
	/// <listheader>
	/// <term>Operation</term>
	/// <description>Description</description>
	/// </listheader>
	/// <item>
	/// <term>Add:</term>
	/// <description>A method to add a <see cref="DocumentUserDefinedField2"/> object to the current <see cref="DocumentUserDefinedField2List"/>.</description>
	/// </item>
	/// <item>
	/// <term>Remove:</term>
	/// <description>A method to remove a <see cref="DocumentUserDefinedField2"/> object from a the current <see cref="DocumentUserDefinedField2List"/>.</description>
	/// </item>
	/// </list><br/>
	/// </remarks>
	[Serializable]
	public class DocumentUserDefinedField2List : ManagedListBase
	{
		#region Factory Methods
		/// <summary>
		/// Private so every instance comes from a factory that also registers it on the
		/// notification channel.
		/// </summary>
		private DocumentUserDefinedField2List() 
		{/* require use of Factory Method */}

		/// <summary>
		///	Factory Method: Creates a new, empty <see cref="DocumentUserDefinedField2List"/> object.
		/// </summary>
		public static DocumentUserDefinedField2List NewDocumentUserDefinedField2List()
		{
			DocumentUserDefinedField2List list = new DocumentUserDefinedField2List();

			// The channel name must match the one the item and lookup list use, so that changes
			// are seen across all of them.
			list.RegisterToChannel("DocumentUserDefinedField2");
			
			return list;
		}

		/// <summary>
		///	Gets/fetches a list of <see cref="DocumentUserDefinedField2"/> objects based on the given context.
		/// </summary>
		public static DocumentUserDefinedField2List GetDocumentUserDefinedField2List()
		{
			// A null condition fetches with no filter.
			return GetDocumentUserDefinedField2List(null);
		}

		/// <summary>
		///	Gets/fetches a list of <see cref="DocumentUserDefinedField2"/> objects based on the given context.
		/// </summary>
		/// <remarks>
		///	This static method is a synchronous call; it will <b>block</b> until the object is available.
		/// </remarks>
		public static DocumentUserDefinedField2List GetDocumentUserDefinedField2List(OblaVo.Filters.Conditions.Condition searchCondition)
		{
			// Registration happens after the fetch. If the portal returns another type, the "as"
			// cast gives null and the next line throws.
			DocumentUserDefinedField2List list = OblaVo.CSLAUtils.Session.Session2.Instance().GetList(
				new BacchusRootCollectionBase2.DefaultCriteria(
					searchCondition, 
					typeof(DocumentUserDefinedField2List))) as DocumentUserDefinedField2List;
			
			list.RegisterToChannel("DocumentUserDefinedField2");
			
			return list;
		}
		#endregion

		#region Collection Members

		/// <summary>
		/// This returns null rather than throwing when the element is not this item type.
		/// </summary>
		public DocumentUserDefinedField2 this[int index]
		{
			get { return List[index] as DocumentUserDefinedField2; }
		}

		public void Add(DocumentUserDefinedField2 documentUserDefinedField2)
		{
			base.Add(documentUserDefinedField2);
		}

		public void Remove(DocumentUserDefinedField2 documentUserDefinedField2)
		{
			base.Remove(documentUserDefinedField2);
		}

		public bool Contains(DocumentUserDefinedField2 item)
		{
			return base.Contains(item);
		}

		#endregion

		#region IBacchusBusinessCollection Members

		/// <summary>
		/// The returned item is not added to the list here.
		/// </summary>
		public override ManagedListItemBase AddNew()
		{
			return DocumentUserDefinedField2.NewDocumentUserDefinedField2();
		}

		protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
		{
			return DocumentUserDefinedField2.GetSelectProperties();
		}

		/// <summary>
		/// Called once per reader row by the base collection while it fills the list.
		/// </summary>
		protected override BacchusBusinessBase2 PopulateObject(CSLA.Data.SafeDataReader reader)
		{
			return DocumentUserDefinedField2.GetDocumentUserDefinedField2(reader);
		}

		/// <summary>
		/// Goes through the factory so that empty lists are registered on the channel too.
		/// </summary>
		protected override BacchusRootCollectionBase2 GetNewList()
		{
			return NewDocumentUserDefinedField2List();
		}

		/// <summary>
		/// This must match the literal used in RegisterToChannel and in the lookup list's
		/// FetchContext.
		/// </summary>
		protected override string GetFetchContext() 
		{
			return "DocumentUserDefinedField2";
		}

		protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
		{
			return DocumentUserDefinedField2List.GetDocumentUserDefinedField2List(
				new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
		}

		protected override ManagedListBase DoFetchChildren(int parentID)
		{
			// A parent ID of -1 means no parent filter, so every item is returned; any other value
			// restricts the list to that parent's items.
			if (parentID == -1)
				return DocumentUserDefinedField2List.GetDocumentUserDefinedField2List(
					new SimpleCondition(GetParentIDPath(), Operator.NoCondition));
			else return DocumentUserDefinedField2List.GetDocumentUserDefinedField2List(
					new SimpleCondition(GetParentIDPath(), "=", parentID));
		}

		#endregion
	}//~END: class DocumentUserDefinedField2List
}//~END: Namespace Bacchus.BusinessObjects.Documents
