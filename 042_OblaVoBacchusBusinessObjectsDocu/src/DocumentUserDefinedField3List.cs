using System;

using CSLA;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

using OblaVo.Bacchus.Security.Common;

using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// This is a generated <see cref="DocumentUserDefinedField3List"/> business object.
	/// </summary>
	/// <remarks>
	/// This class is an <see cref="ManagedListBase"/> collection, which is a 1:m relation to <see cref="DocumentUserDefinedField3"/>.<br/>
	/// The items of the collection are <see cref="DocumentUserDefinedField3"/> objects.
	/// <list type="table">
	/// <listheader>
	/// <term>Operation</term>
	/// <description>Description</description>
	/// </listheader>
	/// <item>
	/// <term>Add:</term>
	/// <description>A method to add a <see cref="DocumentUserDefinedField3"/> object to the current <see cref="DocumentUserDefinedField3List"/>.</description>
	/// </item>
	/// <item>
	/// <term>Remove:</term>
	/// <description>A method to remove a <see cref="DocumentUserDefinedField3"/> object from a the current <see cref="DocumentUserDefinedField3List"/>.</description>
	/// </item>
	/// </list><br/>
	/// </remarks>
	[Serializable]
	public class DocumentUserDefinedField3List : ManagedListBase
	{
		#region Factory Methods
		/// <summary>
		/// Private so every instance comes from a factory that also registers it on the
		/// notification channel.
		/// </summary>
		private DocumentUserDefinedField3List() 
		{/* require use of Factory Method */}

		/// <summary>
		///	Factory Method: Creates a new, empty <see cref="DocumentUserDefinedField3List"/> object.
		/// </summary>
		public static DocumentUserDefinedField3List NewDocumentUserDefinedField3List()
		{
			DocumentUserDefinedField3List list = new DocumentUserDefinedField3List();

			// The channel name must match the one the item uses, so that changes are seen across
			// both.
			list.RegisterToChannel("DocumentUserDefinedField3");
			
			return list;
		}

		/// <summary>
		///	Gets/fetches a list of <see cref="DocumentUserDefinedField3"/> objects based on the given context.
		/// </summary>
		public static DocumentUserDefinedField3List GetDocumentUserDefinedField3List()
		{
			// A null condition fetches with no filter.
			return GetDocumentUserDefinedField3List(null);
		}

		/// <summary>
		///	Gets/fetches a list of <see cref="DocumentUserDefinedField3"/> objects based on the given context.
		/// </summary>
		/// <remarks>
		///	This static method is a synchronous call; it will <b>block</b> until the object is available.
		/// </remarks>
		public static DocumentUserDefinedField3List GetDocumentUserDefinedField3List(OblaVo.Filters.Conditions.Condition searchCondition)
		{
			// Registration happens after the fetch. If the portal returns another type, the "as"
			// cast gives null and the next line throws.
			DocumentUserDefinedField3List list = OblaVo.CSLAUtils.Session.Session2.Instance().GetList(
				new BacchusRootCollectionBase2.DefaultCriteria(
					searchCondition, 
					typeof(DocumentUserDefinedField3List))) as DocumentUserDefinedField3List;
			
			list.RegisterToChannel("DocumentUserDefinedField3");
			
			return list;
		}
		#endregion

		#region Collection Members

		/// <summary>
		/// This returns null rather than throwing when the element is not this item type.
		/// </summary>
		public DocumentUserDefinedField3 this[int index]
		{
			get { return List[index] as DocumentUserDefinedField3; }
		}

		public void Add(DocumentUserDefinedField3 documentUserDefinedField3)
		{
			base.Add(documentUserDefinedField3);
		}

		public void Remove(DocumentUserDefinedField3 documentUserDefinedField3)
		{
			base.Remove(documentUserDefinedField3);
		}

		public bool Contains(DocumentUserDefinedField3 item)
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
			return DocumentUserDefinedField3.NewDocumentUserDefinedField3();
		}

		protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
		{
			return DocumentUserDefinedField3.GetSelectProperties();
		}

		/// <summary>
		/// Called once per reader row by the base collection while it fills the list.
		/// </summary>
		protected override BacchusBusinessBase2 PopulateObject(CSLA.Data.SafeDataReader reader)
		{
			return DocumentUserDefinedField3.GetDocumentUserDefinedField3(reader);
		}

		/// <summary>
		/// Goes through the factory so that empty lists are registered on the channel too.
		/// </summary>
		protected override BacchusRootCollectionBase2 GetNewList()
		{
			return NewDocumentUserDefinedField3List();
		}

		/// <summary>
		/// This must match the literal used in RegisterToChannel.
		/// </summary>
		protected override string GetFetchContext() 
		{
			return "DocumentUserDefinedField3";
		}

		protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
		{
			return DocumentUserDefinedField3List.GetDocumentUserDefinedField3List(
				new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
		}

		protected override ManagedListBase DoFetchChildren(int parentID)
		{
			// A parent ID of -1 means no parent filter, so every item is returned; any other value
			// restricts the list to that parent's items.
			if (parentID == -1)
				return DocumentUserDefinedField3List.GetDocumentUserDefinedField3List(
					new SimpleCondition(GetParentIDPath(), Operator.NoCondition));
			else return DocumentUserDefinedField3List.GetDocumentUserDefinedField3List(
					new SimpleCondition(GetParentIDPath(), "=", parentID));
		}

		#endregion
	}//~END: class DocumentUserDefinedField3List
}//~END: Namespace Bacchus.BusinessObjects.Documents
