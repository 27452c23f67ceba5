/*
 * Contract for occurrence and incident records: editable number, title, status and report type,
 * plus read-only source details and a count of opened related findings.
 */
using System.Data.Common;

namespace Garnoro.BusinessObjects.OccurrencesCommon
{
    public interface IOccurrenceIncidentBase
    {
        string Number { get; set; }

        string Title { get; set; }

        int StatusID { get; set; }

        int ReportTypeID { get; set; }

        bool RaisedWithoutOccurrence { get; }

        string SourceLink { get; }

        string SourceName { get; }

        int RelatedOccurrenceIncidentFindingsOpened { get; }
    }
}
