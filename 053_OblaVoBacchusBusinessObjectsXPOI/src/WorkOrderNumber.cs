/*
 * Work order number lookup stored in table yWorkOrderNumber, holding a name and the Batch records
 * that reference it.
 */
using DevExpress.Xpo;

using OblaVo.Bacchus.BusinessObjects.XPO.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Incidents
{
    [Persistent("yWorkOrderNumber")]
    public class WorkOrderNumber : IncidentBaseObject
    {
        public WorkOrderNumber(Session session) : base(session) { }

        private string fName;
        [Size(200)]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue("Name", ref fName, value); }
        }
        
        /// <summary>
        /// Excluded from reports; loads the Batches joined to this number through the named
        /// association.
        /// </summary>
        [ReportBrowsable(false)]
        [Association(@"BatchReferencesyWorkOrderNumber", typeof(Batch))]
        public XPCollection<Batch> Batches { get { return GetCollection<Batch>("Batches"); } }

    }
}
