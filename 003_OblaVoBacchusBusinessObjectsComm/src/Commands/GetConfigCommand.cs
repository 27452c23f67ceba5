/*
 * Reads one configuration flag from the application server proxy inside DataPortal_Execute;
 * callers run the command through the data portal and then read DisabledAcademySyncAuditLogFlag.
 */
using System;
using Csla.Server;
using OblaVo.Bacchus.ServiceClient;

namespace OblaVo.Bacchus.BusinessObjects.Common.Commands
{
    [Serializable]
    public sealed class GetConfigCommand : Csla.CommandBase
    {
        protected override void DataPortal_Execute()
        {
            DisabledAcademySyncAuditLogFlag = ApplicationServerClientProxy.DefaultInstance().GetDisabledAcademySyncAuditLogFlag();
        }
        
        public bool DisabledAcademySyncAuditLogFlag { get; private set; }
    }
}
