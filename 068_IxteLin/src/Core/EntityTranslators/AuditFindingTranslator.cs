/*
 * Maps any IFinding business object to the flat AuditFinding contract. The reverse method copies
 * nothing, so edits made to a finding's contract are dropped.
 */
namespace IxteLin.Core.EntityTranslators
{
    using System;
    using OblaVo.Bacchus.BusinessObjects.Audits;
    using IxteLin.Contracts;
    using IxteLin.Contracts.Fault;
    using IxteLin.Contracts.Data;


    public class AuditFindingTranslator
    {
        internal static AuditFinding ObjectToContract(IFinding boFinding)
        {
            // AuditFindingType is cast by its numeric value between the two enum types, so both
            // enums must keep the same underlying values.
            AuditFinding finding = new AuditFinding()
            {
                AuditFindingType = (IxteLin.Contracts.Data.AuditFindingType)boFinding.AuditFindingType,
                Details = boFinding.Details,
                ID = boFinding.ID,
                Number = boFinding.Number,
                Status = boFinding.Status,
                Type = boFinding.Type,
                CanClose = boFinding.CanClose
            };

            return finding;
        }

        internal static void UpdateObjectFromContract(ref IFinding to, AuditFinding from)
        {
            //Currently no updatable properties here
        }
    }
}
