/*
 * Maps an audit scope item business object to its contract in one direction. Its type enum is cast
 * by value, and the attached document status is translated only when one exists.
 */
namespace IxteLin.Core.EntityTranslators
{
    using System;
    using IxteLin.Contracts;
    using IxteLin.Contracts.Fault;
    using IxteLin.Contracts.Data;
    using OblaVo.Bacchus.BusinessObjects.Documents;

    public class AuditScopeItemTranslator
    {
        internal static AuditScopeItem ObjectToContract(OblaVo.Bacchus.BusinessObjects.Audits.AuditScopeItem boScope)
        {
            AuditScopeItem scope = new AuditScopeItem()
            { 
                AuditID = boScope.AuditID,
                Description = boScope.Description,
                FriendlyName = boScope.FriendlyName,
                ID = boScope.ID,
                IsActual = boScope.IsActual,
                IsDocument = boScope.IsDocument,
                IsMain = boScope.IsMain,
                IsPlanned = boScope.IsPlanned,
                Name = boScope.Name,
                Path = boScope.Path,
                Type = (IxteLin.Contracts.Data.AuditScopeItemType)boScope.Type
            };

            // When there is no document status, the contract's DocumentStatus is left unset
            // instead of a null being passed to DocumentRevisionStatusTranslator.
            if (boScope.DocumentStatus != null)
            {
                scope.DocumentStatus = DocumentRevisionStatusTranslator.ObjectToContract(boScope.DocumentStatus);
            }

            return scope;
        }
    }
}
