/*
 * Holds a report's type, rejection flag, reporter and recorder, and refers to its incident only by
 * integer ID.
 */
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.Security.Poco
{
    public class Occurrence : SecurityPoco, ISecurableRecord
    {
        public int ReportTypeID { get; set; }
        public int IncidentID { get; set; }
        public bool IsRejected { get; set; }

        public int ReportedByPersonID { get; set; }
        public int RecordedByPersonID { get; set; }
    }
}
