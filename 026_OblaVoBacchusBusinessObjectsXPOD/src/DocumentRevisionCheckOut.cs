using System;
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Documents
{
	/// <summary>
	/// One check-out of a Revision. It records who checked it out, when, why and to which location.
	/// </summary>
	public class DocumentRevisionCheckOut : DocumentBaseObject
	{
        private DateTime? _fCheckOutDate;
        /// <summary>
        /// Without a Persistent attribute, the column takes the property name CheckOutDate.
        /// </summary>
        public DateTime? CheckOutDate
        {
            get { return _fCheckOutDate; }
            set { SetPropertyValue("CheckOutDate", ref _fCheckOutDate, value); }
        }
        
        /// <summary>
        /// A read-only second name for CheckOutDate. It is null when no date is set; assign
        /// CheckOutDate to change it.
        /// </summary>
        [PersistentAlias("CheckOutDate")]
        public DateTime? CheckOutDateTime
        {
            get { return ((DateTime?)(EvaluateAlias("CheckOutDateTime"))); }
        }
        
        private string _fCheckOutReason;
        [Size(SizeAttribute.Unlimited)]
        public string CheckOutReason
        {
            get { return _fCheckOutReason; }
            set { SetPropertyValue("CheckOutReason", ref _fCheckOutReason, value); }
        }
        
        private string _fCheckOutLocation;
        [Size(2000)]
        public string CheckOutLocation
        {
            get { return _fCheckOutLocation; }
            set { SetPropertyValue("CheckOutLocation", ref _fCheckOutLocation, value); }
        }
        
        private Revision _fRevision;
		[Persistent(@"RevisionID"), Association("DocumentRevisionCheckOutReferencesRevision")]
        public Revision Revision
		{
            get { return _fRevision; }
            set { SetPropertyValue("Revision", ref _fRevision, value); }
        }
        
        private Person _fCheckOutPerson;
        /// <summary>
        /// This pairs with Person.DocumentRevisionCheckOutPersons, so both names must change
        /// together.
        /// </summary>
        [Persistent(@"CheckOutPersonID"), Association("DocumentRevisionCheckOutReferencesPerson")]
        public Person CheckOutPerson
        {
            get { return _fCheckOutPerson; }
            set { SetPropertyValue("CheckOutPerson", ref _fCheckOutPerson, value); }
        }
        
        public DocumentRevisionCheckOut(Session session)
            : base(session)
        {
        }
	}
}
