/*
 * Turns a process–document link into a Process contract. Description, FriendlyName and
 * ProcessDescription all repeat the process's CalculatedPath, ID and TargetID both hold the
 * process ID, and SourceID holds the document ID.
 */
using IxteLin.Contracts.Data;
using IxteLin.Core.XpoEntity.Documents;

namespace IxteLin.Core.XpoEntityTranslators
{
    public class ProcessTranslator
    {
        public static Process ObjectToContract(ProcessDocument bo)
        {
            var contract = new Process {
            Description = bo.Process.CalculatedPath,
            FriendlyName = bo.Process.CalculatedPath,
            ID = bo.Process.ID,
            ParentID = bo.Process.ParentID,
            ProcessDescription = bo.Process.CalculatedPath,
            ProcessName = bo.Process.Name,
            SourceID = bo.Document.ID,
            TargetID = bo.Process.ID
            };
            return contract;
        }
    }
}
