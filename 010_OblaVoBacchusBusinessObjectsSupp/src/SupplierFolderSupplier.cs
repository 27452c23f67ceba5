/*
 * Represents one supplier attached to a supplier folder, as a child object. It can be created
 * empty, created for a given supplier ID, or read from a data reader row through the inherited
 * Fetch.
 */
using System;
using System.Data.OleDb;
using System.Data.SqlClient;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;


namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	#region SupplierFolderSupplier

	[Serializable()]
	public class SupplierFolderSupplier : FolderRelatedObject
	{
		#region Business Methods

		#region Public

		#endregion

		#region Private

		#endregion

		#endregion
			
		#region Static Factory Methods

		private SupplierFolderSupplier()
		{ 
			MarkAsChild();
		}
		
		/// <summary>
		/// Chaining to the parameterless constructor marks the object as a child before its ID is
		/// set to the supplier's ID.
		/// </summary>
		private SupplierFolderSupplier(int supplierID) : this()
		{
			SetID(supplierID);
		}

		internal static SupplierFolderSupplier NewSupplierFolderSupplier()
		{
			return new SupplierFolderSupplier();
		}

		internal static SupplierFolderSupplier NewSupplierFolderSupplier (int supplierID)
		{
			return new SupplierFolderSupplier (supplierID);
		}

		#endregion
		
		#region Retrive Methods
		
		/// <summary>
		/// The instance comes from the private constructor, so it is already a child when Fetch
		/// fills it from the current reader row.
		/// </summary>
		internal static SupplierFolderSupplier GetSupplierFolderSupplier (SafeDataReader reader)
		{
			SupplierFolderSupplier instance = new SupplierFolderSupplier();

			instance.Fetch(reader);
      
			return instance;
		}

		#endregion
	}

	#endregion
}
