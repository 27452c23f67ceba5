/*
 * Presents document statuses as a read-only lookup list of RODocumentStatus items. Callers get a
 * loaded list from the static getters, which ask the Session2 instance for a list using either
 * default criteria or criteria built from a filter condition. The overrides give the base class
 * the select fields, the per-row builder, the fetch context and the stored procedure name it loads
 * with. The list is flat, and building an item from an updated root object is not supported.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using CSLA;
using CSLA.Data;
using CSLA.Core;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.CSLAUtils.Session;
using OblaVo.CSLAUtils.TypeFactory;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable()]
	public class DocumentStatusLookupList : BacchusLookupCollectionBase
	{
		#region Accessors

		/// <summary>
		/// Items that are not RODocumentStatus come back as null because of the as cast.
		/// </summary>
		public new RODocumentStatus this[int index]
		{
			get { return List[index] as RODocumentStatus; }
		}

		/// <summary>
		/// Scans the list and returns the first status whose ID matches, or null when none does; an
		/// empty list always gives null.
		/// </summary>
		public RODocumentStatus StatusByID(int ID)
		{
			foreach (RODocumentStatus status in List)
				if (status.ID == ID) return status;
			return null;
		}

		#endregion

		#region Factory Methods

		private DocumentStatusLookupList()
		{
				
		}

		public  static DocumentStatusLookupList NewDocumentStatusLookupList()
		{
			return new DocumentStatusLookupList();
		}

		public static DocumentStatusLookupList GetDocumentStatusLookupList()
		{
			return Session2.Instance().GetList(
				new DefaultCriteria(typeof(DocumentStatusLookupList))) as DocumentStatusLookupList;
		}

		/// <summary>
		/// The condition is wrapped in DynamicCriteria with this list's type before the session is
		/// asked for the list.
		/// </summary>
		public static DocumentStatusLookupList GetDocumentStatusLookupList(Filters.Conditions.Condition condition)
		{
			return Session2.Instance().GetList(
				new DynamicCriteria(condition, typeof(DocumentStatusLookupList))) as DocumentStatusLookupList;
		}

		#endregion

		#region Common Overrides

		public override bool IsHierarchical
		{
			get { return false; }
		}

		protected override QueryBuilder.FieldCollection GetSelectFields()
		{
			return RODocumentStatus.GetSelectProperties();
		}

		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			return RODocumentStatus.GetRODocumentStatus(reader,textBased);
		}

		protected override string FetchContext
		{
			get{ return "DocumentStatus";}
		}

		protected override string FetchSprocName
		{
			get { return "SelectDocumentStatuses"; }
		}

		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
		{
			throw new NotImplementedException("Method is not implemented in this class");
		}

		#endregion

	}
}
