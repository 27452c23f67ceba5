/*
 * Links one business object to a folder, storing the object's ID as this item's ID and the folder
 * as its parent ID. Both are sent as ObjectID and FolderID for every update type. Before writing,
 * a save counts existing links through a stored procedure named after the runtime type, and it
 * writes only when the count is zero.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;

using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Core.Folders
{
	[Serializable()]
	public class FolderRelatedObject<T>: BacchusBusinessBase<T>
		where
			T: FolderRelatedObject<T>
	{
		#region Constructors

		public FolderRelatedObject()
		{
		}

		#endregion

		#region Properties

		#region Public

		public int FolderID
		{
			get
			{
				return ParentID;
			}
		}

		public int FolderObjectID
		{
			get
			{
				return ID;
			}
		}

		#endregion

		#endregion

		#region Methods

		protected void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("ObjectID"));
			SetParentID(reader.GetInt32("FolderID"));

			MarkOld();
		}

		protected override void ReFetch()
		{}

		#endregion

		#region Protected

		protected internal override T GetServerObject(IBacchusGenericBusinessBase parentServerObject)
		{
			if (parentServerObject != null)
			{
				// Unlike FolderPublishedToItem, only a null parent returns null, and the parent is
				// cast directly to IFolder.
				return ((IFolder) parentServerObject).FolderRelatedObjects.ItemByID(ID) as T;
			}
			else
			{
				return null;
			}
		}

		protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			Collection<IDataParameter> parameters = new Collection<IDataParameter>();
			parameters.Add(ConnectionFactory.GetParameter("ObjectID", ID));
			parameters.Add(ConnectionFactory.GetParameter("FolderID", FolderID));
			return parameters;
		}

		protected override void DoInsertUpdate(UpdateEventArgs args)
		{
			// The count always uses the Insert parameter set, whatever the operation, and the
			// ExecuteScalar result is unboxed straight to int.
			int noFolderRelatedObjectRows = (int) DatabaseHelper.ExecuteScalar((CountSprocName), 
				GetParametersCollection(BusinessBaseUpdateType.Insert), ConnectionID);
			// Only insert if the folder related object is not in the folder already
			if (noFolderRelatedObjectRows == 0)
			{
				base.DoInsertUpdate(args);
			}
		}

		protected virtual string CountSprocName
		{
			get
			{
				// For example, a subclass named ReportFolderObject calls CountReportFolderObjects,
				// so renaming the class changes the procedure called.
				return string.Format("Count{0}s", this.GetType().Name);
			}
		}

		#endregion
	}
}
