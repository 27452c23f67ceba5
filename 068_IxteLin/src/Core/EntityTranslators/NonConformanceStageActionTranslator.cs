/*
 * Copies an incident stage action business object into the NonConformanceStageAction contract
 * field by field. NonConformanceStageTranslator calls it once for each action of a stage.
 */
namespace IxteLin.Core.EntityTranslators
{
    public class NonConformanceStageActionTranslator
    {
        /// <summary>
        /// Members of bo are read directly, so a non-null business object is required.
        /// </summary>
        public static IxteLin.Contracts.Data.NonConformanceStageAction ObjectToContract(OblaVo.Bacchus.BusinessObjects.Incidents.IncidentStageAction bo)
        {
            // Most values are copied unchanged; CompletedDateTime and TargetDateTime are passed
            // through NullDateHelper to produce the contract's nullable dates.
            return new IxteLin.Contracts.Data.NonConformanceStageAction()
            {
                CanComplete = bo.CanComplete,
                CompletedByPersonID = bo.CompletedByPersonID,
                CompletedByPersonName = bo.CompletedByPersonName,
                CompletedDateTime = Core.Utils.NullDateHelper.DateTimeToNullableDateTime(bo.CompletedDateTime),
                CreatedByPersonID = bo.CreatedByPersonID,
                Details = bo.Details,
                FriendlyName = bo.FriendlyName,
                ID = bo.ID,
                IncidentStageID = bo.IncidentStageID,
                Number = bo.Number,
                OwnerPersonID = bo.OwnerPersonID,
                OwnerPersonName = bo.OwnerPersonName,
                OwningStageCanStart = bo.OwningStageCanStart,
                OwningStageClosed = bo.OwningStageClosed,
                ParentID = bo.ParentID,
                ResponseDetails = bo.ResponseDetails,
                TargetDateTime = Core.Utils.NullDateHelper.DateTimeToNullableDateTime(bo.TargetDateTime)
            };
        }
    }
}
