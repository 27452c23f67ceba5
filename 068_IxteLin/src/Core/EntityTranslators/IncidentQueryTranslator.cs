/*
 * Builds a filter tree from an incident search contract. Every field of the IncidentQuery that is
 * supplied adds one condition to a top-level AND, and fields left null or empty add nothing, so
 * that dimension stays unrestricted. Report type, priority, status and owner names are turned into
 * IDs through the ReferenceListItemResolver before use. StatusIDs, keywords, number, the mandatory
 * flag and date bounds go straight into conditions. Multi-value criteria become nested OR groups,
 * and the classification pair becomes a nested AND group under the outer conjunction.
 */
using System;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Filters.Conditions;
using IxteLin.Contracts.Data;
using IxteLin.Core.Utils.ManagedLists;

namespace IxteLin.Core.EntityTranslators
{
    public class IncidentQueryTranslator
    {
        /// <summary>
        /// Every condition names a property path rooted at OccurrenceIncident, and all of them must
        /// hold together. The resolver is consulted only for the four name fields, so a query
        /// carrying only IDs, flags or dates never calls it.
        /// </summary>
        public static Conjunction ContractToObject(IncidentQuery query, ReferenceListItemResolver resolver)
        {
            var conjunction = new Conjunction();

            if (!String.IsNullOrEmpty(query.ReportTypeName))
            {
                 // GetID looks the name up in the report-type list; a result of -1 is how the code
                 // tells an unknown name apart from a real ID.
                 var reportTypeID = resolver.GetID(ManagedListType.OccurrenceReportType, query.ReportTypeName);

                 // An unknown name is reported through Global.Throw with the Invalid fault code
                 // rather than being skipped over, as the message suggests passing an empty string
                 // for no restriction instead.
                 if (reportTypeID == -1)
                     Global.Throw(string.Format("The report type '{0}' was not found in the database, check the name provided or supply an empty string for unlimited scope.", query.ReportTypeName), Contracts.Fault.ServiceFaultCode.Invalid);

                 var condition = new SimpleCondition("OccurrenceIncident.ReportTypeID", Operator.Eql, reportTypeID);

                 conjunction.Add(condition);
            }

            if (!String.IsNullOrEmpty(query.PriorityName))
            {
                var priorityID = resolver.GetID(ManagedListType.IncidentPriority, query.PriorityName);

                if (priorityID == -1)
                    Global.Throw(string.Format("The priority '{0}' was not found in the database, check the name provided or supply an empty string for unlimited scope.", query.PriorityName), Contracts.Fault.ServiceFaultCode.Invalid);

                var condition = new SimpleCondition("OccurrenceIncident.PriorityID", Operator.Eql, priorityID);

                conjunction.Add(condition);
            }

            // Status can be filtered twice, by StatusName here and by StatusIDs below; when both
            // are supplied, both land in the outer AND and must each be met.
            if (!String.IsNullOrEmpty(query.StatusName))
            {
                var statusID = resolver.GetID(ManagedListType.IncidentStatus, query.StatusName);

                if (statusID == -1)
                    Global.Throw(string.Format("The status '{0}' was not found in the database, check the name provided or supply an empty string for unlimited scope.", query.StatusName), Contracts.Fault.ServiceFaultCode.Invalid);

                var condition = new SimpleCondition("OccurrenceIncident.StatusID", Operator.Eql, statusID);

                conjunction.Add(condition); 
            }

            // Null and empty lists are both skipped, which keeps an empty OR group out of the
            // tree. For StatusIDs {3, 5} this adds (StatusID = 3 OR StatusID = 5). The IDs are
            // used as given, with no resolver lookup.
            if (query.StatusIDs != null && query.StatusIDs.Any())
            {
                var compoundCondition = new Disjunction();

                foreach (var statusID in query.StatusIDs)
                {
                    compoundCondition.Add(new SimpleCondition("OccurrenceIncident.StatusID", Operator.Eql, statusID));
                }

                conjunction.Add(compoundCondition);
            }


            if (!String.IsNullOrEmpty(query.OwnerName))
            {
                var ownerID = resolver.GetID(ManagedListType.Person, query.OwnerName);

                if (ownerID == -1)
                    Global.Throw(string.Format("The person '{0}' was not found in the database, check the name provided or supply an empty string for unlimited scope.", query.OwnerName), Contracts.Fault.ServiceFaultCode.Invalid);

                var condition = new SimpleCondition("OccurrenceIncident.OwnerPersonID", Operator.Eql, ownerID);

                conjunction.Add(condition); 
            }

            // The same keyword text is matched with IsLike against either the incident number or
            // the title; the text is passed unchanged, so any pattern characters come from the
            // caller.
            if (!String.IsNullOrEmpty(query.Keywords))
            {
                var compoundCondition = new Disjunction();

                var numberCondition = new SimpleCondition("OccurrenceIncident.Number", Operator.IsLike, query.Keywords);
                compoundCondition.Add(numberCondition);

                var titleCondition = new SimpleCondition("OccurrenceIncident.Title", Operator.IsLike, query.Keywords);
                compoundCondition.Add(titleCondition);

                conjunction.Add(compoundCondition); 
            }

            // Unlike the keyword search, this is an exact match on Number, and if keywords are
            // also given, both conditions must hold.
            if (!String.IsNullOrEmpty(query.Number))
            {
                var numberCondition = new SimpleCondition("OccurrenceIncident.Number", Operator.Eql, query.Number);

                conjunction.Add(numberCondition); 
            }

            // Tested with HasValue, so false still adds a condition selecting incidents whose
            // IsMOR is false; only null leaves the flag unrestricted.
            if (query.IsMandatory.HasValue)
            {
                var isMandatoryCondition = new SimpleCondition("OccurrenceIncident.IsMOR", Operator.Eql, query.IsMandatory.Value);

                conjunction.Add(isMandatoryCondition);
            }

            // Each date field follows the same three-way pattern. Two bounds give one inclusive
            // IsBetweenIncl, so incidents on either end day match. A lone lower bound gives
            // EventDate >= bound through EqlOrGreater, and a lone upper bound gives EventDate <=
            // bound through EqlOrLess.
            if (query.EventDateOnOrAfter != null && query.EventDateOnOrBefore != null)
            {
                var eventDateCondition = new SimpleCondition("OccurrenceIncident.EventDate", Operator.IsBetweenIncl, query.EventDateOnOrAfter, query.EventDateOnOrBefore);

                conjunction.Add(eventDateCondition);
            }
            else if (query.EventDateOnOrAfter != null)
            {
                var eventDateCondition = new SimpleCondition("OccurrenceIncident.EventDate", Operator.EqlOrGreater, query.EventDateOnOrAfter);

                conjunction.Add(eventDateCondition);
            }
            else if (query.EventDateOnOrBefore != null)
            {
                var eventDateCondition = new SimpleCondition("OccurrenceIncident.EventDate", Operator.EqlOrLess, query.EventDateOnOrBefore);

                conjunction.Add(eventDateCondition);
            }

            // Same pattern as the event date, applied to the creation date.
            if (query.DateCreatedOnOrAfter != null && query.DateCreatedOnOrBefore != null)
            {
                var dateCreatedCondition = new SimpleCondition("OccurrenceIncident.DateCreated", Operator.IsBetweenIncl, query.DateCreatedOnOrAfter, query.DateCreatedOnOrBefore);

                conjunction.Add(dateCreatedCondition);
            }
            else if (query.DateCreatedOnOrAfter != null)
            {
                var dateCreatedCondition = new SimpleCondition("OccurrenceIncident.DateCreated", Operator.EqlOrGreater, query.DateCreatedOnOrAfter);

                conjunction.Add(dateCreatedCondition);
            }
            else if (query.DateCreatedOnOrBefore != null)
            {
                var dateCreatedCondition = new SimpleCondition("OccurrenceIncident.DateCreated", Operator.EqlOrLess, query.DateCreatedOnOrBefore);

                conjunction.Add(dateCreatedCondition);
            }

            // Same pattern again for the closed date; with neither bound set, open and closed
            // incidents alike pass.
            if (query.ClosedDateOnOrAfter != null && query.ClosedDateOnOrBefore != null)
            {
                var closedDateCondition = new SimpleCondition("OccurrenceIncident.ClosedDate", Operator.IsBetweenIncl, query.ClosedDateOnOrAfter, query.ClosedDateOnOrBefore);

                conjunction.Add(closedDateCondition);
            }
            else if (query.ClosedDateOnOrAfter != null)
            {
                var closedDateCondition = new SimpleCondition("OccurrenceIncident.ClosedDate", Operator.EqlOrGreater, query.ClosedDateOnOrAfter);

                conjunction.Add(closedDateCondition);
            }
            else if (query.ClosedDateOnOrBefore != null)
            {
                var closedDateCondition = new SimpleCondition("OccurrenceIncident.ClosedDate", Operator.EqlOrLess, query.ClosedDateOnOrBefore);

                conjunction.Add(closedDateCondition);
            }

            if (query.ModifiedDateOnOrAfter != null && query.ModifiedDateOnOrBefore != null)
            {
                var modifiedDateCondition = new SimpleCondition("OccurrenceIncident.ModifiedDate", Operator.IsBetweenIncl, query.ModifiedDateOnOrAfter, query.ModifiedDateOnOrBefore);

                conjunction.Add(modifiedDateCondition);
            }
            else if (query.ModifiedDateOnOrAfter != null)
            {
                var modifiedDateCondition = new SimpleCondition("OccurrenceIncident.ModifiedDate", Operator.EqlOrGreater, query.ModifiedDateOnOrAfter);

                conjunction.Add(modifiedDateCondition);
            }
            else if (query.ModifiedDateOnOrBefore != null)
            {
                var modifiedDateCondition = new SimpleCondition("OccurrenceIncident.ModifiedDate", Operator.EqlOrLess, query.ModifiedDateOnOrBefore);

                conjunction.Add(modifiedDateCondition);
            }

            // Type and ID filter only as a pair: if either is null, the classification criterion
            // is dropped entirely. The two tests are grouped in their own AND, matching ListTypeID
            // and ForeignID on the classification path.
            if (query.ClassificationItemType != null && query.ClassificationItemID != null)
            {
                var classifications = new Conjunction();

                var typeCondition = new SimpleCondition("OccurrenceIncident.OccurrenceIncidentClassification.ClassificationItemID.ListTypeID", Operator.Eql, query.ClassificationItemType.Value);
                var idCondition = new SimpleCondition("OccurrenceIncident.OccurrenceIncidentClassification.ClassificationItemID.ForeignID", Operator.Eql, query.ClassificationItemID.Value); 

                classifications.Add(typeCondition);
                classifications.Add(idCondition); 

                conjunction.Add(classifications);
            }

            // The built conjunction is wrapped in one more Conjunction before returning; a query
            // with no fields set yields a conjunction holding no conditions.
            return new Conjunction(conjunction);
        }
    }
}
