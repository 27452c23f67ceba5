/*
 * Persists an approval response in table zApprovalResponse with a name, creation date, visibility
 * flag and the person who created it, and lists the approval items linked to it through a named
 * XPO association.
 */
using System;
using DevExpress.Xpo;
using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
    [Persistent("zApprovalResponse")]
    public class ApprovalResponse : DocumentBaseObject
	{
		private Person fCreatedByPerson;
		private DateTime? fDateCreated;
		private bool fIsVisible;
		private string fName;

		public ApprovalResponse(Session session) : base(session) { }

		/// <summary>
		/// Delayed means the Person behind CreatedByPersonID is fetched only when this getter is
		/// first read, so loading a response does not also load its creator.
		/// </summary>
		[Delayed, Persistent("CreatedByPersonID")]
		public Person CreatedByPerson
		{
			get { return GetDelayedPropertyValue<Person>("CreatedByPerson"); }
			set
			{
				SetDelayedPropertyValue("CreatedByPerson", value);
			}
		}

		[Size(200)]
		public string Name
		{
			get { return fName; }
			set
			{
				SetPropertyValue("Name", ref fName, value);
			}
		}

		public DateTime? DateCreated
		{
			get { return fDateCreated; }
			set
			{
				SetPropertyValue("DateCreated", ref fDateCreated, value);
			}
		}

		public bool IsVisible
		{
			get { return fIsVisible; }
			set
			{
				SetPropertyValue("IsVisible", ref fIsVisible, value);
			}
		}

		[Association("ApprovalItemReferenceszApprovalResponse", typeof(ApprovalItem))]
		[ReportBrowsable(false)]
		public XPCollection<ApprovalItem> ApprovalItems
		{
			get { return GetCollection<ApprovalItem>("ApprovalItems"); }
		}
	}
}
