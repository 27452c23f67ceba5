/*
 * Turns a non-conformance search query contract into a filter tree: a top-level conjunction that
 * gets one child for each query field that is set, so fields left unset add no restriction.
 * Keyword text becomes a disjunction over three incident text fields, matched by containment.
 * Identifier, batch, work-order and customer-reference fields become single conditions on incident
 * property paths. Date criteria are handed to DateConditionBuilder with the property path to
 * filter. A query with nothing set yields an empty conjunction.
 */
using System;
using System.Linq;

namespace IxteLin.Core.EntityTranslators
{
    public class NonConformanceQueryTranslator
    {
        public static OblaVo.Filters.Conditions.Conjunction ContractToObject(IxteLin.Contracts.Data.NonConformanceQuery query)
        {
            // Every child added below must hold at once, since they are combined under this
            // conjunction.
            OblaVo.Filters.Conditions.Conjunction item = new OblaVo.Filters.Conditions.Conjunction();

            if(!string.IsNullOrEmpty(query.Keywords))
            {
                // Although the variable is named as a conjunction, it is a Disjunction, so one
                // match is enough: keywords "pump" select an incident whose Number, Keywords or
                // Details contains "pump".
                var keysConjunction = new OblaVo.Filters.Conditions.Disjunction();
                keysConjunction.Add(new OblaVo.Filters.Conditions.SimpleCondition( "Incident.Number", OblaVo.Filters.Conditions.Operator.Contains, query.Keywords));
                keysConjunction.Add(new OblaVo.Filters.Conditions.SimpleCondition("Incident.Keywords", OblaVo.Filters.Conditions.Operator.Contains, query.Keywords));
                keysConjunction.Add(new OblaVo.Filters.Conditions.SimpleCondition("Incident.Details", OblaVo.Filters.Conditions.Operator.Contains, query.Keywords));
                item.Add(keysConjunction);
            }

            // The condition is true only when the nullable ID has a value; the same test is used
            // for StatusID and SeverityID.
            if (query.SourceTypeID.HasValue != false)
            {
                item.Add(new OblaVo.Filters.Conditions.SimpleCondition("Incident.IncidentSourceTypeID", OblaVo.Filters.Conditions.Operator.InList, query.SourceTypeID));
            }

            if (query.StatusID.HasValue != false)
            {
                item.Add(new OblaVo.Filters.Conditions.SimpleCondition("Incident.StatusID", OblaVo.Filters.Conditions.Operator.Equal, query.StatusID));
            }

            if (query.SeverityID.HasValue != false)
            {
                var cond = new OblaVo.Filters.Conditions.SimpleCondition("Incident.SeverityID", OblaVo.Filters.Conditions.Operator.Equal, query.SeverityID);
                // not included at the moment as dont know how to handle the possibilitiy of one criteria being set and not the other;
            }

            if(query.TargetDateCondition != null)
            {
                // The builder gets the incident property path along with the query's date
                // criteria, and the condition it returns is added like any other child.
                item.Add(Core.Utils.DateConditionBuilder.BuildDateCondition(query.TargetDateCondition, "Incident.TargetDate"));
            }

            if (query.RaisedDateCondition != null)
            {
                item.Add(Core.Utils.DateConditionBuilder.BuildDateCondition(query.RaisedDateCondition, "Incident.RaisedDate"));
            }

            // Only null is tested here, whereas the two text fields below also skip empty strings.
            if (query.BatchNumber != null)
            {
                item.Add(new OblaVo.Filters.Conditions.SimpleCondition("Incident.Batch.Number", OblaVo.Filters.Conditions.Operator.Equal, query.BatchNumber));
            }

            if (string.IsNullOrEmpty(query.WorkOrderNumber) == false)
            {
                // The path goes through the incident's Batch to the Name of WorkOrderNumberID, so
                // the query text is compared with that name.
                item.Add(new OblaVo.Filters.Conditions.SimpleCondition("Incident.Batch.WorkOrderNumberID.Name", OblaVo.Filters.Conditions.Operator.Equal, query.WorkOrderNumber));
            }

            if (string.IsNullOrEmpty(query.CustomerReference) == false)
            {
                item.Add(new OblaVo.Filters.Conditions.SimpleCondition("Incident.Batch.CustomerReferenceID.Name", OblaVo.Filters.Conditions.Operator.Equal, query.CustomerReference));
            }
            

            // The conjunction is returned whether or not any condition was added to it.
            return item;
        }

    }
}
