/*
 * Builds an IncidentStageAction contract from an occurrence incident action in one initializer,
 * copying the number, closure state, dates, description and owner name; nothing is written back.
 */
using IxteLin.Contracts;
using IxteLin.Contracts.Data;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.BrokenRules;
using OblaVo.Bacchus.BusinessObjects.Core;
using System.Data.SqlClient;
using System.Linq;
using CSLA;

namespace IxteLin.Core.EntityTranslators
{
    public class IncidentStageActionTranslator
    {
        public static IncidentStageAction ObjectToContract(OccurrenceIncidentAction from)
        {
            // Only CanStartDateTime goes through NullDateHelper; ClosedDateTime is assigned
            // directly, and the source's Closed flag becomes IsClosed.
            return new IncidentStageAction()
            {
                Number = from.Number,
                IsClosed = from.Closed,
                CanStartDateTime = IxteLin.Core.Utils.NullDateHelper.DateTimeToNullableDateTime(from.CanStartDateTime),
                ClosedDateTime = from.ClosedDateTime,
                Description = from.Description,
                OwnerPersonName = from.OwnerPersonName,
                ShortNumber = from.ShortNumber
            };
        }

    }
}
