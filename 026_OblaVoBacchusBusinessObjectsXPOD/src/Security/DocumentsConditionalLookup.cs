using System.Collections.Generic;
using DevExpress.Xpo;
using Garnoro.BusinessObjects.XPO.Security;
using OblaVo.Bacchus.Xpo.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents.Security
{
	/// <summary>
	/// The department and document type trees the document security conditions match on, read once
	/// from the data layer.
	/// </summary>
	public sealed class DocumentsConditionalLookup : XpoConditionalLookupBase, IDocumentsConditionalLookup
	{
		/// <summary>
		/// These names key the base cache and must match the checks in
		/// CreateHierarchicalCollections.
		/// </summary>
		private const string DepartmentsList = "Departments";
		private const string DocumentTypesList = "DocumentTypes";

		public DocumentsConditionalLookup( IDataLayer dataLayer ) : base( dataLayer ) { }

		protected override IEnumerable<IHierarchicalNode> CreateHierarchicalCollections( string listName )
		{
			if( listName == DepartmentsList )
				return MapHierarchicalCollection<Department>();
			if( listName == DocumentTypesList )
				return MapHierarchicalCollection<DocumentType>();
			// Any other list name produces no collection.
			return null;
		}

		public IEnumerable<IHierarchicalNode> Departments { get { return GetHierarchicalCollection( DepartmentsList ); } }

		public IEnumerable<IHierarchicalNode> DocumentTypes { get { return GetHierarchicalCollection( DocumentTypesList ); } }
	}
}
