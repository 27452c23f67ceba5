/*
 * Persists a batch belonging to an incident, with its number, item and reject counts, stock
 * location and links to a WorkOrderNumber and a CustomerReference. Each reference is stored as a
 * foreign key column and kept in sync by an XPO association, while CustomerReferenceName and
 * WorkOrderNumberName read the linked record's Name through persistent aliases so they can also be
 * used in queries and reports.
 */
using DevExpress.Xpo;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    public class Batch : IncidentBaseObject
    {
        public Batch(Session session)
            : base(session)
        {

        }
        Incident _fIncident;
        /// <summary>
        /// Hidden from report field lists; the link is kept in column IncidentID and paired with
        /// the incident side through the BatchReferencesIncident association.
        /// </summary>
        [Common.ReportBrowsable(false)]
        [Association("BatchReferencesIncident"), DevExpress.Xpo.Persistent("IncidentID")]
        public Incident Incident
        {
            get
            {
                return _fIncident;
            }
            set
            {
                SetPropertyValue<Incident>("Incident", ref _fIncident, value);
            }
        }
        /// <summary>
        /// Backing fields for the properties below; writes go through SetPropertyValue so XPO
        /// tracks them.
        /// </summary>
        CustomerReference _fCustomerReference;
        WorkOrderNumber _fWorkOrderNumber;
        string _fNumber;
        int _fItemCount;
        int _fRejectCount;
        string _fStockLocation;

        /// <summary>
        /// Number and StockLocation are limited to 200 characters in the database column.
        /// </summary>
        [Size(200)]
        public string Number
        {
            get
            {
                return _fNumber;
            }
            set
            {
                SetPropertyValue<string>("Number", ref _fNumber, value);
            }
        }

        /// <summary>
        /// Integer counts default to 0 on a new batch until set.
        /// </summary>
        public int ItemCount
        {
            get
            {
                return _fItemCount;
            }
            set
            {
                SetPropertyValue<int>("ItemCount", ref _fItemCount, value);
            }
        }

        public int RejectCount
        {
            get
            {
                return _fRejectCount;
            }
            set
            {
                SetPropertyValue<int>("RejectCount", ref _fRejectCount, value);
            }
        }

        [Size(200)]
        public string StockLocation
        {
            get
            {
                return _fStockLocation;
            }
            set
            {
                SetPropertyValue<string>("StockLocation", ref _fStockLocation, value);
            }
        }

        /// <summary>
        /// Stored as WorkOrderNumberID; setting it updates the batch list on the WorkOrderNumber
        /// side of the association.
        /// </summary>
        [Association("BatchReferencesyWorkOrderNumber"),Persistent("WorkOrderNumberID")]
        public WorkOrderNumber WorkOrderNumber
        {
            get
            {
                return _fWorkOrderNumber;
            }
            set
            {
                SetPropertyValue<WorkOrderNumber>("WorkOrderNumber", ref _fWorkOrderNumber, value);
            }
        }

        [Association("BatchReferencesyCustomerReference"),Persistent("CustomerReferenceID")]
        public CustomerReference CustomerReference
        {
            get
            {
                return _fCustomerReference;
            }
            set
            {
                SetPropertyValue<CustomerReference>("CustomerReference", ref _fCustomerReference, value);
            }
        }

        /// <summary>
        /// Evaluates to the linked CustomerReference's Name, or to the ? operand when no reference
        /// is set; because it is an alias it can be filtered and sorted on in the database.
        /// </summary>
        [PersistentAlias("Iif(Not IsNull(CustomerReference),CustomerReference.Name,?)")]
        public string CustomerReferenceName
        {
            get
            {
                return (string)(EvaluateAlias("CustomerReferenceName"));
            }
        }

        /// <summary>
        /// Same pattern as CustomerReferenceName, reading WorkOrderNumber.Name through the alias
        /// rather than the object.
        /// </summary>
        [PersistentAlias("Iif(Not IsNull(WorkOrderNumber),WorkOrderNumber.Name,?)")]
        public string WorkOrderNumberName
        {
            get
            {
                return (string)(EvaluateAlias("WorkOrderNumberName"));
            }
        }
        
    }
}
