/*
 * Gives the shared attachment file-data loader its customer-specific pieces: the stored procedure
 * name and the criteria type that Session2 resolves to this class. GetAttachmentFileData wraps the
 * fetch list and the content receiver in that criteria. The result is returned as
 * CustomerAttachmentFileData, or null if the object returned is of another type.
 */
using System;
using System.Collections;

using GotDotNet.ApplicationBlocks.Data;

using CSLA;
using CSLA.Server;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	[Serializable()]
	public class CustomerAttachmentFileData	: AttachmentFileData
	{
		#region Construction

		/// <summary>
		/// Adds only the concrete type to the base Criteria, which carries the list of items to
		/// fetch and the receiver for their content.
		/// </summary>
		[Serializable()]
		private class CustomerCriteria	: Criteria
		{
			public CustomerCriteria(ArrayList fetchList, IContentReceiver contentReceiver) : 
				base(fetchList, contentReceiver, typeof(CustomerAttachmentFileData)){}
		}

		#endregion

		public override string FriendlyName
		{
			get
			{
				return "CustomerAttachmentItemUpdated";
			}
		}
		public override string SprocName
		{
			get
			{
                // The procedure used to select an attachment item's file data by primary key.
                return "SelectCustomerAttachmentItemFileDataByPK";
			}
		}

		public static CustomerAttachmentFileData GetAttachmentFileData(ArrayList fetchList, IContentReceiver contentReceiver)
		{
			CustomerAttachmentFileData fetchData	=	
				Session2.Instance().GetObject(new CustomerCriteria(fetchList, contentReceiver)) as CustomerAttachmentFileData;
			return fetchData;
		}

	}
}
