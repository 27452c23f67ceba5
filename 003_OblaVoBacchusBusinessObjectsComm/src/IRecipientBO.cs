/*
 * Recipient contract with writable group, person, role and data fields. It also gives a read-only
 * dispatch address, names, archived flag, three email addresses and a default email index.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface IRecipientBO
	{		
		int ID { get; set; }
		int GroupID { get; set; }
		int PersonID { get; set; }
		int StaticRoleID { get; set; }
		int DynamicRoleID { get; set; }
		string Data { get; set; }
		bool IsManagerRecipient { get; set; }
		string DispatchAddress { get; }
		string DisplayName { get; }
		bool PersonIsArchived { get; }
		string FriendlyName { get;}
		string EMail1 { get; }
		string EMail2 { get; }
		string EMail3 { get; }
		int DefaultEmailIndex { get; }
	}
}
