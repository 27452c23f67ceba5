/*
 * Describes reassigning a module's records from one value to another. It covers the IDs involved,
 * a count of affected records, friendly root and leaf names per record, and a success check per
 * record. Save takes the old and new IDs and the connection info.
 */
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    using System.Collections.Generic;

    public interface IReassignAction
    {
        ModuleKey ModuleKey { get; }
        string MetaDataPath { get; }
        IEnumerable<int> IDs { get; }
        int RecordsEffected { get; }
        string FromValue { get; set; }
        string ToValue { get; set; }
        void Save(int oldId, int newId, ServicedConnectionInfo currentConnectionInfo);
        string GetRecordRootFriendlyName(int id);
        string GetRecordLeftFriendlyName(int recordId);
        bool ReassignmentSuccessful(int recordId);
    }
}
