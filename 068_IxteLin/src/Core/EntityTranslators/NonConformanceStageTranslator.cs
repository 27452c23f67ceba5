/*
 * Builds a NonConformanceStage contract from an incident stage business object. It copies the
 * stage's own fields, renaming members that say Incident to NonConformance, then translates each
 * nested stage action through NonConformanceStageActionTranslator and attaches the results as an
 * array.
 */
using System.Collections.Generic;
using System.Linq;

namespace IxteLin.Core.EntityTranslators
{
    public class NonConformanceStageTranslator
    {
        /// <summary>
        /// Being internal, this can be called only from within the same assembly; bo must be
        /// non-null because its members are read directly.
        /// </summary>
        internal static IxteLin.Contracts.Data.NonConformanceStage ObjectToContract(OblaVo.Bacchus.BusinessObjects.Incidents.IncidentStage bo)
        {
            // CanStartDateTime and TargetDateTime go through NullDateHelper, while ClosedDateTime
            // is copied as it is; the WorkflowStatus cast maps the enum by its underlying number,
            // not by name.
            var result =  new IxteLin.Contracts.Data.NonConformanceStage()
            {
                CanClose = bo.CanClose,
                CanDelete = bo.CanDelete,
                CanReOpen = bo.CanReOpen,
                CanStartDateTime = Core.Utils.NullDateHelper.DateTimeToNullableDateTime(bo.CanStartDateTime),
                Closed = bo.Closed,
                ClosedByPersonID = bo.ClosedByPersonID,
                ClosedByPersonName = bo.ClosedByPersonName,
                ClosedDateTime = bo.ClosedDateTime,
                CostOfStage = bo.CostOfStage,
                CreatedByPersonID = bo.CreatedByPersonID,
                Currency = bo.Currency,
                DisplayName = bo.DisplayName,
                FriendlyName = bo.FriendlyName,
                ID = bo.ID,
                NonConformanceClosed = bo.IncidentClosed,
                NonConformanceID = bo.IncidentID,
                NonConformanceStageTypeID = bo.IncidentStageTypeID,
                NonConformanceStageTypeName = bo.IncidentStageTypeName,
                IsReadOnly = bo.IsReadOnly,
                OwnerPersonID = bo.OwnerPersonID,
                OwnerPersonName = bo.OwnerPersonName,
                ParentID = bo.ParentID,
                ReactionTime = bo.ReactionTime,
                SortOrder = bo.SortOrder,
                Summary = bo.Summary,
                TargetDateTime = Core.Utils.NullDateHelper.DateTimeToNullableDateTime(bo.TargetDateTime),
                TimeForStage = bo.TimeForStage,
                WorkflowOrder = bo.WorkflowOrder,
                WorkflowStatus = (IxteLin.Contracts.Data.WorkflowStatus)bo.WorkflowStatus,
            };

            // Action contracts are collected in the order the business object's action collection
            // enumerates them.
            List<IxteLin.Contracts.Data.NonConformanceStageAction> _actions = new List<Contracts.Data.NonConformanceStageAction>();
            foreach(OblaVo.Bacchus.BusinessObjects.Incidents.IncidentStageAction action in bo.IncidentStageActionsCollection)
            {
                _actions.Add(NonConformanceStageActionTranslator.ObjectToContract(action));
            }

            // A stage that has no actions gets an empty array here, not null.
            result.nonConformanceStageActions = _actions.ToArray();

            return result;
        }
    }
}
