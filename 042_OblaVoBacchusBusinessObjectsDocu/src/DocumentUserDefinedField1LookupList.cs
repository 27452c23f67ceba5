using System;

using CSLA;

using OblaVo.Bacchus.Security.Common;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// This is a generated <see cref="DocumentUserDefinedField1LookupList"/> business object.
	/// </summary>
	/// <remarks>
	/// This class is a root collection.<br/>
	/// The items of the collection are <see cref="RODocumentUserDefinedField1"/> objects.
	/// </remarks>
	[Serializable]
	public class DocumentUserDefinedField1LookupList : BacchusLookupCollectionBase
	{
		#region Factory Methods
		/// <summary>
		/// Private so that the factories always register the list on the channel.
		/// </summary>
		private DocumentUserDefinedField1LookupList() { /* require use of factory method */ }

		/// <summary>
		/// Factory method. Creates a new <see cref="DocumentUserDefinedField1LookupList"/> object.
		/// </summary>
		/// <returns>A reference to the created <see cref="DocumentUserDefinedField1LookupList"/> object.</returns>
		public static DocumentUserDefinedField1LookupList NewDocumentUserDefinedField1LookupList()
		{
			DocumentUserDefinedField1LookupList list = new DocumentUserDefinedField1LookupList();

			// Same channel as the editable list, so edits made there can refresh this read-only
			// list.
			list.RegisterToChannel("DocumentUserDefinedField1");

			return list;
		}

		/// <summary>
		/// Factory method. Loads a <see cref="DocumentUserDefinedField1LookupList"/> collection.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="DocumentUserDefinedField1LookupList"/> object.</returns>
		public static DocumentUserDefinedField1LookupList GetDocumentUserDefinedField1LookupList()
		{
			// DefaultCriteria takes no condition and loads the whole list. The overload below
			// passes a DynamicCriteria with a filter.
			DocumentUserDefinedField1LookupList list = OblaVo.CSLAUtils.Session.Session2.Instance().GetList(
				new BacchusReadOnlyCollectionBase2.DefaultCriteria(
					typeof(DocumentUserDefinedField1LookupList))) as DocumentUserDefinedField1LookupList;
			
			list.RegisterToChannel("DocumentUserDefinedField1");

			return list;
		}

		public static DocumentUserDefinedField1LookupList 
			GetDocumentUserDefinedField1LookupList(OblaVo.Filters.Conditions.Condition condition)
		{
			DocumentUserDefinedField1LookupList list 
				= OblaVo.CSLAUtils.Session.Session2.Instance().GetList(
				new BacchusReadOnlyCollectionBase2.DynamicCriteria(
					condition, 
					typeof(DocumentUserDefinedField1LookupList))) as DocumentUserDefinedField1LookupList;

			list.RegisterToChannel("DocumentUserDefinedField1");

			return list;
		}
		#endregion

		#region Collection Members

		/// <summary>
		/// This returns null when the element is not a RODocumentUserDefinedField1.
		/// </summary>
		public RODocumentUserDefinedField1 this[int index]
		{
			get { return List[index] as RODocumentUserDefinedField1; }
		}

		#endregion

		#region IBacchusBusinessCollection Members
		protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
		{
			return RODocumentUserDefinedField1.GetSelectProperties();
		}

		protected override BacchusReadOnlyBase PopulateROObject(
			CSLA.Data.SafeDataReader reader, bool textBased)
		{
			// textBased is passed straight through to the read-only item's loader.
			return RODocumentUserDefinedField1.GetRODocumentUserDefinedField1(reader, textBased);
		}

		protected override string FetchContext { get { return "DocumentUserDefinedField1"; } }

		/// <summary>
		/// The name of the stored procedure that the base class runs for the unfiltered fetch.
		/// </summary>
		protected override string FetchSprocName { get { return "SelectDocumentUserDefinedField1s"; } }

		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
			// Only a saved DocumentUserDefinedField1 is turned into a lookup entry; any other type
			// gives null, so the base can ignore it.
			if (updatedObject is DocumentUserDefinedField1)
			{
				return RODocumentUserDefinedField1.NewRODocumentUserDefinedField1(
					updatedObject as DocumentUserDefinedField1);
			}
			else
				return null;
		}
		#endregion
	}//~END: class DocumentUserDefinedField1LookupList
}//~END: Namespace Bacchus.BusinessObjects.Documents
