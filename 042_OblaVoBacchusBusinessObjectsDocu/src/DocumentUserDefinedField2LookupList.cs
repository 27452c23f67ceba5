using System;

using CSLA;

using OblaVo.Bacchus.Security.Common;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// This is a generated <see cref="DocumentUserDefinedField2LookupList"/> business object.
	/// </summary>
	/// <remarks>
	/// This class is a root collection.<br/>
	/// The items of the collection are <see cref="RODocumentUserDefinedField2"/> objects.
	/// </remarks>
	[Serializable]
	public class DocumentUserDefinedField2LookupList : BacchusLookupCollectionBase
	{
		#region Factory Methods
		/// <summary>
		/// Private so that the factories always register the list on the channel.
		/// </summary>
		private DocumentUserDefinedField2LookupList() { /* require use of factory method */ }

		/// <summary>
		/// Factory method. Creates a new <see cref="DocumentUserDefinedField2LookupList"/> object.
		/// </summary>
		/// <returns>A reference to the created <see cref="DocumentUserDefinedField2LookupList"/> object.</returns>
		public static DocumentUserDefinedField2LookupList NewDocumentUserDefinedField2LookupList()
		{
			DocumentUserDefinedField2LookupList list = new DocumentUserDefinedField2LookupList();

			// Same channel as the editable list, so edits made there can refresh this read-only
			// list.
			list.RegisterToChannel("DocumentUserDefinedField2");

			return list;
		}

		/// <summary>
		/// Factory method. Loads a <see cref="DocumentUserDefinedField2LookupList"/> collection.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="DocumentUserDefinedField2LookupList"/> object.</returns>
		public static DocumentUserDefinedField2LookupList GetDocumentUserDefinedField2LookupList()
		{
			// DefaultCriteria takes no condition and loads the whole list. The overload below
			// passes a DynamicCriteria with a filter.
			DocumentUserDefinedField2LookupList list = OblaVo.CSLAUtils.Session.Session2.Instance().GetList(
				new BacchusReadOnlyCollectionBase2.DefaultCriteria(
					typeof(DocumentUserDefinedField2LookupList))) as DocumentUserDefinedField2LookupList;
			
			list.RegisterToChannel("DocumentUserDefinedField2");

			return list;
		}

		public static DocumentUserDefinedField2LookupList 
			GetDocumentUserDefinedField2LookupList(OblaVo.Filters.Conditions.Condition condition)
		{
			DocumentUserDefinedField2LookupList list 
				= OblaVo.CSLAUtils.Session.Session2.Instance().GetList(
				new BacchusReadOnlyCollectionBase2.DynamicCriteria(
					condition, 
					typeof(DocumentUserDefinedField2LookupList))) as DocumentUserDefinedField2LookupList;

			list.RegisterToChannel("DocumentUserDefinedField2");

			return list;
		}
		#endregion

		#region Collection Members

		/// <summary>
		/// This returns null when the element is not a RODocumentUserDefinedField2.
		/// </summary>
		public RODocumentUserDefinedField2 this[int index]
		{
			get { return List[index] as RODocumentUserDefinedField2; }
		}

		#endregion

		#region IBacchusBusinessCollection Members
		protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
		{
			return RODocumentUserDefinedField2.GetSelectProperties();
		}

		protected override BacchusReadOnlyBase PopulateROObject(
			CSLA.Data.SafeDataReader reader, bool textBased)
		{
			// textBased is passed straight through to the read-only item's loader.
			return RODocumentUserDefinedField2.GetRODocumentUserDefinedField2(reader, textBased);
		}

		protected override string FetchContext { get { return "DocumentUserDefinedField2"; } }

		/// <summary>
		/// The name of the stored procedure that the base class runs for the unfiltered fetch.
		/// </summary>
		protected override string FetchSprocName { get { return "SelectDocumentUserDefinedField2s"; } }

		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
			// Only a saved DocumentUserDefinedField2 is turned into a lookup entry; any other type
			// gives null, so the base can ignore it.
			if (updatedObject is DocumentUserDefinedField2)
			{
				return RODocumentUserDefinedField2.NewRODocumentUserDefinedField2(
					updatedObject as DocumentUserDefinedField2);
			}
			else
				return null;
		}
		#endregion
	}//~END: class DocumentUserDefinedField2LookupList
}//~END: Namespace Bacchus.BusinessObjects.Documents
