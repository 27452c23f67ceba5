using System;
using System.Collections;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.QueryBuilder;
using OblaVo.ExceptionManagement;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.TypeFactory;


using DCT=OblaVo.Bacchus.BusinessObjects.CommonTypes;
using BOC=OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	/// <summary>
	/// SupplierAttachmentFileData (read only dataportal call).
    /// <para>
    /// This class allows user to select and get FileData ... from Supplier.
    /// It is used as a On demand content getter in Application only 
    /// Note:
    /// documents designed to store files only must have this collection of FileData.
    /// </para>
	/// </summary>
	/// <remarks>
	/// This is generated base class for <see cref="SupplierAttachmentFileData"/> .
	/// This class is an Read Only dataportal call to retrieve file data from db.
	/// </remarks>
    [Serializable]
    public class SupplierAttachmentFileData : AttachmentFileData
    {
        #region Business Properties and Methods
		#region Overridden Properties
        /// <summary>
        /// This literal is returned as the friendly name for the file-data fetch.
        /// </summary>
        public override string FriendlyName
		{
			get
			{return "SupplierAttachmentItemUpdated";}
		}  
        
        public override string SprocName
        {
            // Stored procedure that reads the file content by primary key; it must exist exactly
            // as written.
            get
            {return "SelectSupplierAttachmentItemFileDataByPK";}
        }

		#endregion
        #endregion

        #region Constructor, Factory methods and Properties(Derived, Const)

	    /// <summary>
        /// Static Factory Method, Returns a SupplierAttachmentFileData instance with Value Saved into During Fetch.
        /// </summary>
        public static SupplierAttachmentFileData GetAttachmentFileData(ArrayList fetchList, IContentReceiver contentReceiver)
        {
            // File content loads only on this call, and goes to contentReceiver for the items in
            // fetchList.
            return Session2.Instance().GetObject(new SupplierCriteria(fetchList, contentReceiver)) as SupplierAttachmentFileData;
        }

        /// <summary>
        /// Public and parameterless, for the data portal and serializer.
        /// </summary>
        public SupplierAttachmentFileData()
        {
        }

        #region Server Side Code
        [Serializable]
        private class SupplierCriteria : Criteria
        {
            /// <summary>
            /// Passes this type on, so the fetch produces a SupplierAttachmentFileData.
            /// </summary>
            public SupplierCriteria(ArrayList fetchList, IContentReceiver contentReceiver) : base(fetchList, contentReceiver, typeof(SupplierAttachmentFileData))
            {
            }
        }
        #endregion
        #endregion
    }//end of SupplierAttachmentFileData

}//end of OblaVo.Bacchus.BusinessObjects.Suppliers
