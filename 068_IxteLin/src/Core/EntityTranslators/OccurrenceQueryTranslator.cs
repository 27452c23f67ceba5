/*
 * Turns an OccurrenceQuery contract into a tree of filter conditions over Occurrence properties.
 * Each supplied criterion narrows the result, while empty or null criteria add nothing. Report
 * type and person names are resolved to IDs through the passed ReferenceListItemResolver. Keywords
 * expand into an OR across the number and the summary UI elements. Dynamic field conditions are
 * matched against the non-archived UI elements and, for reference-list fields, against that list's
 * items. A name that resolves to no ID is reported through Global.Throw with a fault code.
 */
using Csla;
using OblaVo.Bacchus.BusinessObjects.Occurrences;
using OblaVo.Filters.Conditions;
using IxteLin.Contracts.Data;
using IxteLin.Contracts.Fault;
using IxteLin.Core.Utils.ManagedLists;    
using System;
using System.Linq;

namespace IxteLin.Core.EntityTranslators
{
    public class OccurrenceQueryTranslator
    {
        /// <summary>
        /// Builds the conjunction with one block per query property, each adding at most one AND
        /// term, so a query with nothing set yields an empty conjunction. Each name block treats an
        /// ID of -1 from the resolver's GetID as not found.
        /// </summary>
        public static Conjunction ContractToObject(OccurrenceQuery query, ReferenceListItemResolver resolver)
        {
            var conditions = new Conjunction();

            if (!String.IsNullOrEmpty(query.ReportTypeName))
            {
                var reportTypeId = resolver.GetID(ManagedListType.OccurrenceReportType, query.ReportTypeName);
                if (reportTypeId == -1)
                {
                    Global.Throw(String.Format("The report type '{0}' was not found in the database, check the name provided or supply an empty string for unlimited scope.", query.ReportTypeName), ServiceFaultCode.InvalidQuery);
                }

                var condition = new SimpleCondition("Occurrence.ReportTypeID", Operator.Equals, reportTypeId);
                conditions.Add(condition);
            }

            if (!String.IsNullOrEmpty(query.Number))
            {
                var condition = new SimpleCondition("Occurrence.Number", Operator.Equals, query.Number);
                conditions.Add(condition);
            }

            // Keywords are matched with Like against Occurrence.Number and against every summary
            // element's property, all inside one Disjunction. A hit in any one of them is
            // therefore enough, and the whole group counts as a single AND term.
            if (!String.IsNullOrEmpty(query.Keywords))
            {
                var disjunction = new Disjunction();
                disjunction.Add(new SimpleCondition("Occurrence.Number", Operator.Like, query.Keywords));

                // The summary element lookup list is wrapped with
                // FilterHelpers.SummaryUIElementFilter as its FilterProvider. ApplyFilter has to
                // run before the loop, or the loop would walk the unfiltered list.
                var filteredBindingList =
                    new FilteredBindingList<ROSummaryUIElement>(SummaryUIElementLookupList.GetSummaryUIElementLookupList())
                    {
                        FilterProvider = FilterHelpers.SummaryUIElementFilter
                    };
                filteredBindingList.ApplyFilter("", "");

                foreach (var element in filteredBindingList)
                {
                    disjunction.Add(new SimpleCondition("Occurrence." + element.ElementName, Operator.Like,
                        query.Keywords));
                }

                conditions.Add(disjunction);
            }

            // Null and DoNotRestrict both add no status term. The contract's names differ from the
            // stored status: Pending maps to New, Approved to Accepted and Rejected to Rejected.
            if (query.Status != null && query.Status != OccurrenceStatusQueryCriteria.DoNotRestrict)
            {
                // Accepted is only the starting value; every status other than DoNotRestrict is
                // reassigned in the switch.
                var status = OccurrenceStatus.Accepted;
                switch (query.Status)
                {
                    case OccurrenceStatusQueryCriteria.Pending:
                        status = OccurrenceStatus.New;
                        break;
                    case OccurrenceStatusQueryCriteria.Rejected:
                        status = OccurrenceStatus.Rejected;
                        break;
                    case OccurrenceStatusQueryCriteria.Approved:
                        status = OccurrenceStatus.Accepted;
                        break;
                }

                var condition = new SimpleCondition("Occurrence.Status", Operator.Equals, status);
                conditions.Add(condition);
            }

            // The recorded-by and reported-by names both resolve through the Person managed list
            // but filter different ID columns. The same name given to both therefore requires that
            // person in both roles.
            if (!String.IsNullOrEmpty(query.RecordedByPersonName))
            {
                var personId = resolver.GetID(ManagedListType.Person, query.RecordedByPersonName);
                if (personId == -1)
                {
                    Global.Throw(String.Format("The person '{0}' was not found in the database, check the name provided or supply an empty string for unlimited scope.", query.RecordedByPersonName), ServiceFaultCode.InvalidQuery);
                }

                var condition = new SimpleCondition("Occurrence.RecordedByPersonID", Operator.Equals, personId);
                conditions.Add(condition);
            }

            if (!String.IsNullOrEmpty(query.ReportedByPersonName))
            {
                var personId = resolver.GetID(ManagedListType.Person, query.ReportedByPersonName);
                if (personId == -1)
                {
                    Global.Throw(String.Format("The person '{0}' was not found in the database, check the name provided or supply an empty string for unlimited scope.", query.ReportedByPersonName), ServiceFaultCode.InvalidQuery);
                }

                var condition = new SimpleCondition("Occurrence.ReportedByPersonID", Operator.Equals, personId);
                conditions.Add(condition);
            }

            if (query.IncidentId != null)
            	conditions.Add(new SimpleCondition("Occurrence.IncidentID", Operator.Equals, query.IncidentId.Value));

            // IsMandatory filters the IsMOR column. Like IncidentId and IsMain, it adds an
            // equality only when it has a value, and false still restricts: IsMandatory = false
            // keeps only rows whose IsMOR is false.
            if (query.IsMandatory != null)
            {
                var condition = new SimpleCondition("Occurrence.IsMOR", Operator.Equals, query.IsMandatory.Value);
                conditions.Add(condition);
            }

            if (query.IsMain != null)
                conditions.Add(new SimpleCondition("Occurrence.IsMain", Operator.Equals, query.IsMain.Value));

            // The operator depends on which bounds are set. Both bounds give IsBetween with the
            // lower bound first, only the lower gives IsOnOrAfter, only the upper gives
            // IsOnOrBefore, and neither adds nothing. The reported-date block below follows the
            // same rule.
            if (query.RecordedOnOrAfter != null && query.RecordedOnOrBefore != null)
            {
                var condition = new SimpleCondition("Occurrence.RecordedDate", Operator.IsBetween, query.RecordedOnOrAfter, query.RecordedOnOrBefore);
                conditions.Add(condition);
            }
            else if (query.RecordedOnOrAfter != null)
            {
                var condition = new SimpleCondition("Occurrence.RecordedDate", Operator.IsOnOrAfter, query.RecordedOnOrAfter);
                conditions.Add(condition);
            }
            else if (query.RecordedOnOrBefore != null)
            {
                var condition = new SimpleCondition("Occurrence.RecordedDate", Operator.IsOnOrBefore, query.RecordedOnOrBefore);
                conditions.Add(condition);
            }

            if (query.ReportedOnOrAfter != null && query.ReportedOnOrBefore != null)
            {
                var condition = new SimpleCondition("Occurrence.ReportedDate", Operator.IsBetween, query.ReportedOnOrAfter, query.ReportedOnOrBefore);
                conditions.Add(condition);
            }
            else if (query.ReportedOnOrAfter != null)
            {
                var condition = new SimpleCondition("Occurrence.ReportedDate", Operator.IsOnOrAfter, query.ReportedOnOrAfter);
                conditions.Add(condition);
            }
            else if (query.ReportedOnOrBefore != null)
            {
                var condition = new SimpleCondition("Occurrence.ReportedDate", Operator.IsOnOrBefore, query.ReportedOnOrBefore);
                conditions.Add(condition);
            }

            if (query.DynamicFieldConditions != null && query.DynamicFieldConditions.Any())
            {
                // The non-archived UI elements are loaded once and shared by every dynamic
                // condition in the loop. Archived fields therefore never match.
                var fields = UIElementList.GetUIElementList().Where(element => !element.Archived).ToArray();

                foreach (var fieldCondition in query.DynamicFieldConditions)
                {
                    var opString = DynamicFieldOperatorTranslator.ContractToObject(fieldCondition.Operator);
                    // A non-empty FieldSystemName is matched against ElementName and takes
                    // precedence. Otherwise FieldName is compared with each field's FieldName.
                    var matchingFields = !String.IsNullOrEmpty(fieldCondition.FieldSystemName)
                        ? (fields.Where(field => field.ElementName == fieldCondition.FieldSystemName))
                        : (fields.Where(field => field.FieldName == fieldCondition.FieldName));

                    // When several fields match, the first is used. When none match, the condition
                    // adds no term and raises no fault.
                    if (matchingFields != null && matchingFields.Count() > 0)
                    {
                        var field = matchingFields.First();
                        var propertyString = String.Format("Occurrence.{0}", field.ElementName);

                        // A positive ListID marks a reference-list field, whose property is
                        // compared with list item IDs rather than with text.
                        if (field.ListID > 0)
                        {
                            if (fieldCondition.Operator != DynamicFieldOperator.ListIndexEquals)
                            {
                                // The operator is applied to item names within the field's list,
                                // and each matching item ID becomes an equality in one OR group.
                                // For example, a Like on Values[0] that matches items 7 and 9
                                // yields (property = 7 OR property = 9).
                                var matchingListItems = ReferenceListItemsList.GetReferenceListItemsList(new SimpleCondition("ReferenceListItem.Name", opString, fieldCondition.Values[0]), field.ListID);

                                var filterOr = new Disjunction();
                                foreach (var listItem in matchingListItems)
                                    filterOr.Add(propertyString, Operator.Equals, listItem.ID);

                                if (filterOr.Count > 0) 
                                {
                                    conditions.Add(filterOr);
                                }
                                else
                                {
                                    // Without this term, a name matching no list item would add
                                    // nothing and the field would not restrict the result at all.
                                    conditions.Add(propertyString, Operator.Equals, -2); // this will return no list items for the value 
                                }
                            }
                            else
                            {
                                // ListIndexEquals skips the name lookup and compares the property
                                // directly with the item ID given as text in Values[0]; for
                                // example, "12" gives property = 12.
                                int value;
                                if (!int.TryParse(fieldCondition.Values[0], out value))
                                    Global.Throw(String.Format("The operator '{0}' for field '{1}' failed to parse an integer from the Values property.", DynamicFieldOperator.ListIndexEquals, fieldCondition.FieldName ?? fieldCondition.FieldSystemName), ServiceFaultCode.InvalidArgument);

                                conditions.Add(propertyString, Operator.Equals, value);
                            }
                        }
                        else
                        {
                            // Plain fields hold no list item IDs, so ListIndexEquals is reported
                            // as an invalid argument for them.
                            if (fieldCondition.Operator == DynamicFieldOperator.ListIndexEquals)
                            {
                                Global.Throw(String.Format("The operator '{0}' for field '{1}' can only be used against a data field of Reference List type.", 
                                    DynamicFieldOperator.ListIndexEquals, fieldCondition.FieldName ?? fieldCondition.FieldSystemName), ServiceFaultCode.InvalidArgument);
                            }

                            // A single value gives a one-operand condition. Any other count passes
                            // the first two values as a pair, and values beyond the second are not
                            // used.
                            if (fieldCondition.Values.Length == 1)
                            {
                                conditions.Add(propertyString, opString, fieldCondition.Values[0]);
                            }
                            else
                            {
                                conditions.Add(propertyString, opString, fieldCondition.Values[0], fieldCondition.Values[1]);
                            }
                        }
                    }
                }
            }

            return new Conjunction(conditions);
        }

        /// <summary>
        /// Looks up UI elements whose FieldName equals the given name and returns the first one's
        /// ElementName. An empty result is reported as InvalidQuery through Global.Throw.
        /// </summary>
        private static string GetFieldFGuid(string fieldName)
        {

            var matchingField = UIElementList.GetUIElementList(new SimpleCondition("UIElement.FieldName", Operator.Equals, fieldName));
            if (matchingField.Count == 0) 
            {
                Global.Throw(String.Format("Dynamic Field {0} does not exist", fieldName), ServiceFaultCode.InvalidQuery);
            }
            return matchingField[0].ElementName;
        }
    }
}
