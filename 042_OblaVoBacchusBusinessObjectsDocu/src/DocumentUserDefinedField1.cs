using System;

using CSLA;

using OblaVo.Bacchus.Security.Common;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// This is a generated <see cref="DocumentUserDefinedField1"/> business object.
	/// </summary>
	[Serializable]
	public class DocumentUserDefinedField1 : ManagedListItemBase
	{

		#region Factory Methods

		/// <summary>
		/// Creates an empty <see cref="DocumentUserDefinedField1"/> object to be loaded from a data reader.
		/// </summary>
		private DocumentUserDefinedField1() 
			: base(true)
		{ /* require use of factory method */}

		/// <summary>
		/// Creates a <see cref="DocumentUserDefinedField1"/> object with the given ID.
		/// </summary>
		/// <param name="ID">The ID.</param>
		private DocumentUserDefinedField1(int ID) 
			: base(ID, true)
		{ /* require use of factory method */}

		/// <summary>
		/// The new item gets a session-generated ID from the start, so it can be referenced before
		/// it is saved.
		/// </summary>
		public static DocumentUserDefinedField1 NewDocumentUserDefinedField1()
		{
			return new DocumentUserDefinedField1(OblaVo.CSLAUtils.Session.Session2.NewID);
		}

		/// <summary>
		/// This loads a single item through the data portal. The result is null if the portal
		/// returns another type.
		/// </summary>
		public static DocumentUserDefinedField1 GetDocumentUserDefinedField1(int ID)
		{
			return OblaVo.CSLAUtils.Session.Session2.Instance().GetObject(
				new BacchusBusinessBase2.DefaultCriteria(
					ID, typeof(DocumentUserDefinedField1))) as DocumentUserDefinedField1;
		}

		/// <summary>
		/// Internal loader used by the list's PopulateObject. It fills an empty instance from the
		/// current reader row, without advancing the reader.
		/// </summary>
		internal static DocumentUserDefinedField1 GetDocumentUserDefinedField1(CSLA.Data.SafeDataReader reader)
		{
			DocumentUserDefinedField1 cat = new DocumentUserDefinedField1();

			//	Set the properties
			cat.Fetch(reader,false);

			return cat;
		}

		#endregion

		#region Auxilary

		/// <summary>
		/// These field names drive the list's select query; they are keyed by the class name, so
		/// renaming the class changes the lookup key.
		/// </summary>
		public static OblaVo.QueryBuilder.FieldCollection GetSelectProperties()
		{
			return GetSelectProperties(typeof(DocumentUserDefinedField1).Name, true);
		}

		#endregion

		#region Overrides
		/// <summary>
		/// This ties permission checks to this specific field type.
		/// </summary>
		protected override OblaVo.Bacchus.Security.Common.SecurableObjectType ObjectType
		{
			get { return OblaVo.Bacchus.Security.Common.SecurableObjectType.DocumentUserDefinedField1; }
		}

		protected override OblaVo.Bacchus.BusinessObjects.CommonTypes.ModuleKey Module
		{
			get { return OblaVo.Bacchus.BusinessObjects.CommonTypes.ModuleKey.Documents; }
		}
		#endregion
	}//~END: Class DocumentUserDefinedField1
}//~END: Namespace Bacchus.BusinessObjects.Documents
